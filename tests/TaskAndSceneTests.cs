/*
 * Covers tasks and the tutorial, language, the room, badges and achievements, services and the
 * rotating plate. Tutorial cases build saves from Tuto, whose keys mark steps 0 to 3 done, then
 * read the task view's texts. Part finds a named object even when it is inactive. Heard steps
 * frames and gathers the names of playing clips. Several tests change static state on
 * SocialControl or Application.systemLanguage and clear or restore it themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TaskAndSceneTests
{
    static readonly string[] Tuto = { "TASK_TUTO0=1", "TASK_TUTO1=1", "TASK_TUTO2=1", "TASK_TUTO3=1" };

    static T Part<T>(string name) where T : Component
    {
        // First throws InvalidOperationException when no object has that name.
        // FindObjectsOfTypeAll also returns inactive objects, so hidden views can be read.
        return Resources.FindObjectsOfTypeAll<GameObject>().First(g => g.name == name).GetComponent<T>();
    }

    // Runs the game and names the clips heard from these sources.
    static string Heard(float seconds, params AudioSource[] sources)
    {
        // A sorted set lists each clip once, in name order, so the joined text is stable.
        var heard = new SortedSet<string>();
        // The loop is bounded by game time, so the number of frames depends on Time's step.
        for (float end = Time.time + seconds; Time.time < end;)
        {
            Host.Frame();
            heard.UnionWith(sources.Where(s => s.isPlaying).Select(s => s.clip.name));
        }
        return string.Join(",", heard);
    }

    // Job 11
    [Fact]
    public void TutorialStepsRunInOrderThenARandomTaskAppears()
    {
        // Enough money for every tutorial step.
        string save = Play.Saved("KEY_0=1000000");
        Play.Start(save);
        Play.Do("TapView OnClicked_TapButton 0");
        // Nine upgrades of lottery 0 and one of lottery 1 make the 10 upgrades that step 100
        // counts.
        for (int i = 0; i < 9; i++) Play.Do("Lottery_0 OnClickedUpgrade");
        Play.BuyItem(1);
        Play.Do("TapView OnClicked_TapButton 0");
        Play.Do("Lottery_1 OnClickedUpgrade");
        Assert.Equal("10 / 10", Play.Text("HUD/TaskView/Count"));
        Play.Do("TaskView OnClicked_Reward");
        Assert.Equal("Finish a part-time job", Play.Text("HUD/TaskView/Task"));
        Play.Do("TapView OnClicked_TapButton 1");
        Play.Do("PartTime_0 OnClickedUpgrade");
        // Sixty-one seconds finish the part-time job.
        Host.Run(61);
        Play.Do("PartTime_0 OnClickedRewardButton");
        Play.Do("TaskView OnClicked_Reward");
        Assert.Equal("Hire a helper", Play.Text("HUD/TaskView/Task"));
        Play.Do("TapView OnClicked_TapButton 2");
        Play.Do("Helper_0 OnClicked_Upgrade");
        Play.Do("TaskView OnClicked_Reward");
        Assert.Equal("Buy an item", Play.Text("HUD/TaskView/Task"));
        Assert.Equal("1 / 1", Play.Text("HUD/TaskView/Count"));
        Play.Do("TaskView OnClicked_Reward");
        // Four step rewards of 5 gems each give 20.
        Assert.Equal("20", Play.Text("HUD/Gem"));
        // The next task comes 30 to 60 seconds (the machine's) after the reward.
        Assert.Equal("Buy an item", Play.Text("HUD/TaskView/Task"));
        // Backdates TASK_DATE by 61 seconds, past the 60-second upper end, and saves it; the
        // restart then shows a new random task.
        PlayerPrefs.SetString("TASK_DATE", DateTime.Now.AddSeconds(-61).ToString());
        PlayerPrefs.Save();
        Play.Start(save);
        Assert.Matches(@"^(Scratch \d+ tickets|Earn .+ coins|Meet the lucky cat 1 times|Finish \d+ part-time jobs)$", Play.Text("HUD/TaskView/Task"));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(0, "Upgrade the lottery 10 times", "4 / 10", false, false)]
    [InlineData(1, "Finish a part-time job", "0 / 1", false, false)]
    [InlineData(2, "Hire a helper", "1 / 1", true, false)]
    [InlineData(3, "Buy an item", "1 / 1", false, true)]
    public void TutorialGoesOnAtTheFirstUnfinishedStep(int done, string task, string count, bool helper, bool item)
    {
        // Step 100's saved count is kept only while that step is shown.
        Play.Start(Play.Saved(Tuto.Take(done).Concat(new[] { "TASK_INDEX=100", "TASK_VALUE=4", "KEY_30=" + (helper ? 1 : 0), "KEY_21=" + (item ? 1 : 0) }).ToArray()));
        // Only step 0 keeps the saved 4. The helper and item keys fill the counts of the later
        // steps.
        Assert.Equal(task, Play.Text("HUD/TaskView/Task"));
        Assert.Equal(count, Play.Text("HUD/TaskView/Count"));
        // Each tutorial step pays 5.
        Assert.Equal("5", Play.Text("HUD/TaskView/Reward"));
    }

    [Theory]
    [InlineData(12, "Scratch 200 tickets")]
    [InlineData(18, "Scratch 350 tickets")]
    public void NewScratchTaskTierIsCappedAt3UpToSpoon2(int lastItem, string task)
    {
        TaskControl tasks = Play.Start(Play.Saved(Play.Owned(1, lastItem).Concat(Tuto).ToArray()))._TaskControl;
        // One task kind, all weight on the last slot of _Arr_ChanceSet_7 and TASK_INDEX -1 make
        // Init draw a new task. The expected texts show it comes out a scratch task.
        tasks._Int_MaxTaskNum = 1;
        tasks._Arr_ChanceSet_7 = new[] { 0, 0, 0, 0, 0, 0, 1000 };
        PlayerPrefs.SetInt("TASK_INDEX", -1);
        UnityEngine.Random.InitState(1);
        tasks.Init();
        // Items owned through 12 give 200 tickets, and through 18 give 350.
        Assert.Equal(task, Play.Text("HUD/TaskView/Task"));
    }

    [Theory]
    [InlineData(0, 2, "Scratch 150 tickets", 150, 0, 9, true)]
    [InlineData(1, 1, "Earn {0} coins", 0, 100, 6, true)]
    [InlineData(2, 0, "Meet the lucky cat 1 times", 1, 0, 0, false)]
    [InlineData(3, 3, "Finish 8 part-time jobs", 8, 0, 12, true)]
    [InlineData(200, 1, "Hire 2 helpers", 2, 0, 10, true)]
    public void TaskGoalAndRewardFollowTheTier(int index, int tier, string task, double goal, double goalMps, double gems, bool isGem)
    {
        GameManager gm = Play.Start(Play.Saved(Tuto.Concat(new[] { "TASK_INDEX=" + index, "TASK_NUM=" + tier }).ToArray()));
        double mps = gm.GetTotalMPS();
        // The goal is goal plus goalMps times the total money per second; for example, the earn
        // task at 5 per second expects 500.
        string goalText = Util.GetMoenyString(goal + goalMps * mps);
        Assert.Equal(string.Format(task, goalText), Play.Text("HUD/TaskView/Task"));
        Assert.Equal("0 / " + goalText, Play.Text("HUD/TaskView/Count"));
        // Gem rewards show the listed gems, and coin rewards are 50 seconds of income with a coin
        // icon.
        Assert.Equal(Util.GetMoenyString(isGem ? gems : mps * 50), Play.Text("HUD/TaskView/Reward"));
        Assert.Equal(isGem ? "UI/Gem" : "UI/Coin", gm._TaskControl._TaskView._Image_RewardIcon.sprite.name);
    }

    [Theory]
    [InlineData(200, 6, "64", "30", 0)]
    [InlineData(2, 0, "1", "0", 50)]
    public void CollectingPaysGemsCappedAt30OrCoins(int index, int tier, string count, string gems, double mpsCoins)
    {
        GameManager gm = Play.Start(Play.Saved(Tuto.Concat(new[] { "TASK_INDEX=" + index, "TASK_NUM=" + tier, "TASK_VALUE=" + count }).ToArray()));
        // Computed before the reward is taken: MPS times 50 for the coin task, 0 for the gem one.
        double coins = gm.GetTotalMPS() * mpsCoins;
        Play.Do("TaskView OnClicked_Reward");
        // Tier 6 at count 64 pays gems capped at 30.
        Assert.Equal(gems, Play.Text("HUD/Gem"));
        Assert.Equal(Util.GetMoenyString(coins), Play.Text("HUD/Money"));
    }

    [Fact]
    public void TappingTheCatCountsTheLuckyCatTaskThatPaysOnce()
    {
        string save = Play.Saved(Tuto.Concat(new[] { "TASK_INDEX=2", "TASK_NUM=1" }).ToArray());
        Play.Start(save);
        Assert.Equal("Meet the lucky cat 2 times", Play.Text("HUD/TaskView/Task"));
        // Starting a cat event counts a meeting, whichever event it is.
        Play.Do("LuckyCat InitLuckyCatEvent 1");
        Assert.Equal("1 / 2", Play.Text("HUD/TaskView/Count"));
        Play.Do("LuckyCat OnClicked_NoButton");
        Play.Do("LuckyCat InitLuckyCatEvent 0");
        Assert.Equal("2 / 2", Play.Text("HUD/TaskView/Count"));
        // Once complete, the reward can be tapped.
        Assert.DoesNotContain("not tappable", Play.Do("TaskView OnClicked_Reward"));
        // In the wait for the next task the claimed one neither counts nor pays, after a restart too.
        for (int run = 0; run < 2; run++)
        {
            Play.Do("LuckyCat InitLuckyCatEvent 1");
            Play.Do("LuckyCat OnClicked_NoButton");
            Play.Do("LuckyCat InitLuckyCatEvent 0");
            Assert.Contains("not tappable", Play.Do("TaskView OnClicked_Reward"));
            // A restart from the save between the runs checks the same thing after a load.
            Play.Start(save);
        }
    }

    [Theory]
    [InlineData(0, null)]
    [InlineData(120, "new")]
    public void AfterTheTutorialANewTaskWaitsForItsTime(int secondsAgo, string shown)
    {
        // The tutorial's last reward taken, the game closed during the wait.
        Play.Start(Play.Saved(Tuto.Concat(new[] { "TASK_INDEX=103", "TASK_DATE=" + DateTime.Now.AddSeconds(-secondsAgo) }).ToArray()));
        // After five seconds, a TASK_DATE of now shows no task. A date 120 seconds ago shows a new
        // task rather than the old "Buy an item".
        Host.Run(5);
        string task = Play.Text("HUD/TaskView/Task");
        // Null when no task text is shown; otherwise "old" or "new".
        Assert.Equal(shown, task == null ? null : task.StartsWith("Buy an item") ? "old" : "new");
    }

    // Job 18
    [Theory]
    [InlineData(SystemLanguage.Korean, "복권 10번 업그레이드하기", "접이식 테이블 필요", "Font_KR", "BackGround/Scene0_0_KR")]
    [InlineData(SystemLanguage.English, "Upgrade the lottery 10 times", "Folding Table needed", "Font_EN", "BackGround/Scene0_0")]
    public void TextsAndBackgroundFollowTheSystemLanguage(SystemLanguage language, string task, string require, string font, string background)
    {
        SystemLanguage before = Application.systemLanguage;
        // The language is set for this run and restored in finally, so other tests see the
        // original.
        Application.systemLanguage = language;
        try
        {
            GameManager gm = Play.Start();
            Play.Do("TapView OnClicked_TapButton 3");
            Assert.Equal(task, Play.Text("HUD/TaskView/Task"));
            Assert.Equal(require, Play.Text("TapView/Tab_3/Item_2/Requirement"));
            Assert.Equal(font, gm._TaskControl._TaskView._Text_Task.font.name);
            Assert.Equal(background, gm._BackGround._SpriteRenderer.sprite.name);
        }
        finally
        {
            Application.systemLanguage = before;
        }
    }

    // Job 19
    [Fact]
    public void RoomShowsCommentsNewsGirlsMoneyPerSecondAndStatus()
    {
        GameManager gm = Play.Start(Play.Saved(Play.Owned(1, 12).ToArray()));
        // Items through 12 give Luk 3, Int 2, Will 2, Mood 40 and Pop 1000.
        Assert.Equal("3 2 2 40 1000", string.Join(" ", new[] { "Luk", "Int", "Will", "Mood", "Pop" }.Select(s => Play.Text("HUD/StatusView/" + s))));
        Assert.Equal("Record jackpot won across town!", Play.Text("HUD/FlowTextView/News_0"));
        Girl girl = gm._Arr_Girl[0];
        float x = girl.transform.position.x;
        // Eight taps pay one ticket. The meter then shows a tenth of the money per second.
        for (int i = 0; i < 8; i++) Play.Do("GameManager OnClickedScratchButton");
        Assert.Equal(Util.GetMoenyString(gm.GetMoney() / 10) + "/s", Play.Text("HUD/MPSMeter/MPS"));
        // 8.5 seconds later the player has one of the listed comments, the news has moved to its
        // second item, and the girl has walked.
        Host.Run(8.5f);
        var comments = new[] { "P_0", "P_1", "P_2", "P_3", "P_4", "2_0", "2_1" }.Select(k => gm._LanguageControl.getCurrentLanguageText("COMMENT_" + k));
        Assert.Contains(Play.Text("HUD/Comment_Player/CommentBubble/Comment"), comments);
        Assert.Equal("Lucky cats seen near the lottery kiosk", Play.Text("HUD/FlowTextView/News_1"));
        Assert.NotEqual(x, girl.transform.position.x);
        // Only one girl at 1000 Pop.
        Assert.False(gm._Arr_Girl[1].gameObject.activeSelf);
        // Two more seconds without taps bring the meter back to 0/s.
        Host.Run(2);
        Assert.Equal("0/s", Play.Text("HUD/MPSMeter/MPS"));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(6.5f, -1, false)]
    [InlineData(-6.5f, 1, true)]
    public void GirlsTurnAtTheirBounds(float start, int way, bool flipX)
    {
        Girl girl = Play.Start(Play.Saved(Play.Owned(1, 12).ToArray()))._Arr_Girl[0];
        girl.Init();
        // Placed at x = ±6.5 after Init. Half a second later she has moved back toward the middle,
        // and flipX shows which way she faces.
        girl.transform.position = new Vector3(start, -3, 0);
        Host.Run(0.5f);
        Assert.Equal(way, Math.Sign(girl.transform.position.x - start));
        Assert.Equal(flipX, girl._SpriteRenderer.flipX);
    }

    // Job 20
    [Fact]
    public void MoonBadgesAndAchievementsShowWhatIsDone()
    {
        GameManager gm = Play.Start(Play.Saved("KEY_246=1", "KEY_257=1", "KEY_21=1"));
        // Owning items 46 and 57 starts the game in scene 2.
        Assert.Equal(2, gm._Int_SceneNum);
        Play.Do("AchieveView SetActive 1");
        Assert.NotNull(Play.Text("PopUps/AchieveView/Achieve_1/Name"));
        Assert.Equal("Locked", Play.Text("PopUps/AchieveView/Achieve_2/Requirement"));
        // Achievement 1 has background 1, while the locked achievement 2 has background 2.
        Assert.Equal("UI/ItemBack_1 UI/ItemBack_2", Part<Cell_Achieve>("Achieve_1")._Image_BG.sprite.name + " " + Part<Cell_Achieve>("Achieve_2")._Image_BG.sprite.name);
        Play.Do("TapView OnClicked_TapButton 3");
        ItemSection moon = Part<ItemSection>("MoonSection");
        Assert.Equal("Moon/Lottery_0 Moon/Item_0 Moon/Friend_0", Badges(moon));
        // Maxing lottery 27, owning items 0 to 45 and maxing helpers 12 to 15 turns each badge to
        // its _1 sprite once the tab is reopened.
        PlayerPrefs.SetInt("KEY_127", gm._Arr_LotteryInfo[27]._Int_MAXLevel);
        for (int i = 0; i < 46; i++) PlayerPrefs.SetInt("KEY_2" + i, 1);
        for (int i = 12; i < 16; i++) PlayerPrefs.SetInt("KEY_3" + i, gm._Arr_FriendInfo[i]._Int_MaxLevel);
        Play.Do("TapView OnClicked_TapButton 3");
        Assert.Equal("Moon/Lottery_1 Moon/Item_1 Moon/Friend_1", Badges(moon));
        Assert.Empty(Host.Errors);
    }

    static string Badges(ItemSection m)
    {
        // The three moon badge sprite names, joined in lottery, item, helper order.
        return m._Image_LotteryMax.sprite.name + " " + m._Image_ItemMax.sprite.name + " " + m._Image_FriendMax.sprite.name;
    }

    // Job 21
    [Fact]
    public void ScoreCloudSaveAndBurstsReachTheServices()
    {
        // The leaderboard dictionary is static; it is cleared so only this run's score is read.
        SocialControl._Dic_Leaderboard.Clear();
        // 2e18 money puts the total above 1e18, and task step 100 at 10 is ready to pay.
        GameManager gm = Play.Start(Play.Saved("KEY_0=2000000000000000000", "KEY_GEM=10", "TASK_INDEX=100", "TASK_VALUE=10"));
        SoundControl sound = gm._SoundControl;
        Play.Do("TaskView OnClicked_Reward");
        Assert.Equal("GemAppear,GemGet", Heard(3, sound._Ads_Gem));
        Play.BuyItem(1, true);
        // The 5 reward gems plus 10 pay 5 for item 1, so the cloud save holds KEY_GEM=10.
        Assert.Contains("KEY_GEM=10", SocialControl._Str_CloudSave);
        for (int i = 0; i < 8; i++) Play.Do("GameManager OnClickedScratchButton");
        // The score is sent as money in units of 1e18.
        Assert.Equal(gm.GetMoney() / 1e18, SocialControl._Dic_Leaderboard["LEADERBOARD_ID_TOTAL"], 6);
        Assert.Equal("CoinAppear,CoinGet", Heard(3, sound._Ads_CoinAppear, sound._Ads_CoinGet));
        Play.Do("GameManager OnCLickedSettingButton");
        // Sound effects off and on while the coins arrive: the next burst is heard.
        for (int i = 0; i < 8; i++) Play.Do("GameManager OnClickedScratchButton");
        // Waits up to 300 frames for the coin-get sound to start before the effects are toggled
        // off and on.
        for (int i = 0; i < 300 && !sound._Ads_CoinGet.isPlaying; i++) Host.Frame();
        Play.Do("PopUpView OnClicked_SFX");
        Play.Do("PopUpView OnClicked_SFX");
        for (int i = 0; i < 8; i++) Play.Do("GameManager OnClickedScratchButton");
        Assert.Equal("CoinGet", Heard(3, sound._Ads_CoinGet));
        // Reset, confirmed with yes, clears the cloud save.
        Play.Do("PopUpView OnClicked_Reset");
        Play.Do("NoticeYorN OnClicked_BtnYES");
        Assert.Null(SocialControl._Str_CloudSave);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LeaderboardTakesEveryFiftiethGainAbove1e18()
    {
        SocialControl._Dic_Leaderboard.Clear();
        GameManager gm = Play.Start(Play.Saved());
        // At low money no score is sent.
        gm.AddMoney(1);
        Assert.Empty(SocialControl._Dic_Leaderboard);
        PlayerPrefs.SetString("KEY_0", "2e18");
        // Load picks up 2e18 from KEY_0.
        gm._MoneyControl.Load();
        // Forty-nine gains send nothing; the fiftieth sends 2, in units of 1e18.
        for (int i = 0; i < 49; i++) gm.AddMoney(1);
        Assert.Empty(SocialControl._Dic_Leaderboard);
        gm.AddMoney(1);
        Assert.Equal(2, SocialControl._Dic_Leaderboard["LEADERBOARD_ID_TOTAL"], 6);
    }

    // Job 22
    [Fact]
    public void RotatingPlateStopperReadsItsSlotAndCreditViewCloses()
    {
        GameManager gm = Play.Start();
        Play.Do("GameManager OnClickedRotatingPlateButton");
        Stopper stopper = Part<Stopper>("Stopper");
        Assert.True(gm._RotatingPlateView.activeSelf);
        // The stopper starts at slot 0.
        Assert.Equal(0, stopper.indexStopper);
        // Moving it onto the object named "3" and stepping one frame sets its index to 3.
        stopper.transform.position = Part<Transform>("3").position;
        Host.Frame();
        Assert.Equal(3, stopper.indexStopper);
        // Moved off the slots, isStay turns false after a frame.
        stopper.transform.position = Vector3.zero;
        Host.Frame();
        Assert.False(stopper.isStay);
        Play.Do("GameManager OnCLickedSettingButton");
        Play.Do("CreditView SetActive 1");
        Assert.True(Part<CreditViewControl>("CreditView").gameObject.activeSelf);
        // The close action hides the credit view.
        Play.Do("CreditView ButtonAction_CloseView");
        Assert.False(Part<CreditViewControl>("CreditView").gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }
}
