/*
 * Starts a fresh game and checks that the fog object is active at first, then after 3 s it is gone
 * and the HUD shows 11 coins, floor 1, the hero cap, zero counters and the welcome text.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void Start_shows_the_hud_and_the_welcome_once_the_fog_has_cleared()
    {
        using (var p = new Play()) {
            var fog = p.Get<GameCamera>().startAnime;
            Assert.True(fog.activeSelf);
            string s = p.Run("wait 3", "show");
            Assert.False(fog.activeSelf);
            Assert.Contains("Canvas/HUD/Coin: 11", s);
            Assert.Contains("Canvas/HUD/BestFloor: 1", s);
            Assert.Contains("Canvas/HUD/HeroTimes: 0/1", s);
            Assert.Contains("Canvas/HUD/SoldierTimes: 0", s);
            Assert.Contains("Canvas/HUD/HuinTimes: 0", s);
            Assert.Contains("へようこそ！", s);
        }
    }
}
