/*
 * Tests each popup by feeding the game the same "Object Method args" lines a player types, then
 * checks money, gems and on-screen texts. Each test starts a fresh game on its own save, often
 * built by Play.Saved from "key=value" lines. Host.Run advances time between steps. Play.Text
 * reads results, and they are compared with the language texts (L) and the game's own money format
 * (M). Ago backdates saved times so a test sets how long the player was away. Static state is
 * restored in finally blocks or cleared before use, because it outlives a game: network
 * reachability and the notification list.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 12-17 (lucky cat, offline income, free coins, settings, gem shop, notices), then the
/// clock's rules they rest on.
/// </summary>
public class PopUpTests
{
    /// <summary>
    /// Reads Play.Game() on each call, so the text comes from the game of the latest Start.
    /// </summary>
    static string L(string key) => Play.Game()._LanguageControl.getCurrentLanguageText(key);
    /// <summary>
    /// Uses the game's own formatter so that expected strings match the HUD's format, whatever that
    /// format is.
    /// </summary>
    static string M(double money) => Util.GetMoenyString(money);
    /// <summary>
    /// The tests read the free-coin button's animator flag as the sign that the free-coin ad can be
    /// watched.
    /// </summary>
    static bool AdReady() => UnityEngine.Object.FindObjectOfType<FreeCoinBtn>()._Animator.GetBool("isEnabledAds");

    // A saved time ("LAST_TIME", "_KEY_8") that many seconds ago, as a "key=value" line.
    static string Ago(string key, double seconds)
    {
        // The value is Unix seconds written as a string, as the save holds these times. A negative
        // count gives a future time: for example, -1000 gives now plus 1000.
        return key + "=" + (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - seconds).ToString(CultureInfo.InvariantCulture);
    }

    [Fact]
    public void LuckyCatNoPaysTheBaseAndTheAdPaysDouble()
    {
        GameManager gm = Play.Start();
        // The cat's base prize for event 0 is 300 times GetCurrentMPS. For example, 2 gives 600.
        double coins = gm._Lottery.GetCurrentMPS() * 300;
        Play.Do("LuckyCat InitLuckyCatEvent 0");
        Host.Run(2);
        Assert.Equal(L("CAT_T0"), Play.Text("PopUps/LuckyCat/Title"));
        // The description is the amount, the literal "Coin" and the language text, with no spaces
        // between them.
        Assert.Equal(M(coins) + "Coin" + L("CAT_D0"), Play.Text("PopUps/LuckyCat/Description"));
        Play.Do("LuckyCat OnClicked_NoButton");
        // No pays the base once, so money goes from 0 to coins.
        Assert.Equal(M(coins), Play.Text("HUD/Money"));
        Play.Do("LuckyCat InitLuckyCatEvent 0");
        Play.Do("LuckyCat OnClicked_YesButton");
        // Yes pays double the base on top of the earlier payment: coins + 2 × coins = 3 × coins.
        // For example, 600 + 1200 = 1800.
        Assert.Equal(M(coins * 3), Play.Text("HUD/Money"));
        // Play.Text gives null when show prints no line for the path, which is taken here as the
        // popup being closed.
        Assert.Null(Play.Text("PopUps/LuckyCat/Title"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OfflineIncomePaysTheHelpersForTheTimeAwayOnce()
    {
        // KEY_30=1 gives a helper; the test that sets KEY_30=0 gets no offline income. LAST_TIME
        // 1000 seconds back gives time away.
        string save = Play.Saved("KEY_30=1", Ago("LAST_TIME", 1000));
        GameManager gm = Play.Start(save);
        double mps = gm.GetTotalFriendsMPS();
        Assert.True(gm._Clock._Btn_OfflineIncome.activeSelf);
        Play.Do("Clock OnClicked_OfflineIncome");
        // The offer is the helpers' total income over the 1000 seconds away: mps × 1000.
        Assert.Equal(M(mps * 1000) + L("OFFLINE_D"), Play.Text("PopUps/OfflineIncome/Description"));
        Play.Do("OfflineIncome OnClicked_YesButton");
        // Yes pays double, mps × 2000. The range allows two more seconds of time away, paid
        // double, for the clock running during the test.
        Assert.InRange(gm.GetMoney(), mps * 2000, mps * 2004);
        // A restart on the same save offers nothing again, so the claim is not paid twice.
        Assert.False(Play.Start(save)._Clock._Btn_OfflineIncome.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FreeCoinAdPaysAHundredTimesMPSAndTheWaitStartsAgain()
    {
        GameManager gm = Play.Start();
        Assert.True(AdReady());
        // The prize is 100 times GetCurrentMPS. The ad pays it once, so money goes from 0 to the
        // prize.
        double prize = gm._Lottery.GetCurrentMPS() * 100;
        Play.Do("GameManager OnClickedAddCoinButton");
        Assert.Equal(M(prize), Play.Text("PopUps/PopUpView/FreeCoinView/FreeCoin"));
        Play.Do("PopUpView OnClicked_WatchAd");
        Assert.Equal(M(prize), Play.Text("HUD/Money"));
        Assert.Null(Play.Text("PopUps/PopUpView/FreeCoinView/FreeCoin"));
        // Five seconds later the ad is still not offered, so its wait has started again.
        Host.Run(5);
        Assert.False(AdReady());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SettingsAreKeptAndQuitSchedulesTheReminder()
    {
        // The list is static and outlives a game, so it is emptied before the quit adds to it.
        LocalNotificationManager._List_Notification.Clear();
        string save = Play.Saved("KEY_30=1", Ago("LAST_TIME", 5000));
        Play.Start(save);
        Play.Do("GameManager OnCLickedSettingButton");
        Play.Do("PopUpView OnClicked_BGM");
        Play.Do("PopUpView OnClicked_SFX");
        SoundControl sound = Play.Game()._SoundControl;
        Assert.False(sound._BGM.activeSelf || sound._SFX.activeSelf);
        // A restart on the same save shows whether both toggles were kept.
        GameManager gm = Play.Start(save);
        Play.Do("GameManager OnCLickedSettingButton");
        Assert.Equal("OFF", Play.Text("PopUps/PopUpView/SettingView/BGM"));
        Assert.Equal("OFF", Play.Text("PopUps/PopUpView/SettingView/SFX"));
        Assert.False(gm._SoundControl._BGM.activeSelf || gm._SoundControl._SFX.activeSelf);
        Play.Do("PopUpView OnClicked_Quit");
        Play.Do("NoticeYorN OnClicked_BtnYES");
        // One second of frames lets the quit complete before QuitRequested is read.
        Host.Run(1);
        Assert.True(Host.QuitRequested);
        Assert.Contains((7, 7200, L("LNOTI_0")), LocalNotificationManager._List_Notification);
        // Quitting stores LAST_TIME as the current Unix seconds. The 10-second margin covers the
        // test's own run time.
        double last = double.Parse(PlayerPrefs.GetString("LAST_TIME"), CultureInfo.InvariantCulture);
        Assert.True(last > DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 10);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GemShopYesAsksTheStoreWhichAnswersUnpaid()
    {
        Play.Start();
        Play.Do("NoticeYorN InitWithIndex 0");
        Assert.Equal(L("NOTI_YN_D0"), Play.Text("PopUps/NoticeYorN/Description"));
        Play.Do("NoticeYorN OnClicked_BtnYES");
        // With the store answering unpaid, Yes grants nothing: gems stay 0 and neither popup
        // remains.
        Assert.Equal("0", Play.Text("HUD/Gem"));
        Assert.Null(Play.Text("PopUps/NoticeYorN/Description"));
        Assert.Null(Play.Text("PopUps/RewardNotice/Description"));

        // A paid answer, which only a test sets, grants the gems with the reward notice.
        UnityEngine.Object.FindObjectOfType<ShopControl>()._IsPaid = true;
        Play.Do("NoticeYorN InitWithIndex 0");
        Play.Do("NoticeYorN OnClicked_BtnYES");
        // One paid answer for index 0 adds 100 gems. The notice shows the amount followed by "GEM
        // GET !!".
        Assert.Equal("100", Play.Text("HUD/Gem"));
        Assert.Equal("100GEM GET !!", Play.Text("PopUps/RewardNotice/Description"));
        Play.Do("RewardNotice OnClicked_OKButton");
        Assert.Null(Play.Text("PopUps/RewardNotice/Description"));
    }

    [Fact]
    public void NoticesShowTheirTextsAndRewardNoticesTheAmount()
    {
        GameManager gm = Play.Start();
        gm._TapView._NoticeView.ShowNoticeViewWithIndex(5);
        // Title and description are joined with "|", so one assertion checks both against NOTI_T5
        // and NOTI_D5.
        Assert.Equal(L("NOTI_T5") + "|" + L("NOTI_D5"), Play.Text("PopUps/Notice/Title") + "|" + Play.Text("PopUps/Notice/Description"));
        Play.Do("Notice OnClicked_OKButton");
        Assert.Null(Play.Text("PopUps/Notice/Title"));
        UnityEngine.Object.FindObjectOfType<ShopControl>()._NoticeView_Reward.ShowResard_Coin(12345);
        // The coin reward text is the money text of the amount followed directly by "GET !!".
        Assert.Equal(M(12345) + "GET !!", Play.Text("PopUps/RewardNotice/Description"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TypedLinesReachOnlyTheButtonsOnScreen()
    {
        GameManager gm = Play.Start(Play.Saved("KEY_30=1", Ago("LAST_TIME", 1000)));
        Play.Do("Clock OnClicked_OfflineIncome");
        // After No the popup is gone, so the lines below name things not on screen.
        Play.Do("OfflineIncome OnClicked_NoButton");
        double money = gm.GetMoney();
        // Each refused line returns text starting with "not tappable": a closed popup, a method
        // that is no button on screen, or a hidden object alike.
        Assert.StartsWith("not tappable", Play.Do("OfflineIncome OnClicked_NoButton"));
        Assert.StartsWith("not tappable", Play.Do("GameManager AddCrystal 500"));
        Assert.StartsWith("not tappable", Play.Do("RewardButton SetActive 1"));
        // Nothing ran: money is unchanged and gems are still 0.
        Assert.Equal(money, gm.GetMoney());
        Assert.Equal("0", Play.Text("HUD/Gem"));
    }

    [Theory]
    [InlineData("OnClicked_NoButton", 1)]
    [InlineData("OnClicked_YesButton", 2)]
    public void LuckyCatPaysGemsAndBuffTimesTheAd(string button, int times)
    {
        Play.Start();
        Play.Do("LuckyCat InitLuckyCatEvent 1");
        Play.Do("LuckyCat " + button);
        Play.Do("LuckyCat InitLuckyCatEvent 4");
        Play.Do("LuckyCat " + button);
        // 1.1 seconds makes sure the buff timer has counted down one whole second.
        Host.Run(1.1f);
        // Event 1 pays 10 gems, times the ad's factor: No gives 10, Yes gives 20.
        Assert.Equal((10 * times).ToString(), Play.Text("HUD/Gem"));
        // Event 4 starts a 60-second buff, times the ad's factor, less the second that has passed:
        // No shows 59s, Yes shows 119s.
        Assert.Equal(60 * times - 1 + "s", Play.Text("HUD/BuffManager/DoubleIncome/Timer"));
    }

    [Theory]
    [InlineData(1000, 50000, 1000)]
    [InlineData(50000, 1000, 1000)]
    [InlineData(50000, 60000, 7200)]
    public void TimeAwayIsFromTheLaterSavedTimeAndCapped(double lastAgo, double sceneAgo, double seconds)
    {
        // Time away counts from the later of LAST_TIME and _KEY_8 and is capped at 7200 seconds.
        // 1000/50000 gives 1000, 50000/1000 gives 1000, and 50000/60000 gives the cap of 7200.
        string save = Play.Saved("KEY_30=1", Ago("LAST_TIME", lastAgo), Ago("_KEY_8", sceneAgo));
        GameManager gm = Play.Start(save);
        double mps = gm.GetTotalFriendsMPS();
        Play.Do("Clock OnClicked_OfflineIncome");
        Play.Do("OfflineIncome OnClicked_NoButton");
        // No pays once: mps × seconds, with two seconds of slack for the running clock.
        Assert.InRange(gm.GetMoney(), mps * seconds, mps * (seconds + 2));
        Assert.Null(Play.Text("PopUps/OfflineIncome/Title"));
        Assert.False(Play.Start(save)._Clock._Btn_OfflineIncome.activeSelf);
    }

    [Theory]
    [InlineData(1000, 0)]
    [InlineData(-1000, 1)]
    public void NoOfflineIncomeWithoutHelpersOrTimeAway(double lastAgo, int helper)
    {
        // Either no helper (KEY_30=0) or a LAST_TIME 1000 seconds in the future (lastAgo -1000)
        // leaves the offline button hidden.
        Assert.False(Play.Start(Play.Saved("KEY_30=" + helper, Ago("LAST_TIME", lastAgo)))._Clock._Btn_OfflineIncome.activeSelf);
    }

    [Fact]
    public void OfflineAdWithoutNetworkShowsNotice0AndPaysNothing()
    {
        GameManager gm = Play.Start(Play.Saved("KEY_30=1", Ago("LAST_TIME", 1000)));
        Play.Do("Clock OnClicked_OfflineIncome");
        // Reachability is static, so it is restored in finally even if the tap throws; otherwise
        // later tests would run offline.
        Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            Play.Do("OfflineIncome OnClicked_YesButton");
        }
        finally
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        Assert.Equal(L("NOTI_T0"), Play.Text("PopUps/Notice/Title"));
        // Nothing was paid, so money is still 0.
        Assert.Equal(0, gm.GetMoney());
    }

    [Fact]
    public void WithoutTheTimeServerTheAdsShowNotice0()
    {
        // Set before Start so that the clock already fails while the game starts.
        Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            GameManager gm = Play.Start();
            Host.Run(1);
            Play.Do("LuckyCat InitLuckyCatEvent 0");
            Play.Do("LuckyCat OnClicked_YesButton");
            Assert.Equal(L("NOTI_T0"), Play.Text("PopUps/Notice/Title"));
            Play.Do("Notice OnClicked_OKButton");
            Play.Do("GameManager OnClickedAddCoinButton");
            Play.Do("PopUpView OnClicked_WatchAd");
            Assert.Equal(L("NOTI_T0"), Play.Text("PopUps/Notice/Title"));
            Assert.Equal(0, gm.GetMoney());
            // The failed ad also leaves the free-coin ad not offered.
            Assert.False(AdReady());
            // The failed clock still keeps the machine's time for the next run.
            Host.Pause(true);
            Assert.InRange(double.Parse(PlayerPrefs.GetString("LAST_TIME"), CultureInfo.InvariantCulture),
                DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60);
        }
        finally
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    [Fact]
    public void FreeCoinAdIsRefusedUntilItsWaitHasPassed()
    {
        GameManager gm = Play.Start();
        Play.Do("GameManager OnClickedAddCoinButton");
        Play.Do("PopUpView OnClicked_WatchAd");
        double money = gm.GetMoney();
        Play.Do("GameManager OnClickedAddCoinButton");
        Play.Do("PopUpView OnClicked_WatchAd");
        // A second watch within the wait shows notice 0 and pays nothing.
        Assert.Equal(L("NOTI_T0"), Play.Text("PopUps/Notice/Title"));
        Assert.Equal(money, gm.GetMoney());
        // The wait is shorter than 306 seconds, since the ad is offered again after that many
        // seconds of frames.
        Host.Run(306);
        Assert.True(AdReady());
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(0, 1)]
    public void QuitSchedulesNoReminderWithoutHelpersOrNotifications(int helper, int noti)
    {
        LocalNotificationManager._List_Notification.Clear();
        Play.Start(Play.Saved("KEY_30=" + helper, Ago("LAST_TIME", 0)));
        Play.Do("GameManager OnCLickedSettingButton");
        // noti 0 turns notifications off through the toggle. noti 1 keeps them on, but its helper
        // value is 0.
        if (noti == 0)
        {
            Play.Do("PopUpView OnClicked_Noti");
        }
        Play.Do("PopUpView OnClicked_Quit");
        Play.Do("NoticeYorN OnClicked_BtnYES");
        Host.Run(1);
        Assert.True(Host.QuitRequested);
        Assert.Empty(LocalNotificationManager._List_Notification);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(46)]
    public void ResetWipesProgressBackToANewGame(int item)
    {
        // The save has a helper, one owned item (0 or 46), 5000 money and time away, so the test
        // shows that reset clears each of them.
        Play.Start(Play.Saved("KEY_30=1", "KEY_2" + item + "=1", "KEY_0=5000", Ago("LAST_TIME", 1000)));
        Play.Do("GameManager OnCLickedSettingButton");
        Play.Do("PopUpView OnClicked_Reset");
        Play.Do("NoticeYorN OnClicked_BtnYES");
        Host.Run(3);
        GameManager gm = Play.Game();
        // The game is back on scene 0.
        Assert.Equal(0, gm._Int_SceneNum);
        Assert.Equal("0", Play.Text("HUD/Money"));
        // The saved level and the live level are summed, so one assertion checks that both are 0.
        Assert.Equal(0, gm.LoadFriendLevel(0) + gm._Arr_Friends[0].GetLevel());
        // Item 46 is not owned, even in the case that had it.
        Assert.False(gm.LoadItem(46));
        Assert.Equal(0, gm.GetCurrentLotteryIndex());
        // The tutorial shows again, as on a first launch.
        Assert.NotNull(Play.Text("PopUps/Tutorial/Text"));
        Assert.Empty(Host.Errors);
    }
}
