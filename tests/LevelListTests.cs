/*
 * Checks hero and soldier level-ups, the summon limit, the item list, the tutorial gates, restart
 * persistence, the Tani number format and ES2Load's defaults. Most of it runs UI commands through
 * Play and reads the shown text. H and S0 are the first rows of the hero and soldier lists. New
 * gives a Play after two game seconds, and Coins sets the coin total to an exact value. ToFloor5
 * buys strength and summons until floor 5, which several tests need to unlock the item and shop
 * buttons.
 */
using System.Linq;
using Xunit;

/// <summary>Hero and soldier levels, the item list, save and load, the tutorial and the rules under them: costs,
/// summon limit, Tani, ES2Load.</summary>
public class LevelListTests
{
    const string H = "heroList/mask/contentView/row(Clone)#0/", S0 = "soldierList/mask/contentView/row(Clone)#0/";

    static Play New() { var p = new Play(); p.Run("wait 2"); return p; }

    /// <summary>
    /// setCoinP takes a change, so the difference from the current coins is passed. Coins(p, 15)
    /// leaves exactly 15 whatever was there before.
    /// </summary>
    static void Coins(Play p, double c) { var m = p.Get<MainParameMana>(); m.setCoinP(c - m.coin); }

    /// <summary>A strong hero and a soldier, twelve heroes summoned, until floor 5 is reached.</summary>
    static void ToFloor5(Play p)
    {
        // 5e12 coins pay for both hundred-level buys, and the twelve center taps summon heroes.
        Coins(p, 5e12);
        p.Run("press HeroButton", "press " + H + "buttonLVUP100", "press SoldierButton", "press " + S0 + "buttonLVUP100", "press ListCloseButton");
        for (int i = 0; i < 12; i++) p.Run("tap 360 600", "wait 0.5");
        // Waits at most 24 × 5 = 120 game seconds for floor 5; the assertion fails if it is not
        // reached.
        for (int i = 0; i < 24 && p.Get<EnemyFloorManager>().activeFloorMax < 5; i++) p.Run("wait 5");
        Assert.True(p.Get<EnemyFloorManager>().activeFloorMax >= 5);
    }

    [Fact]
    public void Hero_level_up_spends_coins_and_raises_lv_hp_atk()
    {
        using (var p = New()) {
            var ui = p.Get<MainGameUI>();
            string s = p.Run("press HeroButton", "wait 1.2", "show");
            Assert.Contains(H + "textLV: LV 1", s);
            Assert.Contains(H + "textHP: 40", s);
            Assert.Contains(H + "textATK: 10", s);
            Assert.Contains(H + "textCost: 10", s);
            Assert.True(ui.heroBikkuri.activeSelf); // 11 coins at the start
            s = p.Run("press " + H + "buttonLVUP", "wait 1.2", "show");
            Assert.Contains(H + "textLV: LV 2", s);
            Assert.Contains(H + "textHP: 44", s);
            Assert.Contains(H + "textATK: 11", s);
            Assert.Contains(H + "textCost: 11", s); // 10 × 1.14
            // 11 coins at the start minus the cost of 10 leave 1 coin.
            Assert.Contains("HUD/Coin: 1\n", s);
            Assert.Contains("[se] seBuy", p.log.ToString());
            // With 1 coin left the next level (11) is not affordable, so the hero list's mark goes
            // off.
            Assert.False(ui.heroBikkuri.activeSelf);
        }
    }

    [Fact]
    public void Hero_x10_costs_the_sum_of_ten_and_is_refused_as_a_whole()
    {
        using (var p = New()) {
            Coins(p, 187); // one short of 10+11+12+14+16+19+21+25+28+32
            string s = p.Run("press HeroButton", "wait 0.5", "show");
            Assert.Contains(H + "textLVUP10: x10 | 188", s);
            s = p.Run("press " + H + "buttonLVUP10", "show"); // the greyed button still answers
            Assert.Contains("keikokuText: コインがたりません！", s);
            Assert.Contains(H + "textLV: LV 1", s);
            // The x10 buy is refused as a whole: the level stays at 1 and all 187 coins remain.
            Assert.Equal(187, p.Get<MainParameMana>().coin);
            // One more coin makes exactly 188, and the x10 buy then spends all of it to reach LV
            // 11.
            p.Get<MainParameMana>().setCoinP(1);
            s = p.Run("wait 0.5", "press " + H + "buttonLVUP10", "show");
            Assert.Contains(H + "textLV: LV 11", s);
            Assert.Equal(0, p.Get<MainParameMana>().coin);
        }
    }

