/*
 * Plays whole games through Play's text commands (wait, tap, press, down/up, show) and checks the
 * shop, the hero skills, the new world reset and the store by reading the lines that show prints
 * and the engine log. Each test builds its own Play in a using block, so the game quits and engine
 * exceptions are checked when the test ends. The helpers below climb to the shop, open the hero
 * list, or pull a single HUD line out of a show dump. Amounts a player would earn slowly are set
 * straight on MainParameMana.
 */
using System.Linq;
using Xunit;

/// <summary>The shop, the skills and the new world reset, and the rules they rest on.</summary>
public class SkillShopTests
{
    /// <summary>
    /// Path prefixes of the cloned list rows; the row index is appended, so Hero + "3" names the
    /// fourth hero row.
    /// </summary>
    const string Hero = "heroList/mask/contentView/row(Clone)#", Shop = "shopList/mask/contentView/row(Clone)#";

    // The tutorial unlocks the shop button at floor 5: a summoned hero climbs there in about a minute.
    static void ToShop(Play p)
    {
        // Each round waits 5 s, taps the field at 360,600 and presses ShopButton, stopping once
        // the printed result contains that Canvas/Bottom press; after 40 rounds, about 200 s of
        // game time, it gives up silently and the caller's asserts fail instead.
        for (int i = 0; i < 40 && !p.Run("wait 5", "tap 360 600", "press ShopButton").Contains("pressed Canvas/Bottom"); i++) { }
        // The last successful press leaves the shop list open, and this second lets it settle
        // before callers read or press its rows.
        p.Run("wait 1");
    }

    static string HeroList(Play p) => p.Run("press HeroButton", "wait 1", "show");

    /// <summary>
    /// The count is the last space-separated token of the SoldierTimes line; the default "wait 0"
    /// reads the current state without moving time on. A missing line gives "" and int.Parse
    /// throws.
    /// </summary>
    static int Soldiers(Play p, string wait = "wait 0") => int.Parse(Line(p.Run(wait, "show"), "HUD/SoldierTimes").Split(' ').Last());

    /// <summary>
    /// Matching path plus ": " keeps a longer sibling name from matching; the whole line is
    /// returned, prefix included, or "" when none matches.
    /// </summary>
    static string Line(string show, string path) => show.Split('\n').FirstOrDefault(l => l.Contains(path + ": ")) ?? "";

    [Fact]
    public void Shop_lists_its_rows_and_sells_the_ultimate_coin_for_crystals()
    {
        using (var p = new Play()) {
            ToShop(p);
            string s = p.Run("show");
            Assert.Contains(Shop + "0/textName: 究極コイン", s);
            Assert.Contains(Shop + "1/textName: 妖精召喚", s);
            Assert.Contains(Shop + "2/textName: スキル回復", s);
            Assert.Contains(Shop + "4/textName: ファイアソード", s);
            Assert.Contains(Shop + "4/buttonKounyuu2Obj/textKounyu2Cost: ¥120", s);
            // Ten crystals is exactly the price of the coin row, which is why a successful buy
            // leaves 0 and nine is one short in the test below.
            p.Get<MainParameMana>().setCrystalP(10);
            s = p.Run("wait 1", "press " + Shop + "0/buttonLVUP", "wait 3", "show");
            Assert.Contains("crystalText: 0", s);
            Assert.Contains("HUD/Coin: 10.0", s);
            Assert.Contains("[se] seBuy", p.log.ToString());
        }
    }

    [Fact]
    public void Hero_rush_summons_more_heroes_while_held_then_recovers()
    {
        using (var p = new Play()) {
            string s = p.Run("wait 5") + HeroList(p) + p.Run("press " + Hero + "3/buttonLVUP", "show");
            Assert.Contains(Hero + "3/textZyouken: 発動中 あと20秒", s);
            // Holding the field down for a second while the rush runs is what summons the extra
            // heroes.
            s = p.Run("press ListCloseButton", "down 360 600", "wait 1", "up", "show");
            string heroes = Line(s, "HUD/HeroTimes");
            // During the rush the cap after the slash is 11, against 1 at start, and the count
            // before it must pass 3.
            Assert.EndsWith("/11", heroes);
            Assert.True(int.Parse(heroes.Split(' ').Last().Split('/')[0]) > 3, heroes);
            // After the 20 s run the 600 s recovery starts; minutes left are shown rounded down,
            // so a few seconds under 600 reads as 9.
            s = p.Run("wait 20") + HeroList(p);
            Assert.Contains(Hero + "3/textZyouken: 回復中 あと9分", s);
            // Used again while recovering: nothing happens.
            s = p.Run("press " + Hero + "3/buttonLVUP", "show");
            Assert.Contains(Hero + "3/textZyouken: 回復中 あと9分", s);
        }
    }

