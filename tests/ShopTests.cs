/*
 * Checks buying tops, the gold and slot limits that block a buy, and selling a top.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void FirstTopIsFreeThenThePriceFollows()
    {
        // From a fresh 100 gold the first buy costs nothing, and the second costs the shown 51,
        // leaving 49, after which the price moves to 208.
        Play.Start();
        Play.Do("tap Btn_BuyTop");
        Assert.Equal("top_1", Play.Slot(1));
        Assert.Equal("100", Play.Text("lbGold"));
        Assert.Equal("51", Play.Text("lbPrice"));

        Play.Do("tap Btn_BuyTop");
        Assert.Equal("49", Play.Text("lbGold"));
        Assert.Equal("208", Play.Text("lbPrice"));
        Assert.Equal(2, PlayerPrefs.GetInt("by"));
    }

    [Fact]
    public void TooLittleGoldOrNoEmptySlotBuysNothing()
    {
        // With a by of 3 the buy fails on gold, and with slots 0 to 4 full it neither charges nor
        // counts.
        Play.Start(("by", 3));
        Play.Do("tap Btn_BuyTop");
        Assert.Equal("empty", Play.Slot(1));
        Assert.Equal("100", Play.Text("lbGold"));

        Play.Start(Play.Slots(1, 1, 1, 1, 1).With(("by", 1)));
        Play.Do("tap Btn_BuyTop");
        Assert.Equal("100", Play.Text("lbGold"));
        Assert.Equal(1, PlayerPrefs.GetInt("by"));
    }

    [Fact]
    public void SellingPaysOneSpinAndEmptiesTheSlot()
    {
        Play.Start(Play.Slots(1, 3));
        // Selling top_3 offers 80 gold, and confirming adds it to 100 and clears the slot, while
        // Btn_CloseSell keeps the top.
        Play.Do("drag inven1 Btn_Sell");
        Assert.Equal("80", Play.Text("lbSellGold"));
        Assert.Equal("top_3", Play.Slot(1));

        Play.Do("tap Btn_SellTop");
        Assert.False(Play.Open("goPnSell"));
        Assert.Equal("180", Play.Text("lbGold"));
        Assert.Equal("empty", Play.Slot(1));
        Assert.Equal(0, PlayerPrefs.GetInt("inven1"));

        Play.Do("drag inven0 Btn_Sell", "tap Btn_CloseSell");
        Assert.False(Play.Open("goPnSell"));
        Assert.Equal("top_1", Play.Slot(0));
        Assert.Equal("180", Play.Text("lbGold"));
    }
}
