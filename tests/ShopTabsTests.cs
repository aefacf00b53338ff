/*
 * Plays the shop tabs through the built scene. Each test starts a game from a crafted save, opens
 * a tab with a TapView command and presses a cell's button. It then reads HUD and cell texts,
 * PlayerPrefs keys and scene objects. StartWith builds every save here, so the tests rest on its
 * key layout. Cell and Alert read from whatever game Play.Game() returns at the time of the call.
 * Host.Run advances time for timers, reveals and popups that finish by themselves.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The five shop tabs (jobs 6 to 10) and the rules they rest on, played through the built scene.
/// </summary>
public class ShopTabsTests
{
    /// <summary>
    /// Starts from a save with this money, items 0..items owned, the lotteries below maxed at
    /// their max level and the given keys ("KEY_30=25").
    /// </summary>
    static GameManager StartWith(double money, int items, int maxed, params string[] more)
    {
        // A first, throwaway start is used only to read each lottery's max level before the save
        // is built.
        LotteryInfo[] lotteries = Play.Start()._Arr_LotteryInfo;
        // Keys go in this order: the items from Play.Owned(1, items), KEY_1i set to lottery i's
        // max level for each i below maxed, the money as KEY_0, then the extra keys. The money is
        // written with the invariant culture, so a fraction never gets a locale comma.
        return Play.Start(Play.Saved(Play.Owned(1, items)
            .Concat(Enumerable.Range(0, maxed).Select(i => "KEY_1" + i + "=" + lotteries[i]._Int_MAXLevel))
            .Append("KEY_0=" + money.ToString(CultureInfo.InvariantCulture)).Concat(more).ToArray()));
    }

    static T Cell<T>(int tab, int i) where T : Cell
    {
        // The cast throws InvalidCastException if the cell at that index is another Cell type.
        return (T)Play.Game()._TapView._Arr_Tap[tab]._Arr_Cell[i];
    }

    static bool Alert(int tab)
    {
        // Reads the active state of the tab's alert object, not of the tab itself.
        return Play.Game()._TapView._Arr_Alert[tab].activeSelf;
    }

    [Fact]
    public void LotteriesTabUpgradesTheCurrentLottery()
    {
        // 1000 money, no items and no maxed lotteries.
        GameManager gm = StartWith(1000, 0, 0);
        Play.Do("TapView OnClicked_TapButton 0");
        Assert.True(Alert(0));
        // Cells of a tab that is not open give null text.
        Assert.Null(Play.Text("TapView/Tab_3/Item_1/Name"));
        Play.Do("Lottery_0 OnClickedUpgrade");

        Assert.Equal("Lv 2", Play.Text("TapView/Tab_0/Lottery_0/Level"));
        // The upgrade cost 600, which leaves 400.
        Assert.Equal("400", Play.Text("HUD/Money"));
        Assert.Equal("1st Prize - 570", Play.Text("TapView/Tab_0/Lottery_0/FirstPrize"));
        // The new level is saved to KEY_10 right away.
        Assert.Equal(2, PlayerPrefs.GetInt("KEY_10"));
        // The ticket on screen now pays by the new level.
        Assert.Equal(gm._Arr_LotteryInfo[0].GetFirstPrizeWithLevel(gm._Lottery.GetGrade(), 2), gm._Lottery.GetPrize());
        Play.Do("TapView OnClicked_Close");
        // Closing the view hides the cells, so their texts read null.
        Assert.Null(Play.Text("TapView/Tab_0/Lottery_0/Level"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HelpersTabHiresAHelperWhoPaysEachCycle()
    {
        // Seeded so the hire reveal comes out the same on every run.
        UnityEngine.Random.InitState(3);
        StartWith(1000, 0, 0);
        Play.Do("TapView OnClicked_TapButton 2");
        Assert.True(Alert(2));
        Play.Do("Helper_0 OnClicked_Upgrade");
        // At 0.8 seconds the reveal popup shows a Get text starting with "Class".
        Host.Run(0.8f);
        Assert.StartsWith("Class", Play.Text("PopUps/GetFriendView/Get"));
        // Two more seconds let the reveal close.
        Host.Run(2f);

        // The reveal closed through its animator events and the helper works in the room.
        Assert.Null(Play.Text("PopUps/GetFriendView/Get"));
        Assert.True(GameObject.Find("Friend_0").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("Lv 1/25", Play.Text("TapView/Tab_2/Helper_0/Level"));
        // Hiring cost 100.
        Assert.Equal("900", Play.Text("HUD/Money"));
        // Four seconds later the helper has paid 5 once.
        Host.Run(4f);
        Assert.Equal("905", Play.Text("HUD/Money"));

        Play.Do("Helper_0 OnClicked_Upgrade");
        Assert.Equal("Lv 2/25", Play.Text("TapView/Tab_2/Helper_0/Level"));
        // The second upgrade is saved as level 2 under KEY_30.
        Assert.Equal(2, PlayerPrefs.GetInt("KEY_30"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ItemsTabBuysAnItemIntoTheRoom()
    {
        StartWith(100, 0, 0);
        Play.Do("TapView OnClicked_TapButton 3");
        // Item 2 shows a missing requirement where a cost would be.
        Assert.Equal("Folding Table needed", Play.Text("TapView/Tab_3/Item_2/Requirement"));
        Play.Do("Item_1 OnClicked_BuyButton");
        Assert.Equal("50", Play.Text("PopUps/BuyItemPopUp/CostMoney"));
        Play.Do("BuyItemPopUp OnClicked_BuyWithMoney");
        // Five seconds let the get-item view play and close; the null GetItem text below checks
        // that it closed.
        Host.Run(5);

        Assert.Equal("Owned", Play.Text("TapView/Tab_3/Item_1/Cost"));
        Assert.Equal("50", Play.Text("HUD/Money"));
        // Item 1 brings 100 Pop and 1 Will.
        Assert.Equal("100", Play.Text("HUD/StatusView/Pop"));
        Assert.Equal("1", Play.Text("HUD/StatusView/Will"));
        Assert.NotNull(GameObject.Find("Object_1"));
        Assert.Null(Play.Text("PopUps/GetItemView/GetItem"));
        // With item 1 owned, item 2's requirement is met and its cost of 4.40K shows.
        Assert.Equal("4.40K", Play.Text("TapView/Tab_3/Item_2/Cost"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PartTimeTabBuysAJobAndCollectsItsReward()
    {
        StartWith(1000, 0, 0);
        Play.Do("TapView OnClicked_TapButton 1");
        Play.Do("PartTime_0 OnClickedUpgrade");
        Assert.Equal("Lv 1", Play.Text("TapView/Tab_1/PartTime_0/Level"));
        // The job cost 200.
        Assert.Equal("800", Play.Text("HUD/Money"));
        Assert.False(Alert(1));
        // After 61 seconds the job is complete and the part-time tab alert turns on.
        Host.Run(61);

        Assert.Equal("Complete", Play.Text("TapView/Tab_1/PartTime_0/RemainTime"));
        Assert.True(Alert(1));
        Play.Do("PartTime_0 OnClickedRewardButton");
        // Collecting adds 1200, taking 800 to 2.00K, and the next run starts at once with 59
        // seconds shown as left.
        Assert.Equal("2.00K", Play.Text("HUD/Money"));
        Assert.Equal("00 H 00 M 59 S ", Play.Text("TapView/Tab_1/PartTime_0/RemainTime"));
        Assert.False(Alert(1));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AreasTabMovesToAnOwnedArea()
    {
        // Owning item 46 starts the game in area 1; area 3 opens with item 65, area 2 with item 57.
        Assert.Equal(1, StartWith(0, 0, 0, "KEY_246=1", "KEY_265=1")._Int_SceneNum);
        Host.Run(1);
        Play.Do("TapView OnClicked_TapButton 4");
        // Area 2 is locked because item 57 is not owned; Play.Do answers a tap on its move button
        // with text starting "not tappable".
        Assert.True(Cell<Cell_Space>(4, 2)._Gobj_Lock.activeSelf);
        Assert.StartsWith("not tappable", Play.Do("Area_2 OnClicked_BtnMove"));
        // Area 3 has its item but answers with a Not Open Yet notice.
        Play.Do("Area_3 OnClicked_BtnMove");
        Assert.Equal("Not Open Yet", Play.Text("PopUps/Notice/Title"));

        Play.Do("Area_0 OnClicked_BtnMove");
        Host.Run(0.5f);
        // The cover fades in before the scene changes.
        Assert.Equal(1, Play.Game()._Int_SceneNum);
        // Half a second in, the cover is partly opaque and the scene number is still 1.
        Assert.InRange(Play.Game()._Image_Cover.color.a, 0.3f, 0.9f);
        // By two seconds after the click the scene is 0 and the cover has faded out again.
        Host.Run(1.5f);
        Assert.Equal(0, Play.Game()._Int_SceneNum);
        Assert.True(Play.Game()._Image_Cover.color.a <= 0);     // and fades the next scene in
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(0, 0, "Item_2", "Folding Table needed")]
    [InlineData(4, 0, "Item_5", "Horseshoe / MAX Lv")]
    [InlineData(4, 4, "Item_6", "Wooden Spoon needed")]
    [InlineData(36, 0, "Item_46", "Lottery MAX")]
    [InlineData(45, 28, "Item_46", "Helpers MAX")]
    [InlineData(0, 0, "Item_54", "POP 4500", "KEY_246=1", "KEY_253=1")]
    public void ItemsShowTheirFirstUnmetRequirement(int items, int maxed, string cell, string text, params string[] ints)
    {
        // No money; the counts of owned items and maxed lotteries decide which requirement is the
        // first one unmet. It runs from "Folding Table needed" with nothing owned to "Helpers MAX"
        // with 45 items and 28 maxed lotteries.
        StartWith(0, items, maxed, ints);
        Play.Do("TapView OnClicked_TapButton 3");
        Assert.Equal(text, Play.Text("TapView/Tab_3/" + cell + "/Requirement"));
        // A cell that shows a requirement has no cost text.
        Assert.Null(Play.Text("TapView/Tab_3/" + cell + "/Cost"));
    }

    [Theory]
    [InlineData(5, "Owned", "0")]
    [InlineData(4, "50", "4")]
    public void ItemsBoughtWithGemsNeedEnoughGems(int gems, string cost, string gemsAfter)
    {
        // Item 1 takes 5 gems here: 5 gems buy it down to 0, while 4 leave it unbought and showing
        // its money cost of 50.
        StartWith(0, 0, 0, "KEY_GEM=" + gems);
        Play.BuyItem(1, true);
        Host.Run(5);
        Assert.Equal(cost, Play.Text("TapView/Tab_3/Item_1/Cost"));
        Assert.Equal(gemsAfter, Play.Text("HUD/Gem"));
    }

    [Theory]
    [InlineData(5, 4, 1, "Hire 1 helpers")]
    [InlineData(11, 8, 2, "Hire 2 helpers")]
    public void SpoonsChangeThePlayerAndStartTheSpecialTask(int spoon, int maxed, int index, string task)
    {
        // Owns every item before the spoon and enough maxed lotteries for it: 4 for spoon 5, 8 for
        // spoon 11.
        GameManager gm = StartWith(1e8, spoon - 1, maxed);
        Play.BuyItem(spoon);
        // After six seconds the player, background and scratch sprites all use the new spoon
        // index, and the task becomes the hire-helpers task.
        Host.Run(6);

        Assert.Equal(index, gm.GetSpoonIndex());
        Assert.Equal("Player/Player_" + index, gm._Player._SpriteRenderer.sprite.name);
        Assert.Equal("BackGround/Scene0_" + index, gm._BackGround._SpriteRenderer.sprite.name);
        Assert.Equal("Spoon/Scratch_" + index, gm._ScratchMotion._SpriteRenderer.sprite.name);
        Assert.Equal(task, Play.Text("HUD/TaskView/Task"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EachThousandPopBringsAGirlAndANotice()
    {
        // Items through 11 are owned, and buying item 12 brings Pop to exactly 1000.
        StartWith(1e8, 11, 0);
        Assert.Null(GameObject.Find("Girl_0"));
        Play.BuyItem(12);
        Host.Run(6);

        Assert.Equal("1000", Play.Text("HUD/StatusView/Pop"));
        Assert.Equal("Popularity Up!", Play.Text("PopUps/Notice/Title"));
        Assert.NotNull(GameObject.Find("Girl_0"));
        // At 1000 Pop only the first girl exists.
        Assert.Null(GameObject.Find("Girl_1"));
    }

    [Fact]
    public void HelpersClassUpAtMaxLevelAndLinesOpenBySpoon()
    {
        // KEY_30=25 puts helper 0 at its top level of 25.
        StartWith(1e6, 5, 0, "KEY_30=25");
        Play.Do("TapView OnClicked_TapButton 2");
        Assert.Equal("Lv 0/25", Play.Text("TapView/Tab_2/Helper_1/Level"));
        // Helper 1 caps at 25 and helper 2 at 50. Helper 2 shows no cost with these items.
        Assert.Equal("Lv 0/50", Play.Text("TapView/Tab_2/Helper_2/Level"));
        Assert.Null(Play.Text("TapView/Tab_2/Helper_2/Cost"));
        // At max level the class-up button is enabled.
        Assert.True(Cell<Cell_Friend>(2, 0)._Btn_ClassUp.interactable);
        Play.Do("Helper_0 OnClicked_ClassUp");
        // After class up the helper has a new name and is back at level 1 of 25. It pays 720 per 3
        // seconds, and the money drops from 1M to 986K. One star is lit and KEY_34 holds 1.
        Host.Run(3);

        Assert.Equal("Courier", Play.Text("TapView/Tab_2/Helper_0/Name"));
        Assert.Equal("Lv 1/25", Play.Text("TapView/Tab_2/Helper_0/Level"));
        Assert.Equal("720/3s", Play.Text("TapView/Tab_2/Helper_0/Income"));
        Assert.Equal("986K", Play.Text("HUD/Money"));
        Assert.Equal("UI/StarOn", Cell<Cell_Friend>(2, 0)._Arr_StarImage[0].sprite.name);
        Assert.Equal("UI/StarOff", Cell<Cell_Friend>(2, 0)._Arr_StarImage[1].sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("KEY_34"));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(20, 30, "3", "00 H 00 M 29 S ", "Complete", "17")]
    // The button asks for the cost by the time left: 2 gems cannot pay 3.
    [InlineData(2, 30, "3", "00 H 00 M 29 S ", "00 H 00 M 29 S ", "2")]
    public void PartTimeJobsFinishNowForGemsByTimeLeft(int gems, float wait, string cost, string left, string after, string gemsAfter)
    {
        StartWith(1000, 0, 0, "KEY_GEM=" + gems);
        Play.Do("TapView OnClicked_TapButton 1");
        Play.Do("PartTime_0 OnClickedUpgrade");
        // After 30 seconds, 29 are left, and the button prices that at 3 gems.
        Host.Run(wait);
        Assert.Equal(left, Play.Text("TapView/Tab_1/PartTime_0/RemainTime"));
        Assert.Equal(cost, Play.Text("TapView/Tab_1/PartTime_0/FinishNow/GemCost"));

        Play.Do("PartTime_0 OnClickedImdCompButton");
        // With 20 gems, confirming finishes the job and leaves 17; with 2 gems the time and gems
        // stay as they were.
        Play.Do("NoticeYorN OnClicked_BtnYES");
        Assert.Equal(after, Play.Text("TapView/Tab_1/PartTime_0/RemainTime"));
        Assert.Equal(gemsAfter, Play.Text("HUD/Gem"));
        // The tab alert is on only if the job completed.
        Assert.Equal(after == "Complete", Alert(1));
    }

    [Theory]
    [InlineData(1, 1, true)]
    [InlineData(0, 1, false)]
    [InlineData(1, 0, false)]
    public void NextLotteryOpensWithItsItemAfterTheOneBeforeIsMaxed(int items, int maxed, bool open)
    {
        // Lottery 1 opens only with both item 1 owned and lottery 0 maxed; lacking either one
        // keeps it covered with its upgrade disabled.
        GameManager gm = StartWith(10000, items, maxed);
        Play.Do("TapView OnClicked_TapButton 0");
        Assert.Equal(!open, Cell<Cell_Lottery>(0, 1)._Gmobj_Cover.activeSelf);
        Assert.Equal(open, Cell<Cell_Lottery>(0, 1)._Btn_Upgrade.interactable);
        if (open)
        {
            Play.Do("Lottery_1 OnClickedUpgrade");
            Assert.Equal("Lv 1", Play.Text("TapView/Tab_0/Lottery_1/Level"));
            // Upgrading lottery 1 makes it the current lottery.
            Assert.Equal(1, gm.GetCurrentLotteryIndex());
        }
    }
}