    [Fact]
    public void New_world_goes_back_to_floor_1_with_item36_coins_and_the_fog()
    {
        using (var p = new Play()) {
            ToShop(p);
            // A soldier type hired and on the field when the world is left.
            p.Get<MainParameMana>().setCoinP(15);
            p.Run("press ShopButton", "press SoldierButton", "press soldierList/mask/contentView/row(Clone)#0/buttonLVUP", "press ListCloseButton");
            Assert.True(Soldiers(p, "wait 8") > 0);
            string s = HeroList(p);
            // The trailing newline makes this fail only for exactly floor 1, so the later check
            // that it is 1 proves a real reset.
            Assert.DoesNotContain("HUD/BestFloor: 1\n", s);
            // Row 5's value text is the coin count the reset will leave, compared with the HUD
            // after the fog at the next check.
            string coinAfter = Line(s, Hero + "5/textAtai").Split(": ").Last();
            s = p.Run("press " + Hero + "5/buttonLVUP", "show");
            Assert.Contains("yesNoWindow/setumeiText: 別世界へ行きますか？", s);
            p.Run("press yesNoWindow/Yes");
            Assert.True(p.Get<GameCamera>().startAnime.activeSelf);
            s = p.Run("wait 10") + HeroList(p);
            Assert.Contains("HUD/BestFloor: 1", s);
            Assert.Contains("HUD/Coin: " + coinAfter + "\n", s);
            Assert.Contains(Hero + "5/textGenzai: 別世界 : 1 |", s);
            // The soldiers left behind no longer count against their type's limit of 150.
            var myTimes = (int[])typeof(MyManager).GetField("myTimes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(p.Get<MyManager>());
            Assert.Equal(Soldiers(p), myTimes.Sum());
            s = p.Run("press ListCloseButton", "press OptionButton", "press Info", "wait 1", "show");
            // The Info answer's " | " separators become line breaks, and after one reset its last
            // entry must read 1.
            Assert.EndsWith("\n1", Line(s, "windowInfoAnsText").Split(": ").Last().Replace(" | ", "\n").TrimEnd());
        }
    }

    [Fact]
    public void Skill_cooldown_counts_the_time_away_first_off_the_run_then_off_the_recovery()
    {
        using (var p = new Play()) {
            p.Run("wait 5");
            HeroList(p);
            // Doping is row 1 and hero rush row 3; pausing before the save time is changed keeps
            // the clock from moving.
            p.Run("press " + Hero + "1/buttonLVUP", "press " + Hero + "3/buttonLVUP", "pause");
            // 190 s away: the last save time is set back as a real absence would leave it.
            var m = p.Get<MainParameMana>();
            m.setPto15Save(9, m.getNowTime() - 190);
            // Restart quits and starts again on the same save folder, so the cooldowns are worked
            // out from the stored times.
            p.Restart();
            string s = p.Run("wait 3", "press yesWindow/Yes") + HeroList(p);
            // doping: 30 s run + 300 s recovery - 190 s = 140 s left; hero rush: 20 + 600 - 190 = 430 s (less the few s played).
            Assert.Contains(Hero + "1/textZyouken: 回復中 あと2分", s);
            Assert.Contains(Hero + "3/textZyouken: 回復中 あと7分", s);
            // Row 2 was never used, so the absence leaves it ready.
            Assert.Contains(Hero + "2/textZyouken: 使用可能", s);
        }
    }

    [Fact]
    public void Shop_refuses_a_buy_one_crystal_short()
    {
        using (var p = new Play()) {
            ToShop(p);
            p.Get<MainParameMana>().setCrystalP(9);
            string coin = Line(p.Run("wait 3", "show"), "HUD/Coin");
            string s = p.Run("press " + Shop + "0/buttonLVUP", "show");
            Assert.Contains("yesWindow/setumeiText: クリスタルがたりません！", s);
            Assert.Contains("crystalText: 9", s);
            // A refused buy must leave the coin line exactly as it was.
            Assert.Equal(coin, Line(s, "HUD/Coin"));
            Assert.DoesNotContain("[se] seBuy", p.log.ToString());
        }
    }

    [Fact]
    public void Skill_recovery_costs_4_a_recovering_skill_and_frees_them_all()
    {
        using (var p = new Play()) {
            ToShop(p);
            p.Run("press ShopButton");
            HeroList(p);
            // Rows 1, 2 and 4 are used, row 3 is not, so recovery costs 3 × 4 = 12 crystals.
            p.Run("press " + Hero + "1/buttonLVUP", "press " + Hero + "2/buttonLVUP", "press " + Hero + "4/buttonLVUP", "press HeroButton", "press ShopButton", "wait 1");
            Assert.Contains(Shop + "2/textCost: 12", p.Run("show"));
            p.Get<MainParameMana>().setCrystalP(12);
            string s = p.Run("wait 1", "press " + Shop + "2/buttonLVUP", "wait 1", "show");
            Assert.Contains("crystalText: 0", s);
            // With nothing recovering any more, the price falls to 0.
            Assert.Contains(Shop + "2/textCost: 0", s);
            // Running skills run to their end, then are ready at once.
            s = p.Run("press ShopButton", "wait 1") + HeroList(p);
            Assert.Contains(Hero + "1/textZyouken: 発動中", s);
            s = p.Run("wait 60", "show");
            // Sixty seconds outlasts the longest run started here, and row 3 was never used.
            for (int i = 1; i <= 4; i++) Assert.Contains(Hero + i + "/textZyouken: 使用可能", s);
        }
    }

    [Fact]
    public void Store_refuses_an_unpaid_purchase_and_grants_a_paid_one()
    {
        using (var p = new Play()) {
            ToShop(p);
            // Row 4 is the single fire sword; with no test result set, the store reports unpaid.
            string s = p.Run("press " + Shop + "4/buttonKounyuu2Obj/buttonKounyu2", "wait 1", "show");
            Assert.Contains("[store] Purchase firesword1 -> unpaid", p.log.ToString());
            Assert.Contains("yesWindow/setumeiText: 購入できませんでした", s);
            Assert.Contains("攻撃力 : +0 →", Line(s, Shop + "4/textSetumei"));
            Assert.False(p.Get<GameCamera>().kakinLoadBackObj.activeSelf);
            // The purchase result is set on the type and outlives this test, so finally always
            // puts it back to unpaid.
            AppStore.SetTestPurchaseResult(true);
            try {
                // Yes closes the failure window; row 5 is the five-pack.
                s = p.Run("press yesWindow/Yes", "press " + Shop + "5/buttonKounyuu2Obj/buttonKounyu2", "wait 1", "show");
            } finally {
                AppStore.SetTestPurchaseResult(false);
            }
            Assert.Contains("[store] Purchase firesword5 -> paid (test)", p.log.ToString());
            Assert.Contains("takarabakoWindow/Title: アイテムを獲得しました！", s);
            // Five fire swords: the bonus the 5-pack promised (+120) is now the current one.
            Assert.Contains("攻撃力 : +120 →", Line(s, Shop + "4/textSetumei"));
        }
    }

    [Fact]
    public void New_world_stops_a_running_skill_but_keeps_its_recovery()
    {
        using (var p = new Play()) {
            p.Run("wait 5");
            HeroList(p);
            // The rush on row 3 is started, then row 5's new world is confirmed, and 10 s lets the
            // fog pass.
            p.Run("press " + Hero + "3/buttonLVUP", "press " + Hero + "5/buttonLVUP", "press yesNoWindow/Yes", "wait 10");
            string s = p.Run("down 360 600", "wait 1", "up", "show");
            // Holding the field now adds no hero and the cap is back to 1, so the rush was
            // stopped.
            Assert.Contains("HUD/HeroTimes: 1/1", s);
            Assert.Contains(Hero + "3/textZyouken: 回復中 あと9分", HeroList(p));
        }
    }

    [Fact]
    public void Fairy_summon_bought_during_mini_heroes_outlasts_the_skill()
    {
        using (var p = new Play()) {
            ToShop(p);
            p.Run("press ShopButton");
            HeroList(p);
            // Mini heroes on row 4 run for 50 of their 60 s before the fairies are bought.
            p.Run("press " + Hero + "4/buttonLVUP", "wait 50", "press HeroButton", "press ShopButton");
            p.Get<MainParameMana>().setCrystalP(10);
            // The skill's 60 s end 10 s after the buy; the fairies' own 60 s keep summoning.
            p.Run("wait 1", "press " + Shop + "1/buttonLVUP", "press ShopButton", "wait 15");
            int n = Soldiers(p);
            // More than 20 soldiers in 5 s after the skill ended shows the fairies still
            // summoning.
            Assert.True(Soldiers(p, "wait 5") > n + 20);
        }
    }

    [Fact]
    public void Mini_heroes_cannot_be_used_while_the_fairy_summon_runs()
    {
        using (var p = new Play()) {
            ToShop(p);
            p.Get<MainParameMana>().setCrystalP(10);
            p.Run("wait 1", "press " + Shop + "1/buttonLVUP", "press ShopButton");
            HeroList(p);
            // The trailing newline pins the label to the running text with no time left after it.
            Assert.Contains(Hero + "4/textZyouken: 発動中\n", p.Run("press " + Hero + "4/buttonLVUP", "show"));
            // The press started nothing: no run time and no recovery once the fairies are gone.
            Assert.Contains(Hero + "4/textZyouken: 使用可能", p.Run("wait 61", "show"));
        }
    }
}
