/*
 * Drives the game through a Play object with scripted commands and checks the idle payout, the
 * daily crystal bonus, the video-ad chest and the floor quest against both the shown text and the
 * saved values. The helpers fake an absence by moving the save's last-save time back, read the
 * paid coin count out of the shown text, read the crystal count, start a new world after a chosen
 * best floor, and find the cloud chest's screen spot in the log. Each test builds and disposes its
 * own Play. Only the offline idle test carries state into a second Play, and it does so by passing
 * the first one's data.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The idle bonus, the daily bonus, the video-ad chest, the quest and their rules.</summary>
public class BonusQuestTests
{
    /// <summary>Time away: the app is paused, the save's last-save time (pto15 slot 9) moves back, it resumes.</summary>
    static string Away(Play p, double seconds)
    {
        var m = p.Get<MainParameMana>();
        p.Run("pause");
        // Pausing first and only then moving slot 9 back makes the resume see the gap. For
        // example, seconds = 3600 puts the last save one hour before getNowTime(), and the
        // returned show text is what the tests search for the coin message.
        m.setPto15Save(9, m.getNowTime() - seconds);
        return p.Run("resume", "wait 1", "show");
    }

    static int Paid(string shown)
    {
        // Takes the digit run in front of the coin-gain message. If the message is missing, the
        // assertion fails with the whole shown text as its message, so a failing test prints what
        // was on screen.
        var c = Regex.Match(shown, @"(\d+)コインを獲得しました！");
        Assert.True(c.Success, shown);
        return int.Parse(c.Groups[1].Value);
    }

    /// <summary>
    /// Slot 4 of getBfo25 is read as the crystal count; the crystal tests compare it before and
    /// after each reward.
    /// </summary>
    static int Crystals(Play p) => p.Get<MyManager>().getBfo25(4);

    /// <summary>New world from the hero list after a run that reached <paramref name="best"/>; the fog runs out.</summary>
    static string Reset(Play p, int best)
    {
        // bestFloor is set directly before the new-world sequence (hero list, row 5's level-up
        // button, Yes), so the reset sees the requested best floor without a real run.
        p.Get<MyManager>().bestFloor = best;
        return p.Run("press HeroButton", "press row(Clone)#5/buttonLVUP", "press yesNoWindow/Yes", "wait 12", "show");
    }

    /// <summary>Waits for the cloud chest and taps at the spot it logged.</summary>
    static string TapChest(Play p, int dx = 0)
    {
        // Polls one game second at a time, at most 800 times, until the chest's log line appears.
        // If it never comes, the regex below fails and the assertion reports no chest.
        for (int i = 0; i < 800 && !p.log.ToString().Contains("aoTakarabako on"); i++) p.Run("wait 1");
        var c = Regex.Match(p.log.ToString(), @"aoTakarabako on \(screen (\d+) (\d+)\)");
        Assert.True(c.Success, "no chest");
        // dx shifts the tap right of the logged point. Because the loop stops on the first
        // matching log line, a second call taps the first chest's spot at once.
        return p.Run("tap " + (int.Parse(c.Groups[1].Value) + dx) + " " + c.Groups[2].Value, "wait 1", "show");
    }

    [Fact]
    public void Idle_bonus_after_an_hour_away_adds_the_shown_coins_on_獲得()
    {
        using (var p = new Play()) {
            p.Run("wait 5");
            var m = p.Get<MainParameMana>();
            int pay = Paid(Away(p, 3600));
            // The coins are read while the payout window is up but before Yes, so the difference
            // counts only what pressing Yes pays.
            double before = m.coin;
            p.Run("press yesWindow/Yes");
            Assert.Equal(pay, (int)(m.coin - before));
            Assert.True(pay > 0);
        }
    }

    [Fact]
    public void Idle_bonus_is_not_paid_for_under_two_minutes_and_is_paid_once()
    {
        using (var p = new Play()) {
            p.Run("wait 5");
            var m = p.Get<MainParameMana>();
            // 100 seconds is under the two-minute threshold, so no payout shows; 600 seconds then
            // pays.
            Assert.DoesNotContain("コインを獲得", Away(p, 100));
            Paid(Away(p, 600));
            p.Run("press yesWindow/Yes");
            double paid = m.coin;
            // A second resume without moving the save time must neither show nor add anything.
            Assert.DoesNotContain("コインを獲得", p.Run("resume", "wait 1", "show"));
            Assert.Equal(paid, m.coin);
        }
    }

    [Fact]
    public void Idle_bonus_counts_at_most_16_hours()
    {
        using (var p = new Play()) {
            p.Run("wait 5");
            // 14 h is under the 16 h cap and 22 h is over it, so 22 h and 40 h must pay the same
            // while 14 h pays less; each payout is taken with Yes before the next absence.
            int h14 = Paid(Away(p, 14 * 3600));
            p.Run("press yesWindow/Yes");
            int h22 = Paid(Away(p, 22 * 3600));
            p.Run("press yesWindow/Yes");
            Assert.Equal(h22, Paid(Away(p, 40 * 3600)));
            Assert.True(h14 < h22, h14 + " " + h22);
        }
    }

    [Fact]
    public void Idle_bonus_earned_offline_waits_on_the_button_and_is_paid_once_online()
    {
        string data;
        int stored;
        using (var p = new Play(offline: true)) {
            p.Run("wait 5");
            // Offline, the hour away shows no payout even after ten more seconds.
            string s = Away(p, 3600) + p.Run("wait 10", "show");
            Assert.DoesNotContain("コインを獲得", s);
            // Pressing the idle button offline shows the connect-to-the-internet notice instead of
            // paying, while the amount stays in GEI slot 20.
            Assert.Contains("インターネットに接続して", p.Run("press houtiBounas", "wait 10", "show"));
            data = p.data;
            stored = (int)p.Get<Save2Mana>().getGEI(20);
            Assert.True(stored > 0);
        }
        // The second Play loads the first one's data online. The button pays exactly the stored
        // amount once, and afterwards it is gone, which Run reports as no button.
        using (var p = new Play(data: data)) {
            p.Run("wait 5");
            var m = p.Get<MainParameMana>();
            Assert.Equal(stored, Paid(p.Run("press houtiBounas", "wait 3", "show")));
            double before = m.coin;
            p.Run("press yesWindow/Yes");
            Assert.Equal(stored, (int)(m.coin - before));
            Assert.Contains("no button", p.Run("press houtiBounas"));
        }
    }

    [Fact]
    public void Daily_bonus_after_the_tutorial_adds_crystals()
    {
        using (var p = new Play()) {
            // Reset to best floor 1 puts the game past the tutorial before the daily button is
            // pressed; the first claim adds 8 crystals.
            Reset(p, 1);
            int before = Crystals(p);
            string s = p.Run("press roguinBounas", "wait 1", "show");
            Assert.Contains("デイリーボーナス", s);
            Assert.Contains("クリスタルx8 を獲得しました！", s);
            Assert.Equal(before + 8, Crystals(p));
        }
    }

    [Fact]
    public void Daily_bonus_second_claim_the_same_day_adds_nothing()
    {
        using (var p = new Play()) {
            Reset(p, 1);
            p.Run("press roguinBounas", "press yesWindow/Yes");
            int after = Crystals(p);
            // The handler is called directly for a second claim on the same day; it shows the
            // already-claimed notice and leaves the crystals unchanged.
            p.Get<MainGameUI>().roguinBounasuOnButton();
            Assert.Contains("今日のデイリーボーナスは", p.Run("wait 1", "show"));
            Assert.Equal(after, Crystals(p));
            var m = p.Get<MainParameMana>();
            // With rouginBounasTime at 1790 and eleven seconds of waiting, the button still must
            // not come back on the same day. The next test uses the same setting after moving the
            // claim day back, and there it does return.
            m.rouginBounasTime = 1790;
            Assert.DoesNotContain("roguinBounas", p.Run("press yesWindow/Yes", "wait 11", "buttons"));
        }
    }

    [Fact]
    public void Daily_bonus_pays_next_day_what_it_promised_for_tomorrow()
    {
        using (var p = new Play()) {
            Reset(p, 1);
            var m = p.Get<MainParameMana>();
            string s = p.Run("press roguinBounas", "wait 1", "show", "press yesWindow/Yes");
            // The tomorrow line of the claim window gives the promised count as the digits after
            // the crystal mark.
            int promised = int.Parse(Regex.Match(s, @"明日のデイリーボーナス \|\s+クリスタルx(\d+)").Groups[1].Value);
            m.setPto15Save(14, m.getPto15(14) - 1); // the claim was yesterday
            m.rouginBounasTime = 1790;
            int before = Crystals(p);
            // After the day moves back and the timer runs, the new claim must pay exactly the
            // count promised yesterday.
            Assert.Contains("クリスタルx" + promised + " を獲得しました！", p.Run("wait 11", "press roguinBounas", "wait 1", "show"));
            Assert.Equal(before + promised, Crystals(p));
        }
    }

    [Fact]
    public void Video_chest_tap_and_watch_gives_one_crystal()
    {
        using (var p = new Play()) {
            // TapChest's show text is joined with the button list, so the Watch button may be
            // found in either.
            Assert.Contains("Canvas/Windows/dougaWindow/Watch", TapChest(p) + p.Run("buttons"));
            int before = Crystals(p);
            Assert.Contains("クリスタル獲得！", p.Run("press dougaWindow/Watch", "wait 3", "show"));
            Assert.Equal(before + 1, Crystals(p));
        }
    }

    [Fact]
    public void Video_window_closed_without_watching_counts_a_decline_and_pays_nothing()
    {
        using (var p = new Play()) {
            TapChest(p);
            int before = Crystals(p);
            // GEI slot 8 counts declines. Closing the window and waiting 60 seconds must raise it
            // by exactly one and pay no crystal.
            double declines = p.Get<Save2Mana>().getGEI(8);
            Assert.DoesNotContain("クリスタル獲得！", p.Run("press dougaWindow/Close", "wait 60", "show"));
            Assert.Equal(before, Crystals(p));
            Assert.Equal(declines + 1, p.Get<Save2Mana>().getGEI(8));
        }
    }

    [Fact]
    public void Video_chest_opens_only_on_a_tap_near_it_within_30_seconds()
    {
        using (var p = new Play()) {
            // A tap 100 pixels right of the chest opens nothing. After 30 more seconds, TapChest
            // taps the same first spot again and still nothing opens.
            TapChest(p, 100);
            Assert.Contains("no button", p.Run("press dougaWindow/Watch"));
            p.Run("wait 30");
            TapChest(p);
            Assert.Contains("no button", p.Run("press dougaWindow/Watch"));
        }
    }

    [Fact]
    public void Quest_after_a_run_to_floor_125_asks_for_50_and_rewards_3_crystals_and_an_item()
    {
        using (var p = new Play()) {
            p.Run("wait 3");
            // Best floor 125 brings the quest, and its target is 40 percent of that: 50. The timer
            // starts at 9:59.
            Assert.Contains("クエストが発生しました", Reset(p, 125));
            string s = p.Run("press kuesutoStartWindow/Button", "wait 1", "show");
            Assert.Contains("kuestWindow/setumei: 50階まで登ろう", s);
            Assert.Contains("kuestWindow/numTimeText: 9:59", s);
            int crystals = Crystals(p), items = p.Get<MainParameMana>().getNotGetItemTimes();
            // Raising bestFloor to the target while the quest runs ends it within a second, with 3
            // crystals and one more count in getNotGetItemTimes.
            p.Get<MyManager>().bestFloor = 50;
            s = p.Run("wait 1", "show");
            Assert.Contains("クエストが終了し | 3クリスタルを獲得 | アイテムを獲得", s);
            Assert.Equal(crystals + 3, Crystals(p));
            Assert.Equal(items + 1, p.Get<MainParameMana>().getNotGetItemTimes());
        }
    }

    [Fact]
    public void Quest_needs_floor_10_and_its_target_is_40_percent_down_to_5_at_least_5()
    {
        using (var p = new Play()) {
            p.Run("wait 3");
            // Best floor 9 brings no quest and 12 does. 40 percent of 12 is 4.8, which is cut down
            // to a multiple of 5 (0) and then raised to the minimum of 5.
            Assert.DoesNotContain("クエスト", Reset(p, 9));
            Assert.Contains("クエストが発生しました", Reset(p, 12));
            Assert.Contains("5階まで登ろう", p.Run("press kuesutoStartWindow/Button", "wait 1", "show"));
            // Reaching 5 through bestFloor 37 ends this quest, and its end window is closed before
            // the next reset.
            p.Get<MyManager>().bestFloor = 37;
            p.Run("wait 1", "press kuesutoStartWindow/Button");
            // 37 × 0.4 = 14.8, cut down to the multiple of 5 below it, gives the target of 10.
            Reset(p, 37);
            Assert.Contains("10階まで登ろう", p.Run("press kuesutoStartWindow/Button", "wait 1", "show"));
        }
    }

    [Fact]
    public void Quest_times_out_after_10_minutes_with_nothing()
    {
        using (var p = new Play()) {
            p.Run("wait 3");
            Reset(p, 25);
            p.Run("press kuesutoStartWindow/Button");
            int crystals = Crystals(p);
            // 595 seconds stays inside the ten-minute limit; six more pass it, and the end text
            // names no reward.
            string s = p.Run("wait 595", "show");
            Assert.DoesNotContain("クエストが終了し", s);
            s = p.Run("wait 6", "show");
            Assert.Contains("kuesutoStartWindow/Setumei: クエストが終了し | ", s);
            Assert.DoesNotContain("獲得", s);
            // Reaching the target after the timeout pays no crystal.
            p.Get<MyManager>().bestFloor = 10;
            p.Run("press kuesutoStartWindow/Button", "wait 2");
            Assert.Equal(crystals, Crystals(p));
        }
    }

    [Fact]
    public void Quest_survives_restarts_before_and_after_it_starts()
    {
        using (var p = new Play()) {
            p.Run("wait 3");
            Reset(p, 25);
            // A restart before the quest starts still shows the start window.
            p.Restart();
            Assert.Contains("クエストが発生しました", p.Run("wait 3", "show"));
            p.Run("press kuesutoStartWindow/Button", "wait 60");
            // After 60 seconds of running, a restart keeps both the target and the clock, which
            // then reads 8:5x.
            p.Restart();
            string s = p.Run("wait 3", "show");
            Assert.Contains("kuestWindow/setumei: 10階まで登ろう", s);
            Assert.Contains("kuestWindow/numTimeText: 8:5", s);
            int crystals = Crystals(p);
            // Best 25 gives a target of 10, and reaching it pays one crystal.
            p.Get<MyManager>().bestFloor = 10;
            Assert.Contains("クリスタルを獲得", p.Run("wait 1", "show"));
            Assert.Equal(crystals + 1, Crystals(p));
        }
    }
}
