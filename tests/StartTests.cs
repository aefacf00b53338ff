/*
 * Checks how a game starts. A new save begins at lottery 0 level 1 with zero money, the tutorial
 * and the first task, and it stores those keys so a second start skips the tutorial. Saves that
 * own area items start in that area's scene with its lottery.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameSetsLotteryZeroShowsTutorialAndFirstTask()
    {
        string save = Play.NewSave();
        GameManager gm = Play.Start(save);

        Assert.Equal(1, gm.LoadLotteryLevel(0));
        Assert.Equal(0, gm.GetCurrentLotteryIndex());
        Assert.Equal("0", Play.Text("HUD/Money"));
        Assert.True(gm._TutorialView.gameObject.activeSelf);
        Assert.Equal(string.Format(gm._LanguageControl.getCurrentLanguageText("TASK_100"), 10), Play.Text("HUD/TaskView/Task"));

        // What was set on the first launch is in the file, so a second run starts no new game.
        PlayerPrefs.FilePath = save;
        Assert.Equal("0", PlayerPrefs.GetString("KEY_0"));
        Assert.Equal(1, PlayerPrefs.GetInt("KEY_10"));
        Assert.Equal(100, PlayerPrefs.GetInt("TASK_INDEX"));
        // A second start from the same file does not show the tutorial.
        Assert.False(Play.Start(save)._TutorialView.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(new[] { 46 }, 1, 28)]
    [InlineData(new[] { 46, 57 }, 2, 0)]
    public void ColdStartGoesToTheAreaOfTheOwnedItems(int[] items, int scene, int lottery)
    {
        Play.Start(Play.Saved(items.Select(item => "KEY_2" + item + "=1").Append("KEY_0=500").ToArray()));
        // One tap before reading Play.Game(); the money staying 500 shows the tap paid nothing.
        Play.Do("GameManager OnClickedScratchButton");
        GameManager gm = Play.Game();

        // Item 46 alone gives scene 1 and lottery 28; adding item 57 gives scene 2 and lottery 0.
        Assert.Equal(scene, gm._Int_SceneNum);
        Assert.Equal(lottery, gm.GetCurrentLotteryIndex());
        Assert.Equal(500, gm.GetMoney());
        Assert.Empty(Host.Errors);
    }
}