    [Fact]
    public void Summon_limit_follows_the_hero_level()
    {
        using (var p = New()) {
            Coins(p, 1e20);
            p.Run("press HeroButton");
            // Up presses the named button n times and returns the show text. Levels carry over
            // between calls, so the three asserts read LV 5, 8 and 9.
            string Up(string b, int n) { for (int i = 0; i < n; i++) p.Run("press " + H + b); return p.Run("show"); }
            Assert.Contains("HeroTimes: 0/5", Up("buttonLVUP", 4));   // LV 5: one a level
            Assert.Contains("HeroTimes: 0/5", Up("buttonLVUP", 3));   // LV 8
            Assert.Contains("HeroTimes: 0/6", Up("buttonLVUP", 1));   // LV 9: then one every 4 levels
        }
    }

    [Fact]
    public void Soldier_hire_spawn_and_details_panel()
    {
        using (var p = New()) {
            // 15 coins hire exactly the first soldier type. The hire moves the row to LV 1 and
            // offers the next type in row 1.
            Coins(p, 15);
            string s = p.Run("press SoldierButton", "wait 0.5", "show");
            Assert.Contains(S0 + "textLvUpTitle: 雇う", s);
            Assert.Contains(S0 + "textCost: 15", s);
            Assert.DoesNotContain("row(Clone)#1/textName", s);
            s = p.Run("press " + S0 + "buttonLVUP", "wait 0.5", "show");
            Assert.Contains(S0 + "textLV: LV 1", s);
            Assert.Contains("soldierList/mask/contentView/row(Clone)#1/textName: 弓兵", s); // the next type is offered
            Assert.Equal(0, p.Get<MainParameMana>().coin);
            // The soldier count is no longer 0 four seconds after the list closes, so the hired
            // soldier has spawned.
            Assert.DoesNotContain("SoldierTimes: 0", p.Run("press ListCloseButton", "wait 4", "show"));
            Coins(p, 1000);
            // Tapping the icon opens the details panel. Its own level-up button also updates the
            // list row, and buttonSyousai closes the panel.
            s = p.Run("press SoldierButton", "press " + S0 + "imageIcon", "press syousaiSoldier/buttonLVUP", "wait 0.5", "show");
            Assert.Contains("syousaiSoldier/textLV: LV 2", s);
            Assert.Contains(S0 + "textLV: LV 2", s);
            p.Run("press syousaiSoldier/buttonSyousai");
            Assert.DoesNotContain("syousaiSoldier/", p.Run("show"));
        }
    }

    [Fact]
    public void Soldier_type_needs_the_one_before_and_is_refused_when_short()
    {
        using (var p = New()) {
            var pm = p.Get<ParameMane>();
            Coins(p, 1e6);
            Assert.False(pm.myLvUp(1, 1)); // type 0 not hired yet
            Assert.Equal(0, pm.lvMy[1]);
            Coins(p, 272); // ten steps of type 0: 15, 16, 18, ...
            string s = p.Run("press SoldierButton", "wait 0.5", "show");
            Assert.Contains(S0 + "textLVUP10: x10 | 272", s);
            s = p.Run("press " + S0 + "buttonLVUP10", "wait 0.5", "show");
            Assert.Contains(S0 + "textLV: LV 10", s);
            Assert.Equal(0, p.Get<MainParameMana>().coin);
            // One coin less than what getMyLvUpCost(0, 1) returns is refused with the
            // short-of-coins warning, and the level stays at 10.
            Coins(p, pm.getMyLvUpCost(0, 1) - 1);
            s = p.Run("press " + S0 + "buttonLVUP", "show");
            Assert.Contains("keikokuText: コインがたりません！", s);
            Assert.Contains(S0 + "textLV: LV 10", s);
            Coins(p, 1e6);
            // With type 0 hired, type 1 can now level up.
            Assert.True(pm.myLvUp(1, 1));
        }
    }

