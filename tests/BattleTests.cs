/*
 * Plays the tower game through a Play session that is driven by text commands: waits, taps at
 * screen points, presses of named UI paths, pointer down/move/up gestures, and a "show" dump of
 * the UI as "path: value" lines. The helpers read that dump, or they query live components:
 * Get<T>() for single managers, and FindObjectsOfType for heroes, soldiers and enemies that are
 * switched on. Strong and Climb set a test up by buying hero levels with injected coins and then
 * waiting until enough floors are open. Each test owns its Play in a using block, and Restart
 * checks which state survives a new start.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

/// <summary>
/// Summoning by tapping, battle and climb, scrolling the tower, item drops, the gold chest and sealed floors,
/// and the rules they rest on.
/// </summary>
public class BattleTests
{
    /// <summary>
    /// Prefix of a hero list row in the dump; callers append the row index and a child name, as in
    /// Hero + "0/textATK".
    /// </summary>
    const string Hero = "heroList/mask/contentView/row(Clone)#";

    /// <summary>
    /// Takes the first line containing path + ": " and falls back to "", so a missing element
    /// yields an empty value instead of an exception.
    /// </summary>
    static string Line(string show, string path) => show.Split('\n').FirstOrDefault(l => l.Contains(path + ": ")) ?? "";

    /// <summary>
    /// Runs a fresh "show" on each call and keeps the text after the last ": ", so "HUD/Coin: 14"
    /// gives "14".
    /// </summary>
    static string Hud(Play p, string f) => Line(p.Run("show"), "HUD/" + f).Split(": ").Last();

    static float CameraY(Play p) => p.r.scene.camera.transform.position.y;

    /// <summary>
    /// Uses activeInHierarchy, so a chest whose parent is inactive counts as absent.
    /// </summary>
    static bool Chest(Play p, bool gold = false) =>
        (gold ? p.Get<MainGameUI>().goldTakarabakoObjC : p.Get<MainGameUI>().takarabakoObjC).gameObject.activeInHierarchy;

    /// <summary>
    /// Objects that still exist but are switched off or inactive are left out, so a fallen hero
    /// drops out of the result.
    /// </summary>
    static My[] Units(Play p) => UnityEngine.Object.FindObjectsOfType<My>().Where(m => m.on && m.gameObject.activeSelf).ToArray();

    /// <summary>
    /// The floor argument is a zero-based index: Enemies(p, 0) is the floor shown as 1.
    /// </summary>
    static Enemy[] Enemies(Play p, int floor) => UnityEngine.Object.FindObjectsOfType<Enemy>().Where(e => e.on && e.gameObject.activeSelf && e.floor == floor).ToArray();

    /// <summary>The hero levelled to 201 with the game's own coins, then the heroes summoned on floor 1.</summary>
    static void Strong(Play p, int taps)
    {
        p.Run("wait 3");
        p.Get<MainParameMana>().setCoinP(1e15);
        // Starting from level 1, two presses of the 100-level button give 1 + 100 + 100 = 201; the
        // list is closed before the taps that follow.
        p.Run("press HeroButton", "press " + Hero + "0/buttonLVUP100", "press " + Hero + "0/buttonLVUP100", "press ListCloseButton");
        for (int i = 0; i < taps; i++) p.Run("tap 360 600", "wait 0.3");
    }

    /// <summary>Plays until the top open floor (shown number) is reached.</summary>
    static void Climb(Play p, int openFloors)
    {
        var efm = p.Get<EnemyFloorManager>();
        // Polls at most 400 waits of 2, and the assert below reports the floor that was reached if
        // the limit runs out.
        for (int i = 0; i < 400 && efm.activeFloorMax < openFloors; i++) p.Run("wait 2");
        Assert.True(efm.activeFloorMax >= openFloors, "open floors " + efm.activeFloorMax);
    }

    /// <summary>"18.99億" as a number of 億 (or plain), enough to compare two values of one size.</summary>
    static double Num(string s) => double.Parse(new string(s.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()), CultureInfo.InvariantCulture);

    [Fact]
    public void A_tap_on_the_tower_summons_a_hero_on_floor_1()
    {
        using (var p = new Play()) {
            p.Run("wait 3", "tap 360 600");
            // HeroTimes reads summoned/limit.
            Assert.Equal("1/1", Hud(p, "HeroTimes"));
            Assert.Contains("[se] seSyoukan", p.log.ToString());
            var hero = Assert.Single(Units(p));
            // The hero has myID -1, and soldiers have myID of 0 or more, which is how the later
            // test picks out the soldier.
            Assert.Equal(-1, hero.myID);
            Assert.Equal(0, hero.currentFloorNum);
            // Floors are 128 world units tall, so floor 1 spans y 0 to 128.
            Assert.InRange(hero.transform.position.y, 0f, 128f);
        }
    }

    [Fact]
    public void A_hero_beats_the_floors_earns_coins_and_climbs()
    {
        using (var p = new Play()) {
            p.Run("wait 3", "tap 360 600", "wait 5");
            // Floor 1's two enemies pay ceil(1) + ceil(1.2) on top of the 11 coins of a new game; floor 2 opens.
            Assert.Equal("14", Hud(p, "Coin"));
            // Clearing floor 1 opens shown floor 2; its three enemies sit at index 1, and index 0
            // is empty.
            Assert.Equal(2, p.Get<EnemyFloorManager>().activeFloorMax);
            Assert.Empty(Enemies(p, 0));
            Assert.Equal(3, Enemies(p, 1).Length);
            p.Run("wait 55");
            Assert.True(int.Parse(Hud(p, "BestFloor")) >= 5);
            Assert.True(Units(p)[0].currentFloorNum >= 4);
        }
    }

    [Fact]
    public void Enemies_grow_with_the_floor_and_every_tenth_floor_has_a_boss()
    {
        using (var p = new Play()) {
            p.Run("wait 3");
            var first = Enemies(p, 0).OrderBy(e => e.hp).ToArray();
            Assert.Equal(new double[] { 7, 9 }, first.Select(e => e.hp));
            Assert.Equal(new double[] { 1, 2 }, first.Select(e => e.coin));
            Assert.Equal(0.8, first[0].atk, 6);
            Strong(p, 1);
            // Floor 10 opens only after floor 9 is cleared, so its enemies are all still standing.
            Climb(p, 10);
            // Floor 10 (index 9): two common enemies and a boss, k = 2, ×5 hp, ×2.5 atk, ×5 coins.
            var tenth = Enemies(p, 9);
            Assert.Equal(3, tenth.Length);
            // Only the boss is scaled up, so a localScale.x above 1 identifies it.
            var boss = Assert.Single(tenth, e => e.transform.localScale.x > 1);
            // Worked through: 7 × 1.14^9 ≈ 22.76, × 1.4 × 5 ≈ 159.3, so the boss has 160 hp; the
            // coins are ceil(3.004 × 1.4 × 5) = 22.
            Assert.Equal(Math.Ceiling(7 * Math.Pow(1.14, 9) * 1.4 * 5), boss.hp);
            Assert.Equal(0.8 * Math.Pow(1.13, 9) * 1.2 * 2.5, boss.atk, 6);
            Assert.Equal(Math.Ceiling(Math.Pow(1.13, 9) * 1.4 * 5), boss.coin);
        }
    }

    [Fact]
    public void Summon_limit_refuses_a_second_hero_and_a_dead_hero_frees_its_slot()
    {
        using (var p = new Play()) {
            p.Run("wait 3", "tap 360 600", "tap 360 600");
            // The refused second tap leaves this warning, and the count stays at 1/1.
            Assert.Equal("召喚レベルがたりません！", Hud(p, "keikokuText"));
            Assert.Equal("1/1", Hud(p, "HeroTimes"));
            Assert.Single(Units(p));
            // A hero of level 1 falls around floor 9.
            for (int i = 0; i < 100 && Hud(p, "HeroTimes") != "0/1"; i++) p.Run("wait 2");
            Assert.Equal("0/1", Hud(p, "HeroTimes"));
            Assert.Empty(Units(p));
            p.Run("wait 3", "tap 360 600");
            Assert.Equal("1/1", Hud(p, "HeroTimes"));
        }
    }

    [Fact]
    public void A_tap_beside_the_tower_or_on_an_unopened_floor_summons_nothing()
    {
        using (var p = new Play()) {
            // x 100 is world x -260, outside -170..170; y 720 is world y 150, floor 2, not yet open.
            p.Run("wait 3", "tap 100 600", "tap 360 720");
            Assert.Equal("0/1", Hud(p, "HeroTimes"));
            Assert.Empty(Units(p));
            // A tap on floor 1 over the tower still works, so the two refusals above came from
            // where they were aimed.
            p.Run("tap 360 600");
            Assert.Equal("1/1", Hud(p, "HeroTimes"));
        }
    }

    [Fact]
    public void Drag_flick_and_double_tap_near_the_top_scroll_the_camera()
    {
        using (var p = new Play()) {
            p.Run("wait 3", "tap 360 600", "wait 60");
            int best = p.Get<MyManager>().bestFloor;
            Assert.True(best >= 5);
            // The finger goes down 120 px: the view climbs as much, then the flick carries it on.
            p.Run("down 100 700", "move 100 660", "move 100 620", "move 100 580");
            // The camera starts at y 70, and the 120 px drag adds 120, which gives 190.
            Assert.Equal(190f, CameraY(p));
            p.Run("up", "wait 2");
            // The flick carries the view beyond 190, but the view stays below the best floor's
            // top.
            Assert.InRange(CameraY(p), 300f, best * 128 - 1);
            // Back down to the bottom, then a double tap high on the screen jumps to the best floor.
            p.Run("down 100 300", "move 100 700", "move 100 1100", "up", "wait 2");
            // A long downward drag clamps the view at the bottom limit of 70.
            Assert.Equal(70f, CameraY(p));
            p.Run("tap 100 1000", "tap 100 1000", "wait 1");
            // The double tap lands the camera exactly on bestFloor × 128.
            Assert.Equal(p.Get<MyManager>().bestFloor * 128f, CameraY(p));
        }
    }

    [Fact]
    public void On_a_phone_the_pointer_is_a_touch_that_drags_and_double_taps()
    {
        using (var p = new Play(platform: UnityEngine.RuntimePlatform.Android)) {
            p.Run("wait 3", "tap 360 600", "wait 60");
            // A touch scrolls only once it has gone 16 px: the first 40 of the 120 px only make it a drag.
            p.Run("down 100 700", "move 100 660", "move 100 620", "move 100 580");
            // Only 80 of the 120 px scroll: 70 + 80 = 150.
            Assert.Equal(150f, CameraY(p));
            p.Run("up", "down 100 300", "move 100 700", "move 100 1100", "up", "wait 2");
            Assert.Equal(70f, CameraY(p));
            p.Run("tap 100 1000", "tap 100 1000", "wait 1");
            Assert.Equal(p.Get<MyManager>().bestFloor * 128f, CameraY(p));
        }
    }

    [Fact]
    public void Camera_stays_between_70_and_the_best_floor()
    {
        using (var p = new Play()) {
            p.Run("wait 3", "down 100 600", "move 100 700", "move 100 800", "up", "wait 2");
            // Dragging the view below the bottom is clamped at 70.
            Assert.Equal(70f, CameraY(p));
            p.Run("down 100 1000", "move 100 800", "move 100 600", "move 100 400", "up", "wait 2");
            // With no hero summoned, the best floor is 1, so a 600 px upward scroll is clamped at
            // 1 × 128.
            Assert.Equal(128f, CameraY(p));
            p.Run("tap 100 1000", "tap 100 1000", "wait 1");
            // The double tap's target equals the limit already reached, so the view does not move.
            Assert.Equal(128f, CameraY(p));
        }
    }

    [Fact]
    public void A_cleared_boss_floor_drops_a_chest_and_its_item_takes_effect()
    {
        using (var p = new Play()) {
            Strong(p, 1);
            Climb(p, 10);
            // Floor 10 is open but not yet cleared, so there is no chest; once floor 11 opens, the
            // boss floor has been cleared.
            Assert.False(Chest(p));
            Climb(p, 11);
            Assert.True(Chest(p));
            string s = p.Run("press takarabako", "show");
            Assert.Contains("takarabakoWindow/Title: アイテムを獲得しました！", s);
            Assert.Contains("takarabakoWindow/Window1/Name: 魔法のランプ 1LV", s);
            Assert.Contains("takarabakoWindow/Window2/Setumei: 別世界へ行った時、ランプからアイテムが出る（最上階100階から） | ", s);
            Assert.False(Chest(p));
            // Taking the chest sets item 44, the lamp shown in the window, to level 1.
            Assert.Equal(1, p.Get<KakeraParameMane>().getDataFromItemID(44).lv);
            p.Run("press takarabakoWindow/Close");
            // Floor 20's drop: 力のかけら raises the hero's attack.
            Climb(p, 21);
            string atk = Line(p.Run("press HeroButton", "show"), Hero + "0/textATK").Split(": ").Last();
            s = p.Run("press ListCloseButton", "press takarabako", "show");
            Assert.Contains("Name: 力のかけら 1LV", s);
            Assert.Contains("Setumei: 勇者と兵士の攻撃力が上がる | +", s);
            string atk2 = Line(p.Run("press takarabakoWindow/Close", "press HeroButton", "show"), Hero + "0/textATK").Split(": ").Last();
            // Both numbers come from one dump format, so the leading digits must rise by more than
            // a fifth.
            Assert.True(Num(atk2) > Num(atk) * 1.2, atk + " -> " + atk2);
        }
    }

    [Fact]
    public void A_boss_floor_drops_its_item_only_once()
    {
        using (var p = new Play()) {
            Strong(p, 1);
            Climb(p, 11);
            p.Run("press takarabako", "press takarabakoWindow/Close");
            p.Restart();
            // Row 5's button, confirmed with Yes, sends the game to a new world, and the best
            // floor resets to 1.
            p.Run("wait 3", "press HeroButton", "press " + Hero + "5/buttonLVUP", "press yesNoWindow/Yes", "wait 10");
            Assert.Equal("1", Hud(p, "BestFloor"));
            // The new world's quest notice, then the hero levelled again.
            p.Run("press kuesutoStartWindow/Button");
            Strong(p, 1);
            Climb(p, 12);
            // Floor 10's boss is beaten again here, yet no chest appears, because the drop taken
            // before the restart is remembered.
            Assert.False(Chest(p));
        }
    }

    [Fact]
    public void The_gold_chest_offers_three_items_and_grants_the_picked_one()
    {
        using (var p = new Play()) {
            Strong(p, 1);
            var mm = p.Get<MyManager>();
            Climb(p, 51);
            Assert.False(Chest(p, true));
            // Gold floor 50 (index 49) counts once the best floor is two above it.
            Climb(p, 52);
            // Waits up to 10 more for the best floor to reach 51, which is two above gold index
            // 49.
            for (int i = 0; i < 10 && mm.bestFloor < 51; i++) p.Run("wait 1");
            Assert.True(Chest(p, true));
            p.Run("press goldTakarabako");
            var w = p.Get<GoldItemGetWindow>();
            int[] ids = { w.item1.itemID, w.item2.itemID, w.item3.itemID };
            // The three offered items are distinct.
            Assert.Equal(3, ids.Distinct().Count());
            var kakera = p.Get<KakeraParameMane>();
            int lv = kakera.getDataFromItemID(ids[0]).lv;
            // Picking the first slot grants ids[0] and raises its level by one.
            string s = p.Run("press Item1", "show");
            Assert.Contains("takarabakoWindow/Title: アイテムを獲得しました！", s);
            Assert.Contains("Name: " + kakera.getDataFromItemID(ids[0]).name, s);
            Assert.Equal(lv + 1, kakera.getDataFromItemID(ids[0]).lv);
            Assert.False(Chest(p, true));
            // getBfo25(9) holds 49 after the claim and still does after Restart, and the gold
            // chest stays closed.
            Assert.Equal(49, mm.getBfo25(9));
            p.Restart();
            p.Run("wait 3");
            Assert.Equal(49, p.Get<MyManager>().getBfo25(9));
            Assert.False(Chest(p, true));
        }
    }

    [Fact]
    public void The_seal_window_keeps_the_top_floors_and_the_hud_counts_the_sealed()
    {
        using (var p = new Play()) {
            p.Run("wait 3", "tap 360 600", "wait 60");
            var efm = p.Get<EnemyFloorManager>();
            var mm = p.Get<MyManager>();
            string s = p.Run("press HuinOptionButton", "show");
            Assert.Contains("autoHuinOpWindow/titleText: 自動封印", s);
            // Before a choice is made, nothing is sealed.
            Assert.Contains("autoHuinOpWindow/nowText: 自動封印しない | 封印 : 0", s);
            s = p.Run("press button3", "show");
            // Keeping the top three floors seals everything below them. For example, with a top of
            // 7, min is 4: four floors are sealed, HuinTimes reads 4, and index 3 has no enemies.
            int min = Math.Max(efm.activeFloorMax, mm.bestFloor) - 3;
            Assert.True(min >= 2);
            Assert.Equal(min, efm.activeFloorMin);
            Assert.Contains("autoHuinOpWindow/nowText: 上の3階を残す | 封印 : " + min, s);
            Assert.Contains("HUD/HuinTimes: " + min + "\n", s);
            Assert.Empty(Enemies(p, min - 1));
            p.Run("press buttonClose");
            // Closing removes the window from the dump entirely.
            Assert.DoesNotContain("autoHuinOpWindow", p.Run("show"));
            p.Restart();
            p.Run("wait 1");
            // The seal line survives a restart; buttonOff then clears the count to 0.
            Assert.Equal(min, p.Get<EnemyFloorManager>().activeFloorMin);
            p.Run("press HuinOptionButton", "press buttonOff", "press buttonClose");
            Assert.Equal("0", Hud(p, "HuinTimes"));
        }
    }

    [Fact]
    public void Below_the_seal_no_hero_is_summoned_and_soldiers_start_on_the_sealed_line()
    {
        using (var p = new Play()) {
            p.Run("wait 3", "tap 360 600", "wait 60", "press HuinOptionButton", "press button3", "press buttonClose");
            int min = p.Get<EnemyFloorManager>().activeFloorMin;
            Assert.True(min >= 2);
            p.Run("wait 1", "tap 360 600");
            // Floor 1 is now sealed, so the tap there is refused with this warning.
            Assert.Equal("封印した階には召喚できませ！", Hud(p, "keikokuText"));
            // 1000 coins are enough for the first soldier level-up.
            p.Get<MainParameMana>().setCoinP(1000);
            p.Run("press SoldierButton", "press soldierList/mask/contentView/row(Clone)#0/buttonLVUP", "press ListCloseButton");
            // The first soldier, as it appears (it climbs on from there).
            for (int i = 0; i < 40 && !Units(p).Any(m => m.myID >= 0); i++) p.Run("wait 0.25");
            var soldier = Units(p).First(m => m.myID >= 0);
            // The soldier appears on index min, the lowest unsealed floor, inside its 128-unit
            // band.
            Assert.Equal(min, soldier.currentFloorNum);
            Assert.InRange(soldier.transform.position.y, min * 128f, min * 128f + 128);
        }
    }
}
