/*
 * Drives the built game through Play and Host to check scratching, fever, buffs and the grade
 * draw. Tickets pay on the last tap, and the money, banner and task text must match values
 * recomputed from GameManager and LotteryInfo. PayTicket and TapsToPay wait after each ticket, so
 * the next one starts with the banner gone and the gauge drained. Tests that depend on the drawn
 * grade seed UnityEngine.Random first. Many end by requiring Host.Errors to stay empty.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 3, 4 and 5: scratching and prizes, fever, buffs; then the rules they rest on.
/// </summary>
public class ScratchTests
{
    /// <summary>
    /// Command sent through Play.Do to press the scratch button; every tap in these tests goes
    /// through it.
    /// </summary>
    const string Tap = "GameManager OnClickedScratchButton";
    /// <summary>
    /// HUD path of the auto scratch countdown; once the buff ends, Play.Text gives null for it, as
    /// Job5 checks.
    /// </summary>
    const string AutoTimer = "HUD/BuffManager/AutoScratch/Timer";

    // The amount on the prize banner, without the "(+Int%)" part.
    static string Banner()
    {
        string text = Play.Text("HUD/Ticket/PrizeEffect/Prize");
        // Cuts at the first '(': for "+ 400(+1%)" the cut is at index 5 and "+ 400" is returned.
        // With no '(', IndexOf gives -1 and the whole text comes back.
        int cut = text.IndexOf('(');
        return cut < 0 ? text : text.Substring(0, cut);
    }

    // Taps one ticket through and checks it paid its prize less tax (times double) on the banner.
    static bool PayTicket(GameManager gm, double keep, double times)
    {
        // Money is read before the ticket so the check below is on this ticket's gain alone.
        double before = gm.GetMoney();
        // Runs GetMaxHp() - 1 taps, one short of finishing. With max hp 8 that is 7 taps, and the
        // money must not move in between.
        for (int i = 1; i < gm._Lottery.GetMaxHp(); i++)
        {
            Play.Do(Tap);
        }
        Assert.Equal(before, gm.GetMoney());
        // The finishing tap, which alone should pay.
        Play.Do(Tap);
        int grade = gm._Lottery.GetGrade();
        // Expected pay is the level-1 first prize at this grade, times keep for grades 0 to 2
        // only, times the double factor. For example, a prize of 100 at grade 1 with keep 0.8 and
        // times 2 gives 160, while grade 3 pays its prize untaxed.
        double paid = gm._Arr_LotteryInfo[0].GetFirstPrizeWithLevel(grade, 1) * (grade < 3 ? keep : 1) * times;
        // Compared to 6 decimal places, because the gain is a product of doubles.
        Assert.Equal(paid, gm.GetMoney() - before, 6);
        Assert.Equal(Util.GetMoenyString(gm.GetMoney()), Play.Text("HUD/Money"));
        // The banner shows the same amount with a "+ " prefix and Util's formatting.
        Assert.Equal("+ " + Util.GetMoenyString(paid), Banner());
        Play.Do("wait 2");      // the banner ends and the gauge drains: no fever
        // Tells the caller whether the ticket was taxed, so the tax test can wait until it has
        // seen both branches.
        return grade < 3;
    }

    // Taps until the money changes, then lets the banner end; returns the taps it took.
    static int TapsToPay()
    {
        // The formatted HUD text is watched rather than the number, so a gain too small to change
        // the text counts as no pay.
        string money = Play.Text("HUD/Money");
        int taps = 0;
        // The cap of 50 stops the loop if nothing pays; 50 taps then come back and fail the exact
        // counts in Job4.
        while (Play.Text("HUD/Money") == money && taps < 50)
        {
            Play.Do(Tap);
            taps++;
        }
        Play.Do("wait 1.1");
        return taps;
    }

    static int Seconds(string timer)
    {
        // Turns a timer text such as "25s" into 25. A null text throws, and so does any text that
        // is not digits once trailing 's' characters are trimmed.
        return int.Parse(timer.TrimEnd('s'));
    }

    [Fact]
    public void Job3_EachFinishedTicketPaysItsPrizeLessTax()
    {
        string save = Play.Saved("TASK_INDEX=0", "TASK_TUTO3=1");    // the scratch task, tutorial done
        // The achievement set is static and shared between tests, so it is cleared before this run
        // is checked.
        SocialControl._Set_Achievement.Clear();
        // A fixed seed makes the drawn grades the same on every run.
        UnityEngine.Random.InitState(3);
        GameManager gm = Play.Start(save);

        for (int ticket = 0; ticket < 3; ticket++)
        {
            // Three tickets with keep 0.8, that is 20% tax, and no double income.
            PayTicket(gm, 0.8, 1);
        }
        // The task count must read three tickets done.
        Assert.StartsWith("3 / ", Play.Text("HUD/TaskView/Count"));
        Assert.Contains("ACHIEVEMENT_ID_SCRATCH", SocialControl._Set_Achievement);
        // The next burst flies into the money bag with its sound.
        for (int i = 0; i < gm._Lottery.GetMaxHp(); i++)
        {
            Play.Do(Tap);
        }
        bool heard = false;
        // Records over 180 frames whether the coin-get sound played at any point, since it can
        // start and stop between checks.
        for (int frame = 0; frame < 180; frame++)
        {
            Host.Frame();
            heard |= gm._SoundControl._Ads_CoinGet.isPlaying;
        }
        Assert.True(heard);
        // Once the coins have landed, no active CoinContainer is left under the coin animation.
        Assert.Empty(gm._CoinAnimation.gameObject.GetComponentsInChildren<CoinContainer>(false));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Job4_FastTapsStartFeverThatScratchesTwiceAndDrainsAway()
    {
        GameManager gm = Play.Start();
        SoundControl sound = gm._SoundControl;
        // A fresh game needs 8 taps to pay a ticket when no fever is running.
        Assert.Equal(8, TapsToPay());
        // Sixty taps with no wait between them fill the gauge enough to start fever, which shows
        // as the fever music playing.
        for (int i = 0; i < 60; i++)
        {
            Play.Do(Tap);
        }
        Assert.True(sound._Ads_BGMFEVER.isPlaying);
        // Finishes the ticket the sixty taps left part scratched, so the next count starts on a
        // fresh ticket.
        TapsToPay();
        // In fever a ticket pays in 4 taps, half of 8, because each tap scratches twice.
        Assert.Equal(4, TapsToPay());

        // Thirty seconds later fever is over: its music object is inactive, the normal music
        // plays, and tickets take 8 taps again.
        Play.Do("wait 30");
        Assert.False(gm.GetIsFever());
        Assert.False(sound._Ads_BGMFEVER.gameObject.activeSelf);
        Assert.True(sound._Ads_BGM.isPlaying);
        Assert.Equal(8, TapsToPay());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Job5_StartedBuffScratchesByItselfCountsDownAndSurvivesRestart()
    {
        // The save path is kept so the restart below loads this same state.
        string save = Play.NewSave();
        Play.Start(save);
        Play.Do("LuckyCat InitLuckyCatEvent 3");       // the cat's event 3 gives auto scratch
        Play.Do("LuckyCat OnClicked_NoButton");
        // After 5.5 seconds the timer reads 24 to 26 seconds, and money has come in without any
        // tap.
        Play.Do("wait 5.5");
        int left = Seconds(Play.Text(AutoTimer));
        Assert.InRange(left, 24, 26);
        string money = Play.Text("HUD/Money");
        Assert.NotEqual("0", money);

        Host.Pause(true);
        // A restart from the same save must keep both the money and the running buff.
        Play.Start(save);
        Assert.Equal(money, Play.Text("HUD/Money"));
        Play.Do("wait 3.5");
        // Another 3.5 seconds take 2 to 4 seconds off the shown timer, allowing for whole-second
        // rounding, and the buff keeps earning.
        Assert.InRange(Seconds(Play.Text(AutoTimer)), left - 4, left - 2);
        Assert.NotEqual(money, Play.Text("HUD/Money"));
        // Thirty seconds on, the buff has ended and its timer text is gone.
        Play.Do("wait 30");
        Assert.Null(Play.Text(AutoTimer));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FirstPrizeCheersWithItsSoundStampAndAchievement()
    {
        GameManager gm = Play.Start();
        SocialControl._Set_Achievement.Clear();
        // Redraws the ticket until it is grade 0. The draw is not seeded here, so the number of
        // redraws varies.
        while (gm._Lottery.GetGrade() != 0)
        {
            gm._Lottery.InitWithLotteryInfo(gm._Arr_LotteryInfo[0]);
        }
        for (int i = 0; i < 8; i++)
        {
            Play.Do(Tap);
        }
        // A fresh game starts at 0 money, so the HUD shows the whole payment.
        Assert.Equal("400", Play.Text("HUD/Money"));
        Assert.Equal("Cheer", gm._Player._Animator.lastTrigger);
        Assert.Equal("1stPrize", gm._Lottery._PrizeEffect._1stPrizeAnimator.lastTrigger);
        Assert.Equal("Stamp_0", gm._Lottery._PrizeEffect._Stamp._Animator.state);
        Assert.True(gm._SoundControl._Ads_FirstPrize.isPlaying);
        Assert.Contains("ACHIEVEMENT_ID_GRADE_0", SocialControl._Set_Achievement);
    }

    [Fact]
    public void TaxIsTheRateLessIntOnGradesBelow3AndDoubleIncomeDoubles()
    {
        string save = Play.Saved("KEY_23=1", "BUF_2=200");    // item 3: Int 1; double income
        UnityEngine.Random.InitState(5);
        GameManager gm = Play.Start(save);
        Assert.Equal(1, gm.GetInt());

        bool taxed = false, untaxed = false;
        // Pays up to 40 tickets and stops once both a taxed grade (below 3) and grade 3 have been
        // seen. Keep 0.81 here stands against the 0.8 used in Job3, which has no Int.
        for (int ticket = 0; ticket < 40 && !(taxed && untaxed); ticket++)
        {
            if (PayTicket(gm, 0.81, 2)) taxed = true; else untaxed = true;
        }
        Assert.True(taxed && untaxed);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GradesFollowTheWeightsAndLukRaisesTheBetterOnes()
    {
        GameManager gm = Play.Start();
        // The shares are checked once with the starting Luk and again after the items below raise
        // it.
        AssertShares(gm);
        // Sets every item below index 46 that carries Luk as owned; InitItems reloads them so
        // GetLuk reaches at least 20.
        foreach (ItemInfo item in gm._Arr_ItemInfo)
        {
            if (item._Int_Index < 46 && item._Int_Luk > 0)
            {
                PlayerPrefs.SetInt("KEY_2" + item._Int_Index, 1);
            }
        }
        gm.InitItems();
        Assert.True(gm.GetLuk() >= 20);
        AssertShares(gm);
    }

    // Weights 2/8/30/60; Luk multiplies all but the last by (1 + Luk%).
    static void AssertShares(GameManager gm)
    {
        LotteryInfo info = gm._Arr_LotteryInfo[0];
        double[] count = new double[4];
        // Seeded so that the 20000 draws repeat.
        UnityEngine.Random.InitState(1);
        for (int i = 0; i < 20000; i++)
        {
            gm._Lottery.InitWithLotteryInfo(info);
            count[gm._Lottery.GetGrade()]++;
        }
        // rate is 1 + Luk/100. With Luk 20 it is 1.2, so weights 2, 8 and 30 become 2.4, 9.6 and
        // 36, and total = 40 * 1.2 + 60 = 108.
        double rate = 1 + gm.GetLuk() * 0.01;
        double total = 40 * rate + 60;
        for (int grade = 0; grade < 4; grade++)
        {
            double weight = info._Arr_probabilty[grade] * (grade < 3 ? rate : 1);
            // Each grade's share must lie within 0.015 of its weight over the total; for example,
            // grade 3 at Luk 20 expects 60/108, about 0.556.
            Assert.InRange(count[grade] / 20000 - weight / total, -0.015, 0.015);
        }
    }

    [Fact]
    public void CatScratchIgnoresTapsScratchesWithThePawAndGivesBackTheSpoon()
    {
        GameManager gm = Play.Start();
        Play.Do("LuckyCat InitLuckyCatEvent 2");       // event 2 gives cat scratch
        Play.Do("LuckyCat OnClicked_NoButton");
        for (int i = 0; i < 20; i++)
        {
            Play.Do(Tap);
        }
        Assert.Equal("0", Play.Text("HUD/Money"));     // the taps did not scratch
        // While the cat scratches, the scratch sprite is the paw.
        Assert.Equal("Cat/Paw", gm._ScratchMotion._SpriteRenderer.sprite.name);
        // Within 5 seconds the cat has paid a ticket with no tap.
        Play.Do("wait 5");
        Assert.NotEqual("0", Play.Text("HUD/Money"));
        // Thirty seconds later the buff is over, its timer is gone, and the spoon sprite is back.
        Play.Do("wait 30");
        Assert.Null(Play.Text("HUD/BuffManager/CatScratch/Timer"));
        Assert.Equal("Spoon/Scratch_0", gm._ScratchMotion._SpriteRenderer.sprite.name);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(0, true, "CatScratch", 60)]
    [InlineData(2, true, "DoubleIncome", 120)]
    [InlineData(3, false, "DoubleIncome", 360)]
    public void StartBufAddsThatBuffsTime(int index, bool isDouble, string buff, int seconds)
    {
        Play.Start().StartBuf(index, isDouble);
        Play.Do("wait 1.2");
        // After 1.2 seconds one whole second has passed, so the timer shows the buff's seconds
        // less one: 60 becomes "59s" and 360 becomes "359s".
        Assert.Equal(seconds - 1 + "s", Play.Text("HUD/BuffManager/" + buff + "/Timer"));
    }

    [Fact]
    public void TapsFillTheFeverGaugeByItsUnitPlusWill()
    {
        GameManager gm = Play.Start(Play.Saved("KEY_21=1"));    // item 1: Will 1
        int before = gm._FeverGauge.GetCount();
        gm._FeverGauge.IncreseGauge();
        // One IncreseGauge call adds the unit plus 1 for Will 1.
        Assert.Equal(gm._FeverGauge._Int_IncUnit + 1, gm._FeverGauge.GetCount() - before);
        Host.Run(2);    // an odd gauge drains past zero: the bar empties
        Assert.Equal(0, gm._FeverGauge._Rtr_Bar.sizeDelta.x);
        for (int i = 0; i < 100; i++) gm._FeverGauge.IncreseGauge();
        Assert.Equal(300, gm._FeverGauge._Rtr_Bar.sizeDelta.x);    // clamped at max: full
    }
}
