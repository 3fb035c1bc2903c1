using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SplashPlaysItsAnimationThenLoadsTheMenu()
    {
        Game.Boot();
        Assert.Contains("| Splash |", Game.Run("wait 270"));
        Assert.Equal("SplashEnd", Game.Find("Splash").GetComponent<Animator>().state);
        Assert.Contains("| MENU |", Game.Run("wait 5"));
    }

    [Fact]
    public void MenuButtonsFadeOutAndLoadTheirScenes()
    {
        Game.Start();
        Assert.Equal(0f, Game.Find("Fader").GetComponent<Image>().color.a);
        Assert.Contains("| INSTRUCTIONS |", Game.Run("click GoToInstructions", "wait 40"));
        Assert.Contains("| MENU |", Game.Run("click GoToMenu", "wait 40"));
        Assert.Contains("| CREDITS |", Game.Run("click GoToCredits", "wait 40"));
        Assert.Contains("| MENU |", Game.Run("click GoToMenu", "wait 40"));
        Assert.Contains("| LevelSelect |", Game.Run("click GoToLevelSelect", "wait 40"));
        Assert.InRange(Game.Find("Fader").GetComponent<Image>().color.a, 0.1f, 0.9f);
    }
}
