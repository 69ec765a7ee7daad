/*
 * Runs the achievement panel and the platform achievement reports. The panel side reads saved
 * counters and their claim targets from PlayerPrefs. It draws each of five rows as a level, a
 * "count / target" label and a fill bar, and enables a row's claim button when its bar is full.
 * Each claim handler pays one diamond into Cs_Main, raises that row's target and redraws only that
 * row. Achiv0–Achiv4 receive a current count and report fixed tiers to Social, each tier at most
 * once per component instance.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Firebase.Analytics;

public class Cs_Achievement : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it is null for any caller that runs before this component's Start.
    /// </summary>
    public static Cs_Achievement instance;
    public GameObject goPnAchievement;
    /// <summary>
    /// Claim buttons, one per row; rows 0–4 are level, discover, purchase, gift and golden, going
    /// by the analytics event names their handlers log.
    /// </summary>
    public GameObject goBtnAchiv0;
    public GameObject goBtnAchiv1;
    public GameObject goBtnAchiv2;
    public GameObject goBtnAchiv3;
    public GameObject goBtnAchiv4;
    /// <summary>
    /// Per-row claimed-tier text, then the "count / target" labels and the fill bars; indexes match
    /// the buttons.
    /// </summary>
    public UILabel lbAchiv0Lv;
    public UILabel lbAchiv1Lv;
    public UILabel lbAchiv2Lv;
    public UILabel lbAchiv3Lv;
    public UILabel lbAchiv4Lv;
    public UILabel lbAchiv0;
    public UILabel lbAchiv1;
    public UILabel lbAchiv2;
    public UILabel lbAchiv3;
    public UILabel lbAchiv4;
    public UISprite uiAchiv0;
    public UISprite uiAchiv1;
    public UISprite uiAchiv2;
    public UISprite uiAchiv3;
    public UISprite uiAchiv4;

    /// <summary>
    /// Per-tier report flags for Achiv0–Achiv4: the first index is the row, the second the tier
    /// from lowest to highest. They are plain fields and not saved, so they start false for each
    /// new instance.
    /// </summary>
    bool blA0_0, blA0_1, blA0_2, blA0_3;
    bool blA1_0, blA1_1, blA1_2, blA1_3;
    bool blA2_0, blA2_1, blA2_2, blA2_3;
    bool blA3_0, blA3_1, blA3_2, blA3_3;
    bool blA4_0, blA4_1, blA4_2, blA4_3;

    void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Opens the panel and redraws all five rows from saved values. It does nothing while blPopup
    /// is set, and sets blPopup itself so other popups are held off.
    /// </summary>
    public void BtnAchievement()
    {
        if (Cs_Main.instance.blPopup)
            return;

        goPnAchievement.SetActive(true);
        Cs_Main.instance.blPopup = true;

        // For the three counter rows the bar shows progress inside the current band of 20 (10 for
        // golden): the count minus the previous target. Example: by=35, aby=40 gives
        // 35-(40-20)=15, and 15/20=0.75.
        float fBuy, fGift, fGolden;
        // A zero count uses 0.001 instead, which still leaves the bar near empty (0.001/20 =
        // 0.00005).
        if (PlayerPrefs.GetInt("by", 0) == 0)
        {
            fBuy = 0.001f;
        }
        else
        {
            fBuy = PlayerPrefs.GetInt("by", 0) - (PlayerPrefs.GetInt("aby", 20) - 20);
        }
        if (PlayerPrefs.GetInt("ot", 0) == 0)
        {
            fGift = 0.001f;
        }
        else
        {
            fGift = PlayerPrefs.GetInt("ot", 0) - (PlayerPrefs.GetInt("aot", 20) - 20);
        }

        if (PlayerPrefs.GetInt("gdt", 0) == 0)
        {
            fGolden = 0.001f;
        }
        else
        {
            fGolden = PlayerPrefs.GetInt("gdt", 0) - (PlayerPrefs.GetInt("agdt", 10) - 10);
        }

        // All buttons start disabled and are enabled below only for rows whose bar reaches 1.
        goBtnAchiv0.GetComponent<UIButton>().isEnabled = false;
        goBtnAchiv1.GetComponent<UIButton>().isEnabled = false;
        goBtnAchiv2.GetComponent<UIButton>().isEnabled = false;
        goBtnAchiv3.GetComponent<UIButton>().isEnabled = false;
        goBtnAchiv4.GetComponent<UIButton>().isEnabled = false;
        // Level text is the number of claims so far. The level rows start their target at 1 and
        // add 1 per claim. The counter rows start at 20 (10) and add 20 (10) per claim, so aby=60
        // shows 60/20-1=2.
        lbAchiv0Lv.text = (PlayerPrefs.GetInt("alv", 1) - 1).ToString();
        lbAchiv1Lv.text = (PlayerPrefs.GetInt("ant", 1) - 1).ToString();
        lbAchiv2Lv.text = (PlayerPrefs.GetInt("aby", 20) / 20 - 1).ToString();
        lbAchiv3Lv.text = (PlayerPrefs.GetInt("aot", 20) / 20 - 1).ToString();
        lbAchiv4Lv.text = (PlayerPrefs.GetInt("agdt", 10) / 10 - 1).ToString();
        lbAchiv0.text = PlayerPrefs.GetInt("lv", 1) + " / " + PlayerPrefs.GetInt("alv", 1);
        lbAchiv1.text = PlayerPrefs.GetInt("nt", 1) + " / " + PlayerPrefs.GetInt("ant", 1);
        lbAchiv2.text = PlayerPrefs.GetInt("by", 0) + " / " + PlayerPrefs.GetInt("aby", 20);
        lbAchiv3.text = PlayerPrefs.GetInt("ot", 0) + " / " + PlayerPrefs.GetInt("aot", 20);
        lbAchiv4.text = PlayerPrefs.GetInt("gdt", 0) + " / " + PlayerPrefs.GetInt("agdt", 10);
        // The level and discover bars are value+1-target: 1 or more once the value reaches the
        // target, 0 or less below it. Example: lv=7, alv=5 gives 3, so the button is enabled.
        uiAchiv0.fillAmount = PlayerPrefs.GetInt("lv", 1) + 1 - PlayerPrefs.GetInt("alv", 1);
        uiAchiv1.fillAmount = PlayerPrefs.GetInt("nt", 1) + 1 - PlayerPrefs.GetInt("ant", 1);
        // The denominator aby-(aby-20) is always 20 (10 for golden).
        uiAchiv2.fillAmount = fBuy / (PlayerPrefs.GetInt("aby", 20) - (PlayerPrefs.GetInt("aby", 20) - 20));
        uiAchiv3.fillAmount = fGift / (PlayerPrefs.GetInt("aot", 20) - (PlayerPrefs.GetInt("aot", 20) - 20));
        uiAchiv4.fillAmount = fGolden / (PlayerPrefs.GetInt("agdt", 10) - (PlayerPrefs.GetInt("agdt", 10) - 10));
        if (uiAchiv0.fillAmount >= 1)
            goBtnAchiv0.GetComponent<UIButton>().isEnabled = true;
        if (uiAchiv1.fillAmount >= 1)
            goBtnAchiv1.GetComponent<UIButton>().isEnabled = true;
        if (uiAchiv2.fillAmount >= 1)
            goBtnAchiv2.GetComponent<UIButton>().isEnabled = true;
        if (uiAchiv3.fillAmount >= 1)
            goBtnAchiv3.GetComponent<UIButton>().isEnabled = true;
        if (uiAchiv4.fillAmount >= 1)
            goBtnAchiv4.GetComponent<UIButton>().isEnabled = true;
    
        FirebaseAnalytics.LogEvent("btn_main_achievement");
    }

    /// <summary>
    /// Claims the level row: adds one diamond to Cs_Main.inDia, saves it as "di" and raises alv by
    /// 1. The button is disabled, then enabled again if the level still meets the new target. So
    /// lv=7 with alv=5 allows three claims, at targets 5, 6 and 7, before alv=8 turns it off.
    /// </summary>
    public void BtnAchiv0()
    {
        Cs_Main.instance.inDia++;
        PlayerPrefs.SetInt("di", Cs_Main.instance.inDia);
        PlayerPrefs.SetInt("alv", PlayerPrefs.GetInt("alv", 1) + 1);
        // Writes the prefs to storage at once so the paid diamond and the raised target persist
        // together.
        PlayerPrefs.Save();

        goBtnAchiv0.GetComponent<UIButton>().isEnabled = false;
        Cs_Main.instance.lbDia.text = Cs_Main.instance.inDia.ToString();
        lbAchiv0Lv.text = (PlayerPrefs.GetInt("alv", 1) - 1).ToString();
        // GetInt without a default works here because alv was written just above.
        lbAchiv0.text = PlayerPrefs.GetInt("lv", 1) + " / " + PlayerPrefs.GetInt("alv");
        uiAchiv0.fillAmount = PlayerPrefs.GetInt("lv", 1) + 1 - PlayerPrefs.GetInt("alv");
        if (uiAchiv0.fillAmount >= 1)
            goBtnAchiv0.GetComponent<UIButton>().isEnabled = true;

        FirebaseAnalytics.LogEvent("btn_achievement_level");
    }

    /// <summary>
    /// Claims the discover row the same way, using nt against target ant, both stepping by 1.
    /// </summary>
    public void BtnAchiv1()
    {
        Cs_Main.instance.inDia++;
        PlayerPrefs.SetInt("di", Cs_Main.instance.inDia);
        PlayerPrefs.SetInt("ant", PlayerPrefs.GetInt("ant", 1) + 1);
        PlayerPrefs.Save();

        goBtnAchiv1.GetComponent<UIButton>().isEnabled = false;
        Cs_Main.instance.lbDia.text = Cs_Main.instance.inDia.ToString();
        lbAchiv1Lv.text = (PlayerPrefs.GetInt("ant", 1) - 1).ToString();
        lbAchiv1.text = PlayerPrefs.GetInt("nt", 1) + " / " + PlayerPrefs.GetInt("ant", 1);
        uiAchiv1.fillAmount = PlayerPrefs.GetInt("nt", 1) + 1 - PlayerPrefs.GetInt("ant", 1);
        if (uiAchiv1.fillAmount >= 1)
            goBtnAchiv1.GetComponent<UIButton>().isEnabled = true;

        FirebaseAnalytics.LogEvent("btn_achievement_discover");
    }

    /// <summary>
    /// Claims the purchase row: the target aby grows by 20 per claim, and the bar is recomputed as
    /// the count's progress inside the new band.
    /// </summary>
    public void BtnAchiv2()
    {
        Cs_Main.instance.inDia++;
        PlayerPrefs.SetInt("di", Cs_Main.instance.inDia);
        PlayerPrefs.SetInt("aby", PlayerPrefs.GetInt("aby", 20) + 20);
        PlayerPrefs.Save();

        goBtnAchiv2.GetComponent<UIButton>().isEnabled = false;
        Cs_Main.instance.lbDia.text = Cs_Main.instance.inDia.ToString();
        lbAchiv2Lv.text = (PlayerPrefs.GetInt("aby", 20) / 20 - 1).ToString();
        lbAchiv2.text = PlayerPrefs.GetInt("by", 0) + " / " + PlayerPrefs.GetInt("aby", 20);
        // Same formula as in BtnAchievement but without the zero-count case; the cast makes the
        // division float. Example: by=45 after aby goes from 40 to 60 gives (45-40)/20=0.25, so
        // the button stays off.
        uiAchiv2.fillAmount = (float)(PlayerPrefs.GetInt("by", 0) - (PlayerPrefs.GetInt("aby", 20) - 20)) / (PlayerPrefs.GetInt("aby", 20) - (PlayerPrefs.GetInt("aby", 20) - 20));
        if (uiAchiv2.fillAmount >= 1)
            goBtnAchiv2.GetComponent<UIButton>().isEnabled = true;

        FirebaseAnalytics.LogEvent("btn_achievement_purchase");
    }

    /// <summary>
    /// Claims the gift row: ot against aot in bands of 20, with the same steps as BtnAchiv2.
    /// </summary>
    public void BtnAchiv3()
    {
        Cs_Main.instance.inDia++;
        PlayerPrefs.SetInt("di", Cs_Main.instance.inDia);
        PlayerPrefs.SetInt("aot", PlayerPrefs.GetInt("aot", 20) + 20);
        PlayerPrefs.Save();

        goBtnAchiv3.GetComponent<UIButton>().isEnabled = false;
        Cs_Main.instance.lbDia.text = Cs_Main.instance.inDia.ToString();
        lbAchiv3Lv.text = (PlayerPrefs.GetInt("aot", 20) / 20 - 1).ToString();
        lbAchiv3.text = PlayerPrefs.GetInt("ot", 0) + " / " + PlayerPrefs.GetInt("aot", 20);
        uiAchiv3.fillAmount = (float)(PlayerPrefs.GetInt("ot", 0) - (PlayerPrefs.GetInt("aot", 20) - 20)) / (PlayerPrefs.GetInt("aot", 20) - (PlayerPrefs.GetInt("aot", 20) - 20));
        if (uiAchiv3.fillAmount >= 1)
            goBtnAchiv3.GetComponent<UIButton>().isEnabled = true;

        FirebaseAnalytics.LogEvent("btn_achievement_gift");
    }

    /// <summary>
    /// Claims the golden row: gdt against agdt, whose band is 10 instead of 20. Example: agdt=30,
    /// gdt=27 gives (27-20)/10=0.7.
    /// </summary>
    public void BtnAchiv4()
    {
        Cs_Main.instance.inDia++;
        PlayerPrefs.SetInt("di", Cs_Main.instance.inDia);
        PlayerPrefs.SetInt("agdt", PlayerPrefs.GetInt("agdt", 10) + 10);
        PlayerPrefs.Save();

        goBtnAchiv4.GetComponent<UIButton>().isEnabled = false;
        Cs_Main.instance.lbDia.text = Cs_Main.instance.inDia.ToString();
        lbAchiv4Lv.text = (PlayerPrefs.GetInt("agdt", 10) / 10 - 1).ToString();
        lbAchiv4.text = PlayerPrefs.GetInt("gdt", 0) + " / " + PlayerPrefs.GetInt("agdt", 10);
        uiAchiv4.fillAmount = (float)(PlayerPrefs.GetInt("gdt", 0) - (PlayerPrefs.GetInt("agdt", 10) - 10)) / (PlayerPrefs.GetInt("agdt", 10) - (PlayerPrefs.GetInt("agdt", 10) - 10));
        if (uiAchiv4.fillAmount >= 1)
            goBtnAchiv4.GetComponent<UIButton>().isEnabled = true;

        FirebaseAnalytics.LogEvent("btn_achievement_golden");
    }

    /// <summary>
    /// Reports level tiers 5, 10, 50 and 100 to Social at 100 percent, which marks each one
    /// complete. The ifs are nested, so a tier is checked only once the lower ones are reached, and
    /// the flags allow one report per tier per instance. A single call with inLv=60 reports 5, 10
    /// and 50 together. Each new report also calls Cs_Ad.HideBanner, which hides the banner for
    /// about five seconds.
    /// </summary>
    public void Achiv0(int inLv)
    {
        if (inLv >= 5)
        {
            if (!blA0_0)
            {
                // The callback is null, so the success or failure of the report is not handled.
                Social.ReportProgress("ACHIEVEMENT_ID_LEVEL_5", 100, null);
                Cs_Ad.instance.HideBanner();
                blA0_0 = true;
            }

            if (inLv >= 10)
            {
                if (!blA0_1)
                {
                    Social.ReportProgress("ACHIEVEMENT_ID_LEVEL_10", 100, null);
                    Cs_Ad.instance.HideBanner();
                    blA0_1 = true;
                }

                if (inLv >= 50)
                {
                    if (!blA0_2)
                    {
                        Social.ReportProgress("ACHIEVEMENT_ID_LEVEL_50", 100, null);
                        Cs_Ad.instance.HideBanner();
                        blA0_2 = true;
                    }
                    if (inLv >= 100)
                    {
                        if (!blA0_3)
                        {
                            Social.ReportProgress("ACHIEVEMENT_ID_LEVEL_100", 100, null);
                            Cs_Ad.instance.HideBanner();
                            blA0_3 = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same scheme for the discover tiers 5, 10, 20 and 30, using the toplv argument.
    /// </summary>
    public void Achiv1(int toplv)
    {
        if (toplv >= 5)
        {
            if (!blA1_0)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_DISCOVER_5", 100, null);
                Cs_Ad.instance.HideBanner();
                blA1_0 = true;
            }

            if (toplv >= 10)
            {
                if (!blA1_1)
                {
                    Social.ReportProgress("ACHIEVEMENT_ID_DISCOVER_10", 100, null);
                    Cs_Ad.instance.HideBanner();
                    blA1_1 = true;
                }

                if (toplv >= 20)
                {
                    if (!blA1_2)
                    {
                        Social.ReportProgress("ACHIEVEMENT_ID_DISCOVER_20", 100, null);
                        Cs_Ad.instance.HideBanner();
                        blA1_2 = true;
                    }

                    if (toplv >= 30)
                    {
                        if (!blA1_3)
                        {
                            Social.ReportProgress("ACHIEVEMENT_ID_DISCOVER_30", 100, null);
                            Cs_Ad.instance.HideBanner();
                            blA1_3 = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Purchase tiers 50, 100, 500 and 1000; the count comes from the caller, not from PlayerPrefs.
    /// </summary>
    public void Achiv2(int inBuy)
    {
        if (inBuy >= 50)
        {
            if (!blA2_0)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_PURCHASE_50", 100, null);
                Cs_Ad.instance.HideBanner();
                blA2_0 = true;
            }

            if (inBuy >= 100)
            {
                if (!blA2_1)
                {
                    Social.ReportProgress("ACHIEVEMENT_ID_PURCHASE_100", 100, null);
                    Cs_Ad.instance.HideBanner();
                    blA2_1 = true;
                }

                if (inBuy >= 500)
                {
                    if (!blA2_2)
                    {
                        Social.ReportProgress("ACHIEVEMENT_ID_PURCHASE_500", 100, null);
                        Cs_Ad.instance.HideBanner();
                        blA2_2 = true;
                    }

                    if (inBuy >= 1000)
                    {
                        if (!blA2_3)
                        {
                            Social.ReportProgress("ACHIEVEMENT_ID_PURCHASE_1000", 100, null);
                            Cs_Ad.instance.HideBanner();
                            blA2_3 = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gift tiers 50, 100, 500 and 1000, same nesting and flags as the other rows.
    /// </summary>
    public void Achiv3(int gift)
    {
        if (gift >= 50)
        {
            if (!blA3_0)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_GIFT_50", 100, null);
                Cs_Ad.instance.HideBanner();
                blA3_0 = true;
            }

            if (gift >= 100)
            {
                if (!blA3_1)
                {
                    Social.ReportProgress("ACHIEVEMENT_ID_GIFT_100", 100, null);
                    Cs_Ad.instance.HideBanner();
                    blA3_1 = true;
                }

                if (gift >= 500)
                {
                    if (!blA3_2)
                    {
                        Social.ReportProgress("ACHIEVEMENT_ID_GIFT_500", 100, null);
                        Cs_Ad.instance.HideBanner();
                        blA3_2 = true;
                    }

                    if (gift >= 1000)
                    {
                        if (!blA3_3)
                        {
                            Social.ReportProgress("ACHIEVEMENT_ID_GIFT_1000", 100, null);
                            Cs_Ad.instance.HideBanner();
                            blA3_3 = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Golden tiers 10, 50, 100 and 500; golden=75 reports 10 and 50.
    /// </summary>
    public void Achiv4(int golden)
    {
        if (golden >= 10)
        {
            if (!blA4_0)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_GOLDEN_10", 100, null);
                Cs_Ad.instance.HideBanner();
                blA4_0 = true;
            }

            if (golden >= 50)
            {
                if (!blA4_1)
                {
                    Social.ReportProgress("ACHIEVEMENT_ID_GOLDEN_50", 100, null);
                    Cs_Ad.instance.HideBanner();
                    blA4_1 = true;
                }

                if (golden >= 100)
                {
                    if (!blA4_2)
                    {
                        Social.ReportProgress("ACHIEVEMENT_ID_GOLDEN_100", 100, null);
                        Cs_Ad.instance.HideBanner();
                        blA4_2 = true;
                    }

                    if (golden >= 500)
                    {
                        if (!blA4_3)
                        {
                            Social.ReportProgress("ACHIEVEMENT_ID_GOLDEN_500", 100, null);
                            Cs_Ad.instance.HideBanner();
                            blA4_3 = true;
                        }
                    }
                }
            }
        }
    }
}
