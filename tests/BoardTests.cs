/*
 * Drives the slot board through Play: each test wipes prefs and starts from a save built with
 * Slots and With, issues drag, tap and wait commands, then reads slot sprites, labels, prefs and
 * which objects exist.
 */
using UnityEngine;
using Xunit;

public class BoardTests
{
    /// <summary>
    /// A top sent back after a failed drag shows up here as its slot's UISprite being enabled
    /// again.
    /// </summary>
    static bool Shown(int slot) => Play.Get<UISprite>("inven" + slot).enabled;

    [Fact]
    public void DraggingMovesSwapsOrReturns()
    {
        Play.Start(Play.Slots(1, 2));
        // Slot 2 is empty, so top_1 moves there rather than swapping, and the inven2 pref saves
        // its level 1.
        Play.Do("drag inven0 inven2");
        Assert.Contains("[audio] acDrag", Play.Printed());
        Assert.Equal(new[] { "empty", "top_2", "top_1" }, new[] { Play.Slot(0), Play.Slot(1), Play.Slot(2) });
        Assert.Equal(1, PlayerPrefs.GetInt("inven2"));

        // Levels 1 and 2 differ, so the drop swaps them instead of merging.
        Play.Do("drag inven2 inven1");
        Assert.Equal(new[] { "top_1", "top_2" }, new[] { Play.Slot(1), Play.Slot(2) });

        // Its own slot, a Wall object and a bare screen point each leave the top in place and
        // visible.
        foreach (string place in new[] { "inven1", "Wall", "10,10" })
        {
            Play.Do("drag inven1 " + place);
            Assert.Equal("top_1", Play.Slot(1));
            Assert.True(Shown(1));
        }
    }

    [Fact]
    public void GiftOrTopOnTheFieldCannotBeLifted()
    {
        Play.Start(Play.Slots(-1, 1).With(("inven0lock", 1)));
        // The locked top_-1 cannot move, and once slot 1's top is on the Field it cannot be
        // dragged to slot 3.
        Play.Do("drag inven0 inven2", "drag inven1 Field", "drag inven1 inven3");
        Assert.Equal("top_-1", Play.Slot(0));
        Assert.Equal("top_1", Play.Slot(1));
        Assert.Equal("empty", Play.Slot(2));
        Assert.Equal("empty", Play.Slot(3));
    }

    [Fact]
    public void EqualTopsMergeIntoANewTop()
    {
        Play.Start();
        // The free first buy puts a second top_1 in slot 1, so the drag merges two equal tops into
        // top_2.
        Play.Do("tap Btn_BuyTop", "drag inven0 inven1");
        Assert.Equal("empty", Play.Slot(0));
        Assert.Equal("top_2", Play.Slot(1));
        Assert.Equal("2", Play.Text("lbLv"));
        Assert.Equal("1 / 4", Play.Text("lbExp"));

        Assert.True(Play.Open("goPnNew"));
        Assert.Equal("top_2", Play.Get<UISprite>("uiNewTop").spriteName);
        Assert.Equal("96", Play.Text("lbNewGold"));
        // 292 is the starting 100 plus twice the 96 shown on the panel.
        Assert.Equal("292", Play.Text("lbGold"));
        Assert.Equal(2, PlayerPrefs.GetInt("nt"));

        Play.Start(Play.Slots(20, 20));
        Play.Do("drag inven0 inven1");
        Assert.Equal("top_20", Play.Slot(0));
        Assert.Equal("top_20", Play.Slot(1));
    }

    [Fact]
    public void ChancePopupGivesTwoByAdOrOneByClosing()
    {
        (string, object)[] save = Play.Slots(2, 2).With(("lv", 3), ("nt", 5));
        Play.Start(save);
        // Reseeding before each merge makes all three runs hit the same chance roll.
        Random.InitState(11);
        Play.Do("drag inven0 inven1");
        Assert.True(Play.Open("goPnChance"));
        Assert.Equal("top_4", Play.Get<UISprite>("uiChance2").spriteName);
        Play.Do("tap Btn_ChanceAd");
        Assert.Equal("top_4", Play.Slot(1));
        Assert.False(Play.Open("goPnChance"));

        Play.Start(save);
        Random.InitState(11);
        // Closing the offer and pressing back both settle for the plain merge result.
        Play.Do("drag inven0 inven1", "tap Btn_CloseChance");
        Assert.Equal("top_3", Play.Slot(1));

        Play.Start(save);
        Random.InitState(11);
        Play.Do("drag inven0 inven1", "back");
        Assert.Equal("top_3", Play.Slot(1));
    }

