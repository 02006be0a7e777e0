using Xunit;

public class StartTests
{
    [Fact]
    public void Start_shows_the_hud_and_the_welcome()
    {
        using (var p = new Play()) {
            string s = p.Run("wait 3", "show");
            Assert.Contains("Canvas/HUD/BestFloor: 1", s);
            Assert.Contains("Canvas/HUD/HeroTimes: 0/1", s);
            Assert.Contains("へようこそ！", s);
        }
    }
}
