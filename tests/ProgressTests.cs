/*
 * Checks level-up rewards, the achievement panel, reported achievement tiers with the ad banner,
 * and the auto-run panel. Each check starts from a save set up through Play and reads back labels,
 * prefs, printed output and live objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    /// <summary>
    /// Level-up unlock icons are checked by whether an object with that name exists.
    /// </summary>
    static bool Shows(string sprite) => GameObject.Find(sprite) != null;

    [Theory]
    [InlineData(2, 3, "0/4", 1)]
    [InlineData(4, 3, "0/3", 2)]
    [InlineData(9, 4, "0/5", 1)]
    [InlineData(19, 7, "0/7", 2)]
    public void LevelUpRewardsAndUnlocks(int lv, int fd, string field, int gt)
    {
        // An xp of lv*lv-1 leaves the save one merge short of the next level. For lv 4 and fd 3
        // the test expects level 5, lbExp 1 / 25, gold 100 + 3125*3 = 9475, an unchanged 0/3
        // field, gt 2 with the shop icon, and no new slot because 4 is even.
        Play.Start(Play.Slots(1, 1).With(("lv", lv), ("xp", lv * lv - 1), ("fd", fd), ("nt", 2)));
        Play.Do("drag inven0 inven1");
        Assert.Equal((lv + 1).ToString(), Play.Text("lbLv"));
        Assert.Equal("1 / " + (lv + 1) * (lv + 1), Play.Text("lbExp"));
        Assert.Equal(100 + (int)Mathf.Pow(lv + 1, 5) * 3, Play.Main.inGold);
        Assert.Equal(field, Play.Text("lbField"));
        Assert.Equal(gt, PlayerPrefs.GetInt("gt", 1));
        Assert.Equal(field != "0/" + fd, Shows("uiLvupLimit"));
        Assert.Equal(gt == 2, Shows("uiLvupShop"));
        Assert.Equal(lv % 2 == 1, Shows("uiLvupSlot"));
        Assert.Equal(lv % 2 == 1, GameObject.Find("inven5") != null);
    }

    [Fact]
    public void AchievementPanelShowsCountsAndClaimsPayADiamond()
    {
        Play.Start(("lv", 3), ("alv", 3), ("by", 35), ("aby", 40), ("gdt", 10));
        Play.Do("tap Btn_Achievement");
        Assert.Equal("3 / 3", Play.Text("lbAchiv0"));
        Assert.Equal("2", Play.Text("lbAchiv0Lv"));
        Assert.Equal("35 / 40", Play.Text("lbAchiv2"));
        Assert.Equal("1", Play.Text("lbAchiv2Lv"));
        Assert.Equal(0.75f, Play.Get<UISprite>("uiAchiv2").fillAmount);
        Assert.False(Play.Get<UIButton>("Btn_Achiv2").isEnabled);
        Assert.True(Play.Get<UIButton>("Btn_Achiv4").isEnabled);

        // The disabled Btn_Achiv2 pays nothing, while Btn_Achiv0 pays one diamond, raises alv to 4
        // and moves its goal to 4.
        Play.Do("tap Btn_Achiv2", "tap Btn_Achiv0");
        Assert.Equal("1", Play.Text("lbDia"));
        Assert.Equal(4, PlayerPrefs.GetInt("alv"));
        Assert.Equal("3 / 4", Play.Text("lbAchiv0"));
        Assert.False(Play.Get<UIButton>("Btn_Achiv0").isEnabled);

        Play.Do("tap Btn_Achiv4");
        Assert.Equal("2", Play.Text("lbDia"));
        Assert.Equal("10 / 20", Play.Text("lbAchiv4"));
    }

    [Fact]
    public void ReachedTiersAreReportedOnceAndHideTheBanner()
    {
        Play.Start(Play.Slots(1, 1).With(("lv", 9), ("xp", 80), ("by", 49), ("gd", 100000)));
        // Discards the startup output so only what the merge and the two buys print is checked.
        Play.Printed();
        // Levelling from 9 with xp 80 reports the level 5 and 10 tiers, and the two buys take by
        // from 49 past 50, which is reported once.
        Play.Do("drag inven0 inven1", "tap Btn_CloseLvUp", "tap Btn_BuyTop", "tap Btn_BuyTop");
        string printed = Play.Printed();
        Assert.Contains("ACHIEVEMENT_ID_LEVEL_5 100", printed);
        Assert.Contains("ACHIEVEMENT_ID_LEVEL_10 100", printed);
        Assert.Single(printed.Split("ACHIEVEMENT_ID_PURCHASE_50")[1..]);
        Assert.Contains("[ads] banner hidden", printed);

        // The banner returns between 4.9 and 5.1 seconds after these commands.
        Play.Do("wait 4.9");
        Assert.DoesNotContain("banner shown", Play.Printed());
        Play.Do("wait 0.2");
        Assert.Contains("[ads] banner shown", Play.Printed());
    }

    [Fact]
    public void AutoPanelShowsTheLevelAndItsAdStartsARun()
    {
        Play.Start(Play.Slots(1, 2, 3, 4, 5));
        Play.Do("tap Btn_Auto");
        Assert.Equal("1", Play.Text("lbAutoLv"));
        Assert.Equal("0 / 10", Play.Text("lbAutoExp"));
        Assert.Equal("2 Mins", Play.Text("lbAutoNowTime"));
        Assert.Equal("x1.2", Play.Text("lbAutoNextGold"));

        Play.Do("tap Btn_AutoAd");
        Assert.False(Play.Open("goPnAuto"));
        Assert.Equal("1:59", Play.Text("lbAuto"));
        Assert.Equal(1, PlayerPrefs.GetInt("ax"));

        Play.Do("wait 1");
        // After one second the run fills all three field places with slots 2 to 4, which hold the
        // highest tops, and Btn_Auto no longer opens its panel.
        Assert.Equal("3/3", Play.Text("lbField"));
        Assert.Equal(new[] { false, false, true, true, true }, new[] { 0, 1, 2, 3, 4 }.Select(i => Play.Get<Cs_TopSlot>("inven" + i).blRunning));
        Play.Do("tap Btn_Auto");
        Assert.False(Play.Open("goPnAuto"));
    }

    [Fact]
    public void WithNoAdLoadedAutoIsNotGranted()
    {
        // nofill is switched back off in finally so it does not carry into later tests, which run
        // one at a time in the same process.
        Play.Do("nofill on");
        try
        {
            Play.Start();
            Play.Do("tap Btn_Auto", "tap Btn_AutoAd", "wait 0.1");
            Assert.False(Cs_Auto.instance.blAuto);
            Assert.Equal(0, PlayerPrefs.GetInt("ax"));
        }
        finally
        {
            Play.Do("nofill off");
        }
    }
}