    [Fact]
    public void NoChanceWhenReachingTheNewestTopOrLevellingUp()
    {
        // Only nt 3, or an added xp 6, differs from the chance save, and neither run shows the
        // popup.
        foreach ((string, object)[] save in new[] { Play.Slots(2, 2).With(("lv", 3), ("nt", 3)), Play.Slots(2, 2).With(("lv", 3), ("nt", 5), ("xp", 6)) })
        {
            Play.Start(save);
            Random.InitState(11);
            Play.Do("drag inven0 inven1");
            Assert.False(Play.Open("goPnChance"));
            Assert.Equal("top_3", Play.Slot(1));
        }
    }

    [Fact]
    public void FlungTopSpinsForGoldAndComesBack()
    {
        Play.Start();
        Play.Do("drag inven0 Field");
        Assert.Equal("1/3", Play.Text("lbField"));
        Assert.True(Play.Get<Cs_TopSlot>("inven0").blRunning);

        Play.Do("wait 1");
        // Gold rises while the top spins and reaches 120 once it stops and comes back to its slot.
        Assert.Equal("102", Play.Text("lbGold"));
        Play.Do("wait 10");
        Assert.Equal("0/3", Play.Text("lbField"));
        Assert.False(Play.Get<Cs_TopSlot>("inven0").blRunning);
        Assert.Equal(1f, Play.Get<UISprite>("inven0").alpha);
        Assert.Equal("120", Play.Text("lbGold"));
        Assert.Null(GameObject.Find("go_inven0"));
    }

    [Fact]
    public void FullFieldReturnsTheTop()
    {
        Play.Start(Play.Slots(1, 2).With(("fd", 1)));
        // An fd of 1 lets only the first top onto the field, so the second goes back to its slot.
        Play.Do("drag inven0 Field", "drag inven1 Field");
        Assert.Equal("1/1", Play.Text("lbField"));
        Assert.False(Play.Get<Cs_TopSlot>("inven1").blRunning);
        Assert.True(Shown(1));
    }

    [Fact]
    public void MergingOntoATopOnTheFieldBringsItDown()
    {
        Play.Start(Play.Slots(1, 1));
        // Merging onto the spinning top takes it off the field and removes go_inven1.
        Play.Do("drag inven1 Field", "drag inven0 inven1");
        Assert.Equal("0/3", Play.Text("lbField"));
        Assert.Equal("top_2", Play.Slot(1));
        Assert.Null(GameObject.Find("go_inven1"));
    }

    [Fact]
    public void GiftArrivesEvery45SecondsAndOpensOnATap()
    {
        // A gt of 3 makes the gift open into top_3, and tapping it counts ot and unlocks slot 1.
        Play.Start(("gt", 3));
        Play.Do("wait 45");
        Assert.Equal("top_-1", Play.Slot(1));
        Assert.Equal(1, PlayerPrefs.GetInt("inven1lock"));

        Play.Do("tap inven1");
        Assert.Equal("top_3", Play.Slot(1));
        Assert.Equal(1, PlayerPrefs.GetInt("ot"));
        Assert.Equal(0, PlayerPrefs.GetInt("inven1lock"));

        // With slots 0 to 4 full, no gift lands.
        Play.Start(Play.Slots(1, 2, 3, 4, 5));
        Play.Do("wait 45");
        Assert.Equal(new[] { "top_1", "top_2", "top_3", "top_4", "top_5" }, new[] { Play.Slot(0), Play.Slot(1), Play.Slot(2), Play.Slot(3), Play.Slot(4) });
    }

    [Fact]
    public void GoldenTopPaysWhenTappedAndLeavesOtherwise()
    {
        Play.Start(("lv", 2));
        Play.Do("wait 90.2");
        Assert.NotNull(GameObject.Find("Golden(Clone)"));
        Play.Do("tap Golden(Clone)");
        Assert.Null(GameObject.Find("Golden(Clone)"));
        Assert.Equal("196", Play.Text("lbGold"));
        Assert.Equal(1, PlayerPrefs.GetInt("gdt"));
        Play.Do("tap Btn_Achievement");
        Assert.Equal("1 / 10", Play.Text("lbAchiv4"));

        Play.Start();
        // Left untapped, the golden top is still there at 119.2 seconds and gone by 120.3.
        Play.Do("wait 90.2", "wait 29");
        Assert.NotNull(GameObject.Find("Golden(Clone)"));
        Play.Do("wait 1.1");
        Assert.Null(GameObject.Find("Golden(Clone)"));
    }
}
