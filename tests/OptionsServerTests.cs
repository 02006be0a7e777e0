/*
 * Covers the options windows, the game's server traffic, the ad schedule, the screenshot, the
 * update and message notices, and the review request. The nested Server writes a settings file
 * from server-settings.txt with the chosen keys replaced and takes a free loopback port. It points
 * GAME_SERVER_URL at that port and starts the local server there, either at once or when Up is
 * called. Log reads the per-name files that server writes into its temp folder. A Server built
 * before the Play receives that game's calls, and disposing it puts the old environment value
 * back.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The options, the game's server, the ads, the screenshot and the rules they rest on.</summary>
public class OptionsServerTests
{
    /// <summary>
    /// A server stand-in of the test's own (settings: key=value lines over stubs/server-settings.txt), that the game's
    /// hosts point at while it lives; <see cref="Log"/> reads what a writer posted to it.
    /// </summary>
    sealed class Server : IDisposable
    {
        /// <summary>
        /// A new folder per Server keeps one test's settings and logs apart from another's.
        /// </summary>
        public readonly string dir = Path.Combine(Path.GetTempPath(), "toptions-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Shared by every Server in the process, so the throwaway Play in the constructor runs
        /// only for the first one.
        /// </summary>
        static bool playsServerUp;
        readonly int port;
        /// <summary>
        /// Holds the previous GAME_SERVER_URL so Dispose can restore it.
        /// </summary>
        readonly string old;
        GameServerStandIn s;

        public Server(params string[] settings) : this(false, settings) { }

        /// <summary>late: nothing answers at the address until <see cref="Up"/>.</summary>
        public Server(bool late, params string[] settings)
        {
            // Play starts its server (and points the hosts at it) with its first game: let it do so first.
            if (!playsServerUp) { new Play().Dispose(); playsServerUp = true; }
            old = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            Directory.CreateDirectory(dir);
            // Base lines whose key is given in settings are dropped and the given lines appended,
            // so each given key appears once. Matching on key plus "=" means "massage=..."
            // replaces the massage line but leaves massageButton alone.
            var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "server-settings.txt"))
                .Where(l => !settings.Any(kv => l.StartsWith(kv.Split('=')[0] + "="))).Concat(settings);
            File.WriteAllLines(Path.Combine(dir, "settings.txt"), lines);
            // Port 0 lets the system pick a free loopback port. The listener stops at once so the
            // server can bind that port later.
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
            // With late set, nothing listens at the URL yet, so the game's first calls fail.
            if (!late) Up();
        }

        public void Up() => s = GameServerStandIn.Start(Path.Combine(dir, "settings.txt"), dir, port);

        public string Log(string name)
        {
            string f = Path.Combine(dir, name + ".log");
            // A missing file means nothing was posted under that name, and an empty string is
            // returned.
            return File.Exists(f) ? File.ReadAllText(f) : string.Empty;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", old);
            // s is null when Up was never called.
            s?.Stop();
        }
    }

    /// <summary>
    /// Splitting on part gives one more piece than there are non-overlapping occurrences, so
    /// Count("a,b,c", ",") is 2.
    /// </summary>
    static int Count(string s, string part) => s.Split(part).Length - 1;

    [Fact]
    public void Options_show_the_ID_info_credit_and_send_a_bug_report()
    {
        using (var srv = new Server())
        using (var p = new Play()) {
            string s = p.Run("wait 2", "press OptionButton", "show");
            Assert.Contains("windowOption/my_id: ID 100001628", s);
            s = p.Run("press windowOption/Info", "wait 0.2", "show");
            Assert.Contains("windowInfo/windowInfoText: 現在", s);
            Assert.Contains("windowInfo/heroATK: 10", s);
            Assert.Contains("windowInfo/basakaHP: ?  ?  ?  ?  ?", s);
            Assert.Contains("windowOption/my_id", p.Run("press optionBack/OK", "show"));
            Assert.Contains("windowCredit/credit: Credit", p.Run("press windowOption/Credit", "show"));
            p.Run("press optionBack/OK", "press windowOption/Houkoku", "type houkokuText 敵が動かない");
            s = p.Run("press houkokuSendButton", "wait 0.5", "show");
            Assert.Contains("yesWindow/setumeiText: 送信しました。ありがとうございました！", s);
            // The report reaches the server as form fields, with s_id before s_text holding the
            // typed words.
            Assert.Matches("s_id=ID 100001628&.*&s_text=敵が動かない", srv.Log("HuguaiHoukoku"));
            p.Run("press yesWindow/Yes", "press optionBack/OK", "press optionBack/OK");
            Assert.DoesNotContain("optionBack", p.Run("show"));
        }
    }

    [Fact]
    public void Server_gives_the_MID_and_gets_the_player_floor_and_crystals()
    {
        using (var srv = new Server())
        using (var p = new Play()) {
            p.Run("wait 5");
            // Within five seconds the game has asked for the MID, posted floor 1, and posted a
            // shop record with nothing used or bought.
            Assert.Contains("s_mid=100001&", srv.Log("PlayerMIDWrite1"));
            Assert.Contains("s_floor=1&", srv.Log("RankS1Write"));
            Assert.Contains("s_mid=100001&s_use=0&s_buy=0", srv.Log("ShopWrite"));
            // After a restart the best floor reached also stands as the best over all worlds.
            p.Run("tap 360 600", "wait 30");
            int best = p.Get<MyManager>().bestFloor;
            Assert.True(best > 1);
            p.Restart();
            p.Run("wait 2");
            // After the restart the posted line carries the same number in s_floor and s_sum.
            Assert.Contains("s_floor=" + best + "&s_sum=" + best + "\n", srv.Log("RankS1Write"));
        }
    }

    [Fact]
    public void Banner_comes_5_s_after_the_ads_start_and_the_native_ad_loads()
    {
        using (var p = new Play()) {
            // At 4.3 seconds no banner is logged yet, and one more second brings either network's
            // banner.
            p.Run("wait 4.3");
            Assert.DoesNotContain("Banner", p.log.ToString());
            p.Run("wait 1");
            string log = p.log.ToString();
            Assert.True(log.Contains("[ads] NendAdBanner") || log.Contains("[ads] GoogleMobileAd.CreateAdBanner"), log);
            Assert.Contains("[ads] NendAdNative loaded and shown", log);
        }
        // Offline (English: the Google banner) each retry destroys the banner that failed before it makes a new one.
        using (var p = new Play(offline: true, language: SystemLanguage.English)) {
            p.Run("wait 50");
            string log = p.log.ToString();
            // Within 50 offline seconds a third create follows directly on destroying the second.
            Assert.Contains("[ads] GoogleMobileAd.CreateAdBanner 3 ", log);
            Assert.Contains("[ads] GoogleMobileAd.DestroyBanner 2\n[ads] GoogleMobileAd.CreateAdBanner 3 ", log);
        }
    }

    [Fact]
    public void Screenshot_writes_a_png_at_the_image_path()
    {
        using (var p = new Play()) {
            p.Run("wait 2", "press OptionButton", "press windowOption/Screenshot", "wait 0.2");
            Assert.Equal(Path.Combine(p.data, "tower_ss.png"), p.Get<SnsFunc>().getImagePath());
            // The first four bytes of the file must be the PNG signature.
            Assert.Equal("\x89PNG", new string(File.ReadAllBytes(p.Get<SnsFunc>().getImagePath()).Take(4).Select(b => (char)b).ToArray()));
            Assert.Contains("windowOption/my_id", p.Run("show"));
        }
    }

    [Fact]
    public void Late_server_still_gets_its_settings_and_the_MID_through_the_retries()
    {
        using (var srv = new Server(late: true))
        using (var p = new Play()) {
            p.Run("wait 2");
            // With the server late there is no native ad and no ID in the options window.
            Assert.DoesNotContain("NendAdNative", p.log.ToString());
            Assert.DoesNotContain("my_id", p.Run("press OptionButton", "show"));
            p.Run("press optionBack/OK");
            srv.Up();
            p.Run("wait 4");
            string log = p.log.ToString();
            // Within four seconds of Up, the native ad loads but icon ads stay off.
            Assert.Contains("[ads] NendAdNative loaded and shown", log);
            Assert.DoesNotContain("NendAdIcon", log); // the ads went silent when Info.php failed
            System.Threading.Thread.Sleep(5100); // GetMID drops calls within 5 s of the last by the wall clock
            // Twelve game seconds give the MID retry time to reach the server.
            p.Run("wait 12");
            Assert.Contains("my_id: ID 100001628", p.Run("press OptionButton", "show"));
        }
    }

    [Fact]
    public void Interstitials_wait_2_minutes_then_25_s_between()
    {
        using (var p = new Play()) {
            // Eight open-and-close rounds of the options window give eight chances for an
            // interstitial. None shows before 120 seconds and one shows after, and a second
            // appears only once 26 more seconds have passed, just over the 25-second gap.
            var closes = Enumerable.Repeat(new[] { "press OptionButton", "press optionBack/OK" }, 8).SelectMany(c => c).ToArray();
            p.Run("wait 2");
            p.Run(closes);
            Assert.DoesNotContain("Interstitial.Show", p.log.ToString());
            p.Run("wait 120");
            p.Run(closes);
            Assert.Equal(1, Count(p.log.ToString(), "Interstitial.Show"));
            p.Run("wait 26");
            p.Run(closes);
            Assert.Equal(2, Count(p.log.ToString(), "Interstitial.Show"));
        }
    }

    [Fact]
    public void Native_ad_panel_opens_from_floor_7_on_a_list_close_and_hides_under_the_options()
    {
        using (var p = new Play()) {
            var panel = p.Get<ADS_NENDObjMatome>().gameObject;
            // Below the floor threshold a list close keeps the panel off.
            p.Run("wait 6", "press HeroButton", "press ListCloseButton", "wait 0.5");
            Assert.False(panel.activeSelf);
            p.Get<Save2Mana>().setGEI_NotSave(6, 10); // best floor sum 10
            // Once the sum is set, a list close opens the panel. It hides while the options window
            // is up, returns afterwards, and is off again 20 seconds later, with two loads logged.
            p.Run("press HeroButton", "press ListCloseButton", "wait 0.5");
            Assert.True(panel.activeSelf);
            p.Run("press OptionButton");
            Assert.False(panel.activeSelf);
            p.Run("press optionBack/OK");
            Assert.True(panel.activeSelf);
            p.Run("wait 20");
            Assert.False(panel.activeSelf);
            Assert.Equal(2, Count(p.log.ToString(), "[ads] NendAdNative loaded and shown"));
        }
    }

    [Fact]
    public void Info_item_grid_shows_each_owned_item_once_in_both_layouts()
    {
        using (var p = new Play()) {
            p.Run("wait 2");
            var k = p.Get<KakeraParameMane>();
            k.getItemIDFromItemID(3);
            // Going back and pressing Info again rebuilds the grid; the single item must still
            // show in exactly one cell.
            p.Run("press OptionButton", "press windowOption/Info", "press optionBack/OK", "press windowOption/Info");
            string s = p.Run("show");
            Assert.Contains("windowInfo/itemGrid/moto(Clone)#0/lv: 1LV", s);
            Assert.Equal(1, Count(s, "LV"));
            // from 45 items (5 rows) the grid switches to the small cells
            for (int i = 0; i < 45; i++) k.getItemIDFromItemID(i);
            p.Run("press optionBack/OK", "press windowOption/Info");
            Assert.Equal(45, Count(p.Run("show"), "LV"));
        }
    }

    [Fact]
    public void Update_notice_shows_from_the_next_start_before_any_message()
    {
        // kupdtime and kupdvar set the update keys. The first start shows no window; the next
        // start shows the update notice, whose Yes opens a URL.
        using (new Server("kupdtime=1", "kupdvar=999", "massage=Event from Friday"))
        using (var p = new Play()) {
            Assert.DoesNotContain("massageWindow", p.Run("wait 2", "show"));
            p.Restart();
            p.Run("wait 2", "press massageWindow/Yes");
            Assert.Contains("[OpenURL] ", p.log.ToString());
            Assert.Contains("massageWindow/setumeiText: アプデして", p.Run("show"));
        }
    }

    [Fact]
    public void Sound_switches_survive_a_restart()
    {
        using (var p = new Play()) {
            // Both switches are turned off; after the restart BGM must be disabled, its image's
            // red channel at 0.85, and no sound effect logged.
            p.Run("wait 2", "press OptionButton", "press windowOption/BGM", "press windowOption/SE");
            p.Restart();
            p.Run("wait 2", "press OptionButton");
            var w = p.Get<WindowUIMana>();
            Assert.False(w.bgm.enabled);
            Assert.Equal(0.85f, w.bgmImage.color.r, 3);
            Assert.DoesNotContain("[se]", p.log.ToString());
        }
    }

    [Fact]
    public void Review_request_needs_the_servers_consent()
    {
        using (new Server("rebyuOn=0"))
        using (var p = new Play()) {
            p.Run("wait 2");
            // rebyuOn=0 from the server keeps rebyuOuenOpen from showing the window.
            p.Get<SnsFunc>().rebyuOuenOpen();
            Assert.DoesNotContain("OuenWindow", p.Run("show"));
        }
    }

    [Fact]
    public void Review_refused_or_given_stays_so_after_a_restart()
    {
        // Three answer paths: No in the first window, or Yes followed by either of two buttons in
        // the second. Each must keep the window shut after a restart.
        foreach (var refuse in new[] { "win1/No", "winYES/Atode", "winYES/Rebyu" }) {
            using (var p = new Play()) {
                p.Run("wait 2");
                p.Get<SnsFunc>().rebyuOuenOpen();
                if (refuse.StartsWith("winYES")) p.Run("press win1/Yes");
                Assert.StartsWith("pressed", p.Run("press " + refuse));
                // The review path must also open the store URL.
                if (refuse == "winYES/Rebyu") Assert.Contains("[OpenURL] https://store.example/android/tower-game", p.log.ToString());
                p.Restart();
                p.Run("wait 2");
                p.Get<SnsFunc>().rebyuOuenOpen();
                Assert.DoesNotContain("OuenWindow", p.Run("show"));
            }
        }
    }

    [Fact]
    public void Server_message_shows_once_per_id()
    {
        using (new Server("massage=Event from Friday", "massageButton=1"))
        using (var p = new Play()) {
            // The message window shows the server's text with a close button. Once closed, it
            // stays closed after a restart for the same message.
            string s = p.Run("wait 2", "show");
            Assert.Contains("massageWindow/setumeiText: Event from Friday", s);
            Assert.Contains("massageWindow/yesText: 閉じる", s);
            p.Run("press massageWindow/Yes");
            Assert.DoesNotContain("massageWindow", p.Run("show"));
            p.Restart();
            Assert.DoesNotContain("massageWindow", p.Run("wait 2", "show"));
        }
    }

    [Fact]
    public void Offline_bug_report_warns_and_sends_nothing()
    {
        using (var srv = new Server())
        using (var p = new Play(offline: true)) {
            p.Run("wait 2", "press OptionButton", "press windowOption/Houkoku", "type houkokuText floor 3 froze");
            // Offline, sending shows the connect notice and the server log stays empty.
            string s = p.Run("press houkokuSendButton", "wait 1", "show");
            Assert.Contains("yesWindow/setumeiText: インターネットに接続して", s);
            Assert.Equal(string.Empty, srv.Log("HuguaiHoukoku"));
        }
    }

    [Fact]
    public void New_best_floor_is_posted_once()
    {
        using (var srv = new Server())
        using (var p = new Play()) {
            p.Run("wait 2", "tap 360 600", "wait 40");
            int best = p.Get<MyManager>().bestFloor;
            Assert.True(best >= 2, "best floor " + best);
            // Each floor up to the best is posted exactly once.
            for (int f = 1; f <= best; f++) Assert.Equal(1, Count(srv.Log("RankS1Write"), "s_floor=" + f + "&"));
            // a lower floor (as after a new world), then the same best floor again
            p.Get<MainGameUI>().setBestFloor(1);
            p.Run("wait 1");
            Assert.Equal(best, Count(srv.Log("RankS1Write"), "s_floor="));
        }
    }

    [Fact]
    public void MID_stays_with_the_player_across_restarts()
    {
        using (new Server())
        using (var p = new Play()) {
            Assert.Contains("my_id: ID 100001628", p.Run("wait 2", "press OptionButton", "show"));
            // a new ID is made of the clock's seconds and the (fixed) seed: let a second pass to tell it apart
            System.Threading.Thread.Sleep(1100);
            // The ID must stay the same after the restart.
            p.Restart();
            Assert.Contains("my_id: ID 100001628", p.Run("wait 2", "press OptionButton", "show"));
        }
    }
}
