using UnityEngine;

/// <summary>
/// One inventory slot. It saves its top under its own name and holds a wrapped gift until it is
/// tapped open.
/// </summary>
public class Cs_TopSlot : MonoBehaviour
{
    public TopData tdSlot;
    public bool blRunning   = false;
    public bool blMoving    = false;
    public bool blWrapping  = false;
    public bool blLock      = false;

    /// <summary>
    /// Saves "inven" + i and its lock (0 for an empty slot) and shows the top, or hides the sprite.
    /// </summary>
    public void Set(TopData data = null)
    {
        tdSlot = data;
        UISprite uiSprite = GetComponent<UISprite>();

        if (data != null)
        {
            blLock = blWrapping = data.inLock == 1;
            uiSprite.spriteName = data.stSpriteName;
            uiSprite.enabled = true;
            uiSprite.alpha = 1;
        }
        else
        {
            blLock = blWrapping = false;
            uiSprite.enabled = false;
        }

        PlayerPrefs.SetInt(name, data != null ? data.inTopLv : 0);
        PlayerPrefs.SetInt(name + "lock", data != null ? data.inLock : 0);
        PlayerPrefs.Save();
    }

    public void PickUp()
    {
        GetComponent<UISprite>().enabled = false;
    }

    public void Cancel()
    {
        GetComponent<UISprite>().enabled = true;
    }

    /// <summary>
    /// The top is on the field: the slot counts it and shows it faded until it comes back.
    /// </summary>
    public void Field()
    {
        blRunning = true;
        Cs_Main.instance.inFieldNow++;
        Cs_Main.instance.lbField.text = Cs_Main.instance.inFieldNow + "/" + Cs_Main.instance.inFieldMax;
        GetComponent<UISprite>().enabled = true;
        GetComponent<UISprite>().alpha = 0.5f;
    }

    public void Merge(int step)
    {
        int level = tdSlot.inTopLv + step;
        Set(new TopData(level, "top_" + level, 0));
        Cs_Audio.instance.AudioMerge();

        if (level > Cs_Main.instance.inNewTop)
            Cs_Main.instance.New(level);
    }

    /// <summary>
    /// A tapped gift opens into a top of the shop's level.
    /// </summary>
    void OnClick()
    {
        if (!blWrapping)
            return;

        Set(new TopData(Cs_Main.instance.inGet, "top_" + Cs_Main.instance.inGet, 0));
        Cs_Audio.instance.AudioOpen();

        Cs_Main.instance.inOpenTop++;
        PlayerPrefs.SetInt("ot", Cs_Main.instance.inOpenTop);
        PlayerPrefs.Save();
        Cs_Achievement.instance.Achiv3(Cs_Main.instance.inOpenTop);
    }
}