    [Fact]
    public void Soldier_switched_off_stops_spawning_also_after_a_restart()
    {
        using (var p = New()) {
            Coins(p, 15);
            // The soldier is hired and then switched off before the list closes, so none should
            // spawn.
            p.Run("press SoldierButton", "press " + S0 + "buttonLVUP", "press " + S0 + "buttonOnOff", "press ListCloseButton");
            Assert.Contains("SoldierTimes: 0", p.Run("wait 30", "show"));
            // The off switch is saved: after Restart, 30 seconds still spawn none, and switching
            // it on again spawns within 10 seconds.
            p.Restart();
            Assert.Contains("SoldierTimes: 0", p.Run("wait 30", "show"));
            p.Run("press SoldierButton", "press " + S0 + "buttonOnOff", "press ListCloseButton");
            Assert.DoesNotContain("SoldierTimes: 0", p.Run("wait 10", "show"));
        }
    }

    [Fact]
    public void Item_list_rows_and_the_question_window()
    {
        using (var p = New()) {
            ToFloor5(p);
            var k = p.Get<KakeraParameMane>();
            // Item 1 twice and item 2 once give item 1 at 2LV with its +55% line, item 2 at 1LV,
            // and a total of 3.
            k.getItemIDFromItemID(1);
            k.getItemIDFromItemID(1);
            k.getItemIDFromItemID(2);
            string s = p.Run("press ItemButton", "wait 1", "show");
            Assert.Contains("kakeraList/mask/contentView/row(Clone)#0/textName: 命のかけら 2LV", s);
            Assert.Contains("kakeraList/mask/contentView/row(Clone)#0/textSetumei: 勇者と兵士の体力が上がる | +55%", s);
            Assert.Contains("kakeraList/mask/contentView/row(Clone)#1/textName: 力のかけら 1LV", s);
            Assert.Contains("kakeraList/textSum: 獲得アイテム : 3", s);
            // The question button replaces the list with the item help in the yes window; Yes
            // closes it.
            s = p.Run("press itemHatenaButton", "show");
            Assert.Contains("yesWindow/titleText: 装備アイテム", s);
            Assert.Contains("yesWindow/setumeiText: ボスの階で敵を倒すと宝箱が出て", s);
            Assert.DoesNotContain("kakeraList/", s);
            p.Run("press yesWindow/Yes");
            Assert.DoesNotContain("yesWindow/", p.Run("show"));
        }
    }

    [Fact]
    public void Tutorial_hints_and_the_locked_bottom_buttons()
    {
        using (var p = New()) {
            var t = p.Get<TutorialManager>();
            Assert.Contains("へようこそ！", p.Run("show"));
            Assert.DoesNotContain("ItemButton", p.Run("buttons"));
            p.Run("tap 360 600");
            // Waits up to 30 seconds for floor 2, where the level-up hint appears.
            for (int i = 0; i < 30 && p.Get<EnemyFloorManager>().activeFloorMax < 2; i++) p.Run("wait 1");
            Assert.Contains("Tutorial/objText: 勇者をレベルアップしよう！", p.Run("wait 0.2", "show"));
            // 10 coins pay for exactly one hero level-up.
            Coins(p, 10);
            p.Run("press HeroButton", "press " + H + "buttonLVUP", "press ListCloseButton", "wait 0.2");
            Assert.Equal(-9999f, t.objRT.position.x); // no hint while a soldier is not affordable
            // 15 coins make a soldier affordable, which brings the soldier hint back.
            Coins(p, 15);
            Assert.Contains("Tutorial/objText: 兵士を獲得しよう！", p.Run("wait 0.2", "show"));
            p.Run("press SoldierButton", "press " + S0 + "buttonLVUP", "press ListCloseButton", "wait 0.2");
            Assert.Equal(-9999f, t.objRT.position.x); // hint hidden
            // Below floor 5 the item and shop buttons stay locked. ToFloor5 unlocks both and ends
            // the tutorial.
            Assert.True(p.Get<EnemyFloorManager>().activeFloorMax < 5);
            string b = p.Run("buttons");
            Assert.DoesNotContain("ItemButton", b);
            Assert.DoesNotContain("ShopButton", b);
            ToFloor5(p);
            b = p.Run("wait 0.2", "buttons");
            Assert.Contains("Bottom/ItemButton", b);
            Assert.Contains("Bottom/ShopButton", b);
            Assert.DoesNotContain("Tutorial/", p.Run("show"));
        }
    }

