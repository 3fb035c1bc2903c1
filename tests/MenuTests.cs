/*
 * Checks the menus, options and audio through Game: splash to menu, fading scene changes,
 * level-select locking, pause and resume, volume and control settings with their save file, and
 * which music plays in each scene. Tests that read player.data rely on Game.Boot's fresh temporary
 * folder. The quit test is the exception: it restarts on the same folder to load what was saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SplashPlaysItsAnimationThenLoadsTheMenu()
    {
        Game.Boot();
        // The splash scene still shows at 270 steps with its animator at SplashEnd, and five steps
        // later the menu has loaded.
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
        // Between 0.1 and 0.9 just after a scene change, so the fader is still mid-transition.
        Assert.InRange(Game.Find("Fader").GetComponent<Image>().color.a, 0.1f, 0.9f);
    }
}

public class OptionsTests
{
    [Fact]
    public void LevelSelectLocksLevelsPastTheReachedOneAndSelectSavesAndLoads()
    {
        Game.Start();
        // Setting levelReached before opening level select makes buttons up to 2 interactable and
        // later ones not. Clicking a locked one returns "not interactable" instead of loading.
        LevelNavigator.levelReached = 2;
        Game.Run("click GoToLevelSelect", "wait 40");
        Assert.True(Game.Find("2").GetComponent<Button>().interactable);
        Assert.False(Game.Find("3").GetComponent<Button>().interactable);
        Assert.Contains("not interactable", Game.Run("click Select 3"));
        Assert.Contains("| 2 |", Game.Run("click Select 2", "wait 40"));
        Assert.Contains("\"levelReached\":2", File.ReadAllText(Application.persistentDataPath + "/player.data"));
    }

    [Fact]
    public void EscapePausesAndPResumesWithTheMusicQuieterMeanwhile()
    {
        Game.Level("1");
        AudioSource music = Game.Sound("Music3").source;
        float loud = music.volume;
        // Pausing sets timeScale to 0 and cuts the music to a fifth of its volume; P restores both
        // and plays Resume.
        Assert.Contains("timeScale 0", Game.Run("press Escape"));
        Assert.True(Game.Find("PauseMenu").activeSelf);
        Assert.Equal(loud / 5f, music.volume, 3);
        Assert.True(Game.Sound("Pause").IsPlaying());
        Game.Run("click Options");
        Assert.True(Game.Find("OptionsPanel").activeSelf);
        Game.Run("click LeaveOptions");
        Assert.True(Game.Find("PauseMenu").activeSelf);
        Assert.Contains("timeScale 1", Game.Run("press P"));
        Assert.Equal(loud, music.volume, 3);
        Assert.True(Game.Sound("Resume").IsPlaying());
        Game.Run("press Escape", "click GoToMenu");
        Assert.False(Buttons.IsGamePaused);
        Assert.Contains("| MENU |", Game.Run("wait 40"));
    }

    [Fact]
    public void OptionsChangeVolumesControlsAndTimerAndPaintTheirButtons()
    {
        Game.Level("1");
        Game.Run("press Escape", "click Options", "click DecreaseSFX", "click DecreaseMusic");
        // One decrease takes SFXScale from 1 to 0.8. Collect is 0.7 at full scale, and 0.56 here
        // matches 0.7 × 0.8.
        Assert.Equal(0.8f, Buttons.SFXScale, 3);
        Assert.Equal(0.56f, Game.Sound("Collect").volume, 3);
        Assert.Equal(0.56f, Game.Sound("Music3").volume, 3);
        string shown = Game.Run("click ChangeControls", "click ToggleTimer", "wait 1");
        Assert.Contains("| Controls: arrows move, A/D turn the camera |", shown);
        Assert.DoesNotContain("W A S D", shown);
        Assert.Equal(Color.black, Game.Find("SFX5").GetComponent<Image>().color);
        Assert.Equal(Color.white, Game.Find("SFX4").GetComponent<Image>().color);
        // With alternate controls, A swings the camera to the ball's positive-x side, and the up
        // arrow then moves the ball toward -x, away from the camera.
        Assert.Contains("| Time: 29 |", Game.Run("press P", "hold A 38"));
        Assert.True(Game.Find("Camera").transform.position.x > 5.9f);
        Game.Run("hold UpArrow 50");
        Assert.True(Game.Find("Ball").transform.position.x < -1f);
    }

    [Fact]
    public void VolumeStepsStopAtSilenceAndFullAndMuteToggles()
    {
        Game.Start();
        Game.Run("click IncreaseSFX");
        Assert.Equal(1f, Buttons.SFXScale);
        Assert.Equal(0.7f, Game.Sound("Collect").volume, 3);
        // Six steps down from 1 give 0.8, 0.6, 0.4, 0.2, 0 and then stay at 0, so the scale never
        // goes negative.
        Game.Run("click DecreaseMusic", "click DecreaseMusic", "click DecreaseMusic", "click DecreaseMusic", "click DecreaseMusic", "click DecreaseMusic");
        Assert.Equal(0f, Buttons.MusicScale);
        Assert.Equal(0f, Game.Sound("MenuMusic").source.volume);
        // The first mute silences Collect; a second click brings SFXScale back to 1 and Collect
        // back to 0.7.
        Game.Run("click MuteSFX");
        Assert.Equal(0f, Game.Sound("Collect").volume);
        Game.Run("click MuteSFX");
        Assert.Equal(1f, Buttons.SFXScale);
        Assert.Equal(0.7f, Game.Sound("Collect").volume, 3);
    }

    [Fact]
    public void SettingsAndProgressComeBackAfterQuitAndResetProgressClearsThem()
    {
        Game.Start();
        LevelNavigator.levelReached = 4;
        // QuitGame sets Program.quit. Starting again on the same persistentDataPath loads the
        // saved level, volume and controls, and ResetProgress writes the defaults back to
        // player.data.
        Game.Run("click DecreaseSFX", "click ChangeControls", "click QuitGame");
        Assert.True(Program.quit);
        Game.Start(Application.persistentDataPath);
        Assert.Equal(4, LevelNavigator.levelReached);
        Assert.Equal(0.8f, Buttons.SFXScale, 3);
        Assert.True(Buttons.AlternateControls);
        Assert.Contains("| LevelSelect |", Game.Run("click ResetProgress", "wait 40"));
        Assert.Equal(1, LevelNavigator.levelReached);
        Assert.Contains("\"levelReached\":1,\"SFXScale\":1,\"MusicScale\":1,\"AlternateControls\":false", File.ReadAllText(Application.persistentDataPath + "/player.data"));
    }

    [Fact]
    public void AFirstStartWithNoSaveFileKeepsTheDefaults()
    {
        // Console.Error goes to a StringWriter so the missing-save message can be read, and it is
        // restored before any assert can fail.
        StringWriter errors = new StringWriter();
        TextWriter standard = Console.Error;
        Console.SetError(errors);
        Game.Start();
        Console.SetError(standard);
        Assert.Contains("File not found", errors.ToString());
        Assert.DoesNotContain("Exception", errors.ToString());
        Assert.Equal(1f, Buttons.SFXScale);
    }

    [Fact]
    public void OneAudioManagerPlaysTheMusicOfEachPartOfTheGame()
    {
        Game.Start();
        Assert.True(Game.Sound("MenuMusic").IsPlaying());
        // Exactly one Music sound must be playing after each scene load, and one AudioManager
        // remains after all the loads.
        foreach ((string scene, string music) in new[] { ("9", "Music3"), ("10", "Music1"), ("18", "Music1"), ("19", "Music2"), ("27", "Music2"), ("VICTORY", "MenuMusic") })
        {
            SceneManager.LoadScene(scene);
            Game.Run("wait 2");
            Assert.Equal(new[] { music }, AudioManager.instance.sounds.Where(s => s.name.Contains("Music") && s.IsPlaying()).Select(s => s.name));
        }
        Assert.Single(Object.FindObjectsOfType<AudioManager>());
    }

    [Fact]
    public void ButtonSoundsPlay()
    {
        Game.Start();
        Assert.Contains("ButtonClick", Game.Run("click Click"));
        Assert.Contains("ButtonHover", Game.Run("click OnMouseHover"));
        Assert.Contains("Resume", Game.Run("click ResumeSound"));
    }
}
