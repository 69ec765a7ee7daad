/*
 * Holds the player's progress: level, experience, gold, purchases, field and inventory limits, and
 * idle auto level. Initialize loads it from PlayerPrefs, and each value is written back as it
 * changes. Other scripts reach it through the static instance, set in Start, to award experience
 * and gold, open the chance panel and read blPopup, which gates input while a panel is open.
 * Coroutines started in Awake give a gift top every 45 seconds and a golden top every 90 seconds,
 * and Comeback pays an idle reward on return.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;

public class Cs_Main : MonoBehaviour 
{
    public static Cs_Main instance;

    public UILabel  lbGold;
    public UILabel  lbDia;
    public UILabel  lbField;
    public UILabel  lbLv;
    public UILabel  lbExp;
    public UILabel  lbPrice;
    public UILabel  lbAutoLv;
    public UILabel  lbAutoExp;
    public UILabel  lbAutoNowLv;
    public UILabel  lbAutoNowTime;
    public UILabel  lbAutoNowGold;
    public UILabel  lbAutoNextLv;
    public UILabel  lbAutoNextTime;
    public UILabel  lbAutoNextGold;
    public UILabel  lbLvupGold;
    public UILabel  lbNewGold;
    public UILabel  lbComebackGold;

    public UISprite uiLvupSlot;
    public UISprite uiLvupLimit;
    public UISprite uiLvupShop;
    public UISprite uiNewTop;
    public UISprite uiChance1;
    public UISprite uiChance2;
    public UISprite uiAuto;
    public UISprite uiSell;
    public UISprite uiTimer;

    public GameObject   goExp;
    public GameObject   goPnAchievement, goPnLvUp, goPnLvUpGrid, goPnNew, goPnChance, goPnAuto, goPnQuit, goPnSell, goPnShop, goPnComeback;
    public GameObject   pfGolden, pfAuto;
    /// <summary>
    /// Slot waiting on the chance panel. BtnChance merges it two levels up and BtnPanel_Close one
    /// level.
    /// </summary>
    private GameObject merge;

    public Transform tfField, tfGold;

    public int inLv;
    public int inInven;
    public int inGet;
    public int inGold;
    public int inDia            = 0;
    public int inBuy            = 0;
    public int inPrice;
    public int inBuyTop         = 0;
    public int inSellTop        = 0;
    public int inNewTop;
    public int inGoldenTop      = 0;
    public int inOpenTop        = 0;
    public int inAutoLv;
    public int inAutoExp        = 0;
    public int inFieldMax;
    public int inFieldNow       = 0;
    public int inExpMax;
    public int inExpNow         = 0;

    /// <summary>
    /// True while a panel is open; grabs, buying and the auto panel are refused meanwhile.
    /// </summary>
    public bool blPopup         = false;

    public void Reset()
    {
        // Wipes every saved key, so Initialize falls back to its defaults and rebuilds the
        // starting inventory.
        PlayerPrefs.DeleteAll();
        Initialize();
    }

    void Awake()
    {
        Initialize();

        // Both coroutines restart themselves at their end, so each repeats for the object's
        // lifetime.
        StartCoroutine(CrtMinGift());
        StartCoroutine(CrtGoldenTop());
    }


    void OnApplicationPause(bool pause)
    {
        // Going to the background calls Cs_Time.Time; coming back runs Comeback, which reads
        // Cs_Time.Time for the idle reward.
        if (pause) Cs_Time.Time();
        else { Comeback(); }
    }

    void OnApplicationQuit()
    { Cs_Time.Time(); }


    IEnumerator CrtMinGift()
    {
        yield return new WaitForSeconds(45);
        Gift();
        StartCoroutine(CrtMinGift());
    }


    IEnumerator CrtGoldenTop()
    {
        yield return new WaitForSeconds(90);

        // A pfAuto object is spawned under the cursor's field, tweened for 0.2 s toward a random
        // point within ±300 by ±200, and destroyed just before the tween ends. The golden top is
        // then spawned at its transform; Destroy only takes effect after the current frame, so
        // goAuto.transform is still usable there.
        Vector3 v3Now = new Vector3(0f, 1f, 0f);
        Vector3 v3Target = new Vector3(Random.Range(-300f, 300f), Random.Range(-200f, 200f), 0f);

        GameObject goAuto = Instantiate(pfAuto, Cs_Cursor.instance.tfField);
        goAuto.transform.position = v3Now;
        TweenPosition.Begin(goAuto, 0.2f, v3Target);
        yield return new WaitForSeconds(0.19f);

        Destroy(goAuto);

        GameObject goTop = Instantiate(pfGolden, goAuto.transform);
        goTop.transform.SetParent(tfField);

        StartCoroutine(CrtGoldenTimer());
        StartCoroutine(CrtGoldenTop());
    }

    IEnumerator CrtGoldenTimer()
    {
        float time = 0;

        // Drains the timer fill from 1 to 0 over 30 seconds; at 15 s it reads 0.5.
        while (time < 30)
        {
            time += Time.deltaTime;
            uiTimer.fillAmount = 1 - time / 30;

            yield return null;
        }
    }


    void Initialize()
    {
        // Missing keys fall back to defaults: level 1, five slots, field 3, 100 gold and bought
        // tops at level 1.
        inLv            = PlayerPrefs.GetInt("lv", 1);
        // Experience needed is the square of the level, so level 4 needs 16.
        inExpMax        = inLv * inLv;
        inExpNow        = PlayerPrefs.GetInt("xp", 0);
        inInven         = PlayerPrefs.GetInt("iv", 5);
        inFieldMax      = PlayerPrefs.GetInt("fd", 3);
        inGold          = PlayerPrefs.GetInt("gd", 100);
        inDia           = PlayerPrefs.GetInt("di", 0);
        inGet           = PlayerPrefs.GetInt("gt", 1);
        inBuy           = PlayerPrefs.GetInt("by", 0);
        inAutoLv        = PlayerPrefs.GetInt("al", 1);
        inAutoExp       = PlayerPrefs.GetInt("ax", 0);
        inNewTop        = PlayerPrefs.GetInt("nt", 1);
        inGoldenTop     = PlayerPrefs.GetInt("gdt", 0);
        inOpenTop       = PlayerPrefs.GetInt("ot", 0);


        // On first run only, slot 0 gets a level 1 top and slots 1 to 14 are empty and unlocked.
        if (!PlayerPrefs.HasKey("inven0"))
        {
            for (int i = 1; i < 15; i++)
            {
                PlayerPrefs.SetInt("inven"+i, 0);
                PlayerPrefs.SetInt("inven"+i+"lock", 0);
            }
            PlayerPrefs.SetInt("inven0", 1);
            PlayerPrefs.SetInt("inven0lock", 0);
        }

        PlayerPrefs.Save();

        // Price grows as (50 + purchases) × purchases²: 0 before the first buy, 51 after one, 477
        // after three.
        inPrice = (int)((50 + inBuy) * Mathf.Pow(inBuy, 2));

        TweenFill.Begin(goExp, 0f, (float)inExpNow/inExpMax);

        lbLv.text           = inLv.ToString();
        lbGold.text         = Gold(inGold);
        float length        = lbGold.text.Length;
        // The gold label's anchor moves 18 units left per character, plus 25, so "1,234" gives
        // -115.
        tfGold.localPosition = new Vector2(-18 * length - 25, 0);

        // A zero price shows GET TOP! instead of a number.
        if (inBuy == 0)
            lbPrice.text    = "GET TOP!";
        else
            lbPrice.text = Gold(inPrice);

        lbDia.text          = inDia.ToString();
        lbField.text        = inFieldNow + "/" + inFieldMax;
        lbExp.text          = inExpNow + " / " + inExpMax;

        goExp.GetComponent<UISprite>().fillAmount   = (float)inExpNow/inExpMax;

    }

    void Start()
    {
        instance = this;

        Comeback();
        Cs_Inventory.instance.LoadTopData();
        Cs_Inventory.instance.LoadSlotData(inInven);
    }


    void Update()
    {
        // Escape is the Android back key. With a popup open it closes every panel, the chance panel
        // through BtnPanel_Close so a pending merge is settled, otherwise it opens the quit panel.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (blPopup)
                {
                    BtnPanel_Close(goPnChance);
                    goPnLvUp.SetActive(false);
                    goPnLvUpGrid.SetActive(false);
                    goPnNew.SetActive(false);
                    goPnChance.SetActive(false);
                    goPnAuto.SetActive(false);
                    goPnSell.SetActive(false);
                    goPnQuit.SetActive(false);
                    goPnComeback.SetActive(false);
                    goPnAchievement.SetActive(false);
                    goPnShop.SetActive(false);
                    blPopup = false;
                }
                else
                {
                    goPnQuit.SetActive(true);
                    blPopup = true;
                }
            }
        }
    }


    public void GoldGain (int gain, int type = 0)
    {
        // Type 0 adds gain unchanged, while types 1 and 2 scale it by 1 + inAutoLv × 0.1, so
        // inAutoLv 3 turns 100 into 130. Type 2 skips the label pulse, and other types add nothing
        // but still refresh and save.
        switch (type)
        {
            // 사용자 Tap에 의한 획득
            case 0:
                inGold += gain;
                lbGold.GetComponent<TweenScale>().ResetToBeginning();
                lbGold.GetComponent<TweenScale>().PlayForward();
                break;

            // 일반 Top에 의한 획득
            case 1:
                inGold += (int)(gain * (1 + inAutoLv * 0.1f));
                lbGold.GetComponent<TweenScale>().ResetToBeginning();
                lbGold.GetComponent<TweenScale>().PlayForward();
                break;


            // Idle Auto에 의한 획득
            case 2:
                inGold += (int)(gain * (1 + inAutoLv * 0.1f));
                break;
        }

        lbGold.text = Gold(inGold);
        
        float length = lbGold.text.Length;
        tfGold.localPosition = new Vector2(-18 * length - 25, 0);

        PlayerPrefs.SetInt("gd", inGold);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Above one billion the value is shown in millions with M, above one million in thousands with
    /// K, and otherwise with digit grouping; 2,500,000 shows as "2,500 K".
    /// </summary>
    public string Gold(int gold)
    {
        if (gold > 1000000000)
        {
            return string.Format("{0:#,###} M", gold / 1000000f);
        }
        else if (gold > 1000000)
        {
            return string.Format("{0:#,###} K", gold / 1000f);
        }
        else
        {
            return string.Format("{0:#,##0}", gold);
        }
    }

    public void Comeback()
    {
        int time = Cs_Time.Time();

        // Below 5 nothing happens, and the value is capped at 360. Gold paid is level⁵ × time ×
        // 0.02, so level 2 with time 100 gives 64, and time / 10 gift calls follow, 10 in that
        // case.
        if (time >= 5)
        {
            if (time >= 360)
                time = 360;

            lbComebackGold.text = Gold((int)(Mathf.Pow(inLv, 5) * time * 0.02f));
            GoldGain((int)(Mathf.Pow(inLv, 5) * time * 0.02f), 0);
            goPnComeback.SetActive(true);
            blPopup = true;

            int giftAmount = time / 10;

            for (int i = 0; i < giftAmount; i ++)
            {
                Gift();
            }
        }
    }

    public void Gift()
    {
        // Only active slots, index below inInven, are checked. The first whose saved level is 0
        // gets a level -1 locked top, found by the name "inven" plus index; nothing happens when
        // none is empty.
        for (int i = 0; i < inInven; i ++)
        {
            if (PlayerPrefs.GetInt("inven" + i) == 0)
            {
                TopData Data = new TopData(-1, "top_-1", 1);
                GameObject SlotGo = GameObject.Find("inven" + i);
                SlotGo.GetComponent<Cs_TopSlot>().Set(Data);
                break;
            }
        }
    }

    /// <summary>
    /// A merge made a level above the newest top: it is saved as "nt" and rewarded as a level-up is.
    /// </summary>
    public void New(int lv)
    {
        Cs_Audio.instance.AudioPopup();

        inNewTop = lv;
        PlayerPrefs.SetInt("nt", inNewTop);
        uiNewTop.spriteName = "top_" + lv;

        // The reward is lv⁵ × 3, so a new level 4 top pays 3,072.
        lbNewGold.text = Gold((int)(Mathf.Pow(lv, 5) * 3));
        GoldGain((int)(Mathf.Pow(lv, 5) * 3f), 0);

        goPnNew.SetActive(true);
        blPopup = true;

        FirebaseAnalytics.LogEvent("pop_newtop");
        Cs_Achievement.instance.Achiv1(inNewTop);
    }

    public void Panel_Chance(GameObject go)
    {
        merge = go;
        // Shows the two outcomes, one and two levels above the target slot's current level.
        uiChance1.spriteName = "top_" + (merge.GetComponent<Cs_TopSlot>().tdSlot.inTopLv + 1);
        uiChance2.spriteName = "top_" + (merge.GetComponent<Cs_TopSlot>().tdSlot.inTopLv + 2);

        goPnChance.SetActive(true);
        blPopup = true;
    }


    public void BtnChance()
    {
        merge.GetComponent<Cs_TopSlot>().Merge(2);
        merge = null;

        goPnChance.SetActive(false);
        blPopup = false;
    }

    public void Exp(int getXp, int type = 0)
    {
        // exp 2배들은 모두 type 1
        if (type == 0) inExpNow += getXp * 2;
        else inExpNow += getXp;

        // At most one level is gained per call, and the surplus carries over. Example: level 3
        // (max 9) holding 7 gains 2 from a level 1 merge, reaches 9, and becomes level 4 with 0 of
        // 16.
        if (inExpNow >= inExpMax)
        {
            Cs_Audio.instance.AudioPopup();

            // Reward icons are hidden first and shown again only for the rewards this level
            // grants.
            uiLvupLimit.gameObject.SetActive(false);
            uiLvupShop.gameObject.SetActive(false);
            uiLvupSlot.gameObject.SetActive(false);


            inExpNow -= inExpMax;
            inLv++;
            inExpMax = inLv * inLv;

            lbLvupGold.text = Gold((int)(Mathf.Pow(inLv, 5) * 3));
            GoldGain((int)(Mathf.Pow(inLv, 5) * 3f), 0);

            // The field limit grows at level 3 and at even multiples of 5, never past 7. Odd
            // multiples of 5, or even ones with the field at 7, raise inGet, the level of bought
            // tops.
            if (inLv == 3 && inFieldMax < 7)
            {
                inFieldMax++;
                uiLvupLimit.gameObject.SetActive(true);
                lbField.text = inFieldNow + "/" + inFieldMax;
                PlayerPrefs.SetInt("fd", inFieldMax);
            }

            if (inLv % 5 == 0)
            {
                if (inLv % 2 == 0 && inFieldMax < 7)
                {
                    inFieldMax++;
                    uiLvupLimit.gameObject.SetActive(true);
                    lbField.text = inFieldNow + "/" + inFieldMax;
                    PlayerPrefs.SetInt("fd", inFieldMax);
                }
                else
                {
                    inGet++;
                    uiLvupShop.gameObject.SetActive(true);
                    PlayerPrefs.SetInt("gt", inGet);
                } 
            }


            // Every even level unlocks one more inventory slot, up to 15.
            if (inLv % 2 == 0 && inInven < 15)
            {
                inInven++;
                Cs_Inventory.instance.UnlockSlot(inInven);
                uiLvupSlot.gameObject.SetActive(true);
                PlayerPrefs.SetInt("iv", inInven);
            }


            lbLv.text = inLv.ToString();    
            PlayerPrefs.SetInt("lv", inLv);
            goPnLvUp.SetActive(true);
            blPopup = true;
            goPnLvUpGrid.GetComponent<UIGrid>().Reposition();

            FirebaseAnalytics.LogEvent("pop_levelup");
            Cs_Achievement.instance.Achiv0(inLv);
        }

        lbExp.text = inExpNow + " / " + inExpMax;

        // From level 100 on, experience is held at 0 and shown as 0 / 0.
        if (inLv >= 100)
        {
            inExpNow = 0;
            lbExp.text = "0 / 0";
        }

        TweenFill.Begin(goExp, 0.1f, (float)inExpNow / inExpMax);
        PlayerPrefs.SetInt("xp", inExpNow);
        PlayerPrefs.Save();
    }



    public void BtnPanel_Auto()
    {
        // Opens only while auto is not running and no other panel is open. Duration shows as level
        // × 2 minutes and the multiplier as "x1." plus the level, matching GoldGain's 1 + inAutoLv
        // × 0.1.
        if (!Cs_Auto.instance.blAuto && !blPopup)
        {
            goPnAuto.SetActive(true);
            blPopup = true;

            lbAutoLv.text   = inAutoLv.ToString();

            lbAutoNowLv.text    = "Lv " + inAutoLv;
            lbAutoNowTime.text  = (inAutoLv * 2) + " Mins";
            lbAutoNowGold.text  = "x1." + inAutoLv;

            // Level 5 shows as the maximum: a full bar, with the next column equal to the current
            // one. Below it, progress is measured toward inAutoLv × 10.
            if(inAutoLv == 5)
            {
                lbAutoExp.text  = "0/0";
                uiAuto.fillAmount = 1;

                lbAutoNextLv.text   = "Lv " + inAutoLv;
                lbAutoNextTime.text = (inAutoLv * 2) + " Mins";
                lbAutoNextGold.text = "x1." + inAutoLv;
            }
            else
            {
                lbAutoExp.text  = inAutoExp + " / " + (inAutoLv * 10);
                uiAuto.fillAmount = (float)inAutoExp / (inAutoLv * 10);

                lbAutoNextLv.text = "Lv " + (inAutoLv + 1);
                lbAutoNextTime.text = ((inAutoLv + 1) * 2) + " Mins";
                lbAutoNextGold.text = "x1." + (inAutoLv + 1);
            }


            FirebaseAnalytics.LogEvent("btn_main_auto");
        }
    }


    public void BtnPanel_Close(GameObject goPanel = null)
    {
        // Closing with a merge still pending completes it as a one-level merge.
        if (merge)
        {
            merge.GetComponent<Cs_TopSlot>().Merge(1);
            merge = null;
        }

        goPanel.SetActive(false);
        blPopup = false;
    }

    public void BtnQuit()
    {
        Application.Quit();
    }

    public void BtnReview()
    {
        // The button press is logged before the store page opens.
        FirebaseAnalytics.LogEvent("btn_quit_review");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.brivevik.mergetops");
    }


    public void BtnComeback()
    {
        goPnComeback.SetActive(false);
        blPopup = false;
    }

    public void BtnBuyTop()
    {
        // Needs enough gold and no open panel. The top goes to the first active slot saved as
        // empty, at level inGet.
        if (inPrice <= inGold && !blPopup)
        {
            for (int i = 0; i < inInven; i ++)
            {
                if (PlayerPrefs.GetInt("inven" + i) == 0)
                {
                    TopData Data = new TopData(inGet, "top_" + inGet, 0);
                    GameObject SlotGo = GameObject.Find("inven" + i);
                    SlotGo.GetComponent<Cs_TopSlot>().Set(Data);
                    inGold -= inPrice;
                    // GoldGain(0, 0) only refreshes the label, its position and the saved gold
                    // after the price is taken.
                    GoldGain(0, 0);
                    inBuy++;
                    inPrice = (int)((50 + inBuy) * Mathf.Pow(inBuy, 2));
                    
                    PlayerPrefs.SetInt("by", inBuy);
                    PlayerPrefs.Save();
                    Cs_Audio.instance.AudioBuy();

                    FirebaseAnalytics.LogEvent("btn_main_buy");
                    Cs_Achievement.instance.Achiv2(inBuy);
                    break;
                }
            }
            // Runs even when no slot was free, and replaces the GET TOP! text after the first buy.
            lbPrice.text = Gold(inPrice);
        }
    }
}