    [Fact]
    public void Restart_restores_coins_crystals_floor_levels_items_units_and_camera()
    {
        using (var p = New()) {
            ToFloor5(p);
            p.Get<MainParameMana>().setCrystalP(50);
            p.Get<KakeraParameMane>().getItemIDFromItemID(1);
            // The drag moves the camera off its start position, so the restart must restore it
            // too.
            p.Run("down 360 300", "move 360 250", "move 360 200", "move 360 150", "up", "wait 3");
            // Hud keeps only the HUD lines and the camera line, so the before and after texts
            // compare only those.
            string Hud(string s) => string.Join("\n", s.Split('\n').Where(l => l.Contains("HUD/") || l.StartsWith("camera:")));
            string before = Hud(p.Run("show"));
            Assert.DoesNotContain("camera: 0 70", before);
            // 12 summoned against a limit of 29 at hero LV 101.
            Assert.Contains("HeroTimes: 12/29", before);
            p.Restart();
            Assert.Equal(before, Hud(p.Run("show")));
            // LV 101 is the starting level 1 plus the hundred bought in ToFloor5.
            Assert.Contains(H + "textLV: LV 101", p.Run("press HeroButton", "wait 0.5", "show"));
            Assert.Contains(S0 + "textLV: LV 100", p.Run("press SoldierButton", "wait 0.5", "show"));
            Assert.Contains("row(Clone)#0/textName: 命のかけら 1LV", p.Run("press ItemButton", "wait 1", "show"));
            Assert.Contains("crystalText: 50", p.Run("press ShopButton", "wait 2", "show"));
        }
    }

    [Fact]
    public void Tani_cuts_to_four_digits_with_units()
    {
        // Below 10000 the value is cut to a whole number (0.7 → 0, 9999.9 → 9999). Above that it
        // is divided into the unit and cut to at most four digits: 12345 → 1.234万, 12345678 →
        // 1234万. The sign is kept, and past the largest unit the number grows on (1e52 → 10000極).
        Assert.Equal("0", L.Tani(0.7));
        Assert.Equal("9999", L.Tani(9999.9));
        Assert.Equal("1万", L.Tani(10000));
        Assert.Equal("1.1万", L.Tani(11000));
        Assert.Equal("1.234万", L.Tani(12345));
        Assert.Equal("1234万", L.Tani(12345678));
        Assert.Equal("9999万", L.Tani(99999999));
        Assert.Equal("1.234億", L.Tani(123456789));
        Assert.Equal("1兆", L.Tani(1e12));
        Assert.Equal("-1.234万", L.Tani(-12345));
        Assert.Equal("10000極", L.Tani(1e52));
        Assert.Equal("勇者", L.g("勇者"));
    }

    [Fact]
    public void ES2Load_missing_and_short_keys()
    {
        using (var p = new Play()) {
            // A missing key gives the passed default for a scalar, a zero-filled array of the
            // asked length, or null when that length is 0.
            Assert.Equal(5, ES2Load.LoadInt(5, "t_none"));
            Assert.Equal(new int[3], ES2Load.LoadIntArray(3, "t_none"));
            Assert.Null(ES2Load.LoadIntArray(0, "t_none"));
            Assert.Equal(new string[2], ES2Load.LoadStringArray(2, "t_none"));
            ES2Load.Save(new[] { 1, 2 }, "t_arr");
            // A saved shorter array is padded with zeros to the asked length, while a smaller
            // asked length returns the whole saved array.
            Assert.Equal(new[] { 1, 2, 0, 0 }, ES2Load.LoadIntArray(4, "t_arr"));
            Assert.Equal(new[] { 1, 2 }, ES2Load.LoadIntArray(1, "t_arr"));
            // With the key missing, the fourth argument comes back; a stored 0.0 wins over both
            // the first argument and that fallback.
            Assert.Equal(-999999, ES2Load.LoadDouble(0, "t_coin", true, -999999));
            ES2Load.Save(0.0, "t_coin");
            Assert.Equal(0, ES2Load.LoadDouble(7, "t_coin", true, -999999));
        }
    }
}
