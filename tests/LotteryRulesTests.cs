using Xunit;

public class LotteryRulesTests
{
    [Fact]
    public void LotteriesTabShowsPrizeAndCostByLevel()
    {
        GameManager gm = Play.Start();
        Play.Do("TapView OnClicked_TapButton 0");

        LotteryInfo info = gm._Arr_LotteryInfo[0];
        // Weights 2/8/30/60 of 100: the first prize is the basic prize times 100 / 2.
        Assert.Equal(info._Double_BasicPrize * 50, info.GetFirstPrizeWithLevel(0, 1));
        Assert.Equal("1st Prize - " + Util.GetMoenyString(info.GetFirstPrizeWithLevel(0, 1)), Play.Text("TapView/Tab_0/Lottery_0/FirstPrize"));
        Assert.Equal(Util.GetMoenyString(info.GetCostWithLevel(1)), Play.Text("TapView/Tab_0/Lottery_0/Cost"));
        Assert.Equal(0, info.GetCostWithLevel(info._Int_MAXLevel));
        Assert.Empty(UnityEngine.Host.Errors);
    }
}
