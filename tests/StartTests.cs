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
        Assert.False(Play.Start(save)._TutorialView.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(new[] { 46 }, 1, 28)]
    [InlineData(new[] { 46, 57 }, 2, 0)]
    public void ColdStartGoesToTheAreaOfTheOwnedItems(int[] items, int scene, int lottery)
    {
        string save = Play.NewSave();
        PlayerPrefs.FilePath = save;
        PlayerPrefs.SetInt("KEY_10", 1);
        PlayerPrefs.SetString("KEY_0", "500");
        foreach (int item in items)
        {
            PlayerPrefs.SetInt("KEY_2" + item, 1);
        }
        PlayerPrefs.Save();

        Play.Start(save);
        Play.Do("GameManager OnClickedScratchButton");
        GameManager gm = Play.Game();

        Assert.Equal(scene, gm._Int_SceneNum);
        Assert.Equal(lottery, gm.GetCurrentLotteryIndex());
        Assert.Equal(500, gm.GetMoney());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MovingToAnotherAreaFadesTheNextSceneIn()
    {
        GameManager gm = Play.Start();
        gm.SaveItem(46, true);
        gm.ChangeScene(1);
        Host.Run(2);

        GameManager next = Play.Game();
        Assert.Equal(1, next._Int_SceneNum);
        Assert.True(next._Image_Cover.color.a <= 0);
        Assert.Empty(Host.Errors);
    }
}
