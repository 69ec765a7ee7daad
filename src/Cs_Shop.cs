using UnityEngine;

/// <summary>
/// The sell panel: it shows the price of the top in the chosen slot and sells it on confirm.
/// </summary>
public class Cs_Shop : MonoBehaviour
{
    public static Cs_Shop instance;

    public UILabel      lbSellGold;
    public GameObject   goPnSell;

    private GameObject goSlot;
    private int inSellGold;

    void Start()
    {
        instance = this;
    }

    /// <summary>
    /// The price is one spin's pay, 10 * 2^level.
    /// </summary>
    public void BtnPanel_Sell(GameObject slot)
    {
        goSlot = slot;
        inSellGold = (int)(10 * Mathf.Pow(2, slot.GetComponent<Cs_TopSlot>().tdSlot.inTopLv));
        lbSellGold.text = Cs_Main.instance.Gold(inSellGold);

        goPnSell.SetActive(true);
        Cs_Main.instance.blPopup = true;
    }

    public void BtnSell()
    {
        Cs_Main.instance.GoldGain(inSellGold, 0);
        Cs_Cursor.instance.Sell(goSlot);
        goSlot = null;

        goPnSell.SetActive(false);
        Cs_Main.instance.blPopup = false;
    }
}
