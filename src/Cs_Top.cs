using System.Collections;
using UnityEngine;

/// <summary>
/// A top flung onto the field. It spins for 10 seconds, paying 2^level gold each second, and then
/// goes back to its slot.
/// </summary>
public class Cs_Top : MonoBehaviour
{
    private string stSlot;
    private TopData tdTop;
    private bool blDown = false;

    public void Set(string slotName, TopData data)
    {
        stSlot = slotName;
        tdTop = data;
        GetComponent<UISprite>().spriteName = data.stSpriteName;

        StartCoroutine(CrtSpin());
    }

    IEnumerator CrtSpin()
    {
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(1);

            if (Cs_Auto.instance.blAuto)
                Cs_Main.instance.GoldGain((int)Mathf.Pow(2, tdTop.inTopLv), 2);
            else
            {
                Cs_Main.instance.GoldGain((int)Mathf.Pow(2, tdTop.inTopLv), 1);
                Cs_Audio.instance.AudioGold();
            }
        }

        Down();
    }

    public void Down()
    {
        if (blDown)
            return;
        blDown = true;

        Cs_TopSlot slot = GameObject.Find(stSlot).GetComponent<Cs_TopSlot>();
        slot.blRunning = false;
        slot.Cancel();
        slot.GetComponent<UISprite>().alpha = 1;

        Cs_Main.instance.inFieldNow--;
        Cs_Main.instance.lbField.text = Cs_Main.instance.inFieldNow + "/" + Cs_Main.instance.inFieldMax;
        Destroy(gameObject);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Cs_Audio.instance.AudioCrush();
    }
}
