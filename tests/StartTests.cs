/*
 * Drives the game through Play's start, restart, action and read helpers, then checks HUD text,
 * inventory slots and PlayerPrefs keys for a fresh start, a restart from the save, a return after
 * time away, resume, the back key, reset and gold formatting. Every test calls Play.Start first.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FreshStartShowsTheDefaultHud()
    {
        Play.Start();
        Assert.Contains("[ads] banner shown", Play.Printed());

        Play.Do("show");
        string shown = Play.Printed();
        Assert.Contains("Lv 1 | Gold 100 | Dia 0 | Field 0/3 | Exp 0 / 1 | Price GET TOP!", shown);
        Assert.Contains("inven0: top_1", shown);
        Assert.Contains("inven4: empty", shown);
        // A level-1 start shows only slots inven0 to inven4, while the restart test expects inven5
        // to exist at level 2.
        Assert.DoesNotContain("inven5", shown);
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void RestartGoesOnFromTheSave()
    {
        Play.Start();
        Play.Do("tap Btn_BuyTop", "drag inven0 inven1");
        string gold = Play.Text("lbGold");

        Play.Restart();
        // Buying and then dragging inven0 onto inven1 is expected to give level 2 and a top_2 in
        // slot 1, and all of it, gold included, must reload after Restart.
        Assert.Equal("2", Play.Text("lbLv"));
        Assert.Equal(gold, Play.Text("lbGold"));
        Assert.Equal("empty", Play.Slot(0));
        Assert.Equal("top_2", Play.Slot(1));
        Assert.NotNull(GameObject.Find("inven5"));
    }

    [Fact]
    public void ComingBackPaysForTheMinutesAway()
    {
        Play.Start(("lv", 2), ("time", Play.MinutesAgo(100)));
        // At level 2 with 100 minutes away the comeback pays 64, so gold goes from the default 100
        // to 164.
        Assert.Equal("64", Play.Text("lbComebackGold"));
        Assert.Equal("164", Play.Text("lbGold"));
        Assert.Equal(new[] { "top_1", "top_-1", "top_-1", "top_-1", "top_-1" }, new[] { Play.Slot(0), Play.Slot(1), Play.Slot(2), Play.Slot(3), Play.Slot(4) });
        Assert.Equal(0, PlayerPrefs.GetInt("inven5"));

        Play.Start(("time", Play.MinutesAgo(1000)));
        Assert.Equal("7", Play.Text("lbComebackGold"));

        Play.Start(("time", Play.MinutesAgo(4)));
        // Four minutes away opens no panel, and gold stays at 100.
        Assert.False(Play.Open("goPnComeback"));
        Assert.Equal("100", Play.Text("lbGold"));
    }

    [Fact]
    public void ResumingRunsTheComeback()
    {
        Play.Start();
        Play.Do("pause");
        PlayerPrefs.SetString("time", Play.MinutesAgo(100));
        Play.Do("resume");
        Assert.True(Play.Open("goPnComeback"));
        // The resumed comeback adds 2 gold at level 1, taking 100 to 102.
        Assert.Equal("102", Play.Text("lbGold"));

        Play.Do("tap Btn_Comeback");
        Assert.False(Play.Open("goPnComeback"));
    }

    [Fact]
    public void BackKeyClosesPopupsOrAsksToQuit()
    {
        Play.Start();
        Play.Do("drag inven0 Btn_Sell", "back");
        Assert.False(Play.Open("goPnSell"));
        Assert.False(Play.Main.blPopup);

        Play.Do("back");
        Assert.True(Play.Open("goPnQuit"));
        Play.Do("tap Btn_Review");
        Assert.Contains("[app] open https://play.google.com/store/apps/details?id=", Play.Printed());

        // Clearing the prefs first shows that quitting writes the time key itself.
        PlayerPrefs.DeleteAll();
        Play.Do("tap Btn_Quit");
        Assert.True(Engine.quit);
        Assert.True(PlayerPrefs.HasKey("time"));
    }

    [Fact]
    public void ResetWipesTheSave()
    {
        Play.Start(("lv", 5), ("gd", 5000), ("by", 3));
        Play.Do("reset");
        Assert.Equal("1", Play.Text("lbLv"));
        Assert.Equal("100", Play.Text("lbGold"));
        Assert.Equal("GET TOP!", Play.Text("lbPrice"));
        Assert.Equal(1, PlayerPrefs.GetInt("inven0"));
        Assert.False(PlayerPrefs.HasKey("by"));
    }

    [Fact]
    public void GoldShowsInThousandsAndMillions()
    {
        Play.Start(("gd", 2500000));
        // 2,500,000 shows as 2,500 K and 2,000,000,000 as 2,000 M, while 999,999 is shown in full.
        Assert.Equal("2,500 K", Play.Text("lbGold"));
        Play.Start(("gd", 2000000000));
        Assert.Equal("2,000 M", Play.Text("lbGold"));
        Play.Start(("gd", 999999));
        Assert.Equal("999,999", Play.Text("lbGold"));
    }
}
