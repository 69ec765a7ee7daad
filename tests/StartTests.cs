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
        Assert.DoesNotContain("inven5", shown);
        Assert.True(UnityEngine.Social.localUser.authenticated);
    }
}
