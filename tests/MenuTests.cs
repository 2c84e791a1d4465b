/*
 * Starts the splash and main menu scenes through Play and drives them by input lines, button
 * clicks and pointer events. Checks go by the screen text that Play.Last returns, by Animator
 * flags, by whether GameObject.Find still finds a panel, and by static values that outlive a scene
 * start. One test changes SettingsSaver's statics and sets them back at its end, since that state
 * carries over into later tests.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SplashShowsTheLogoThenFadesIntoTheMainMenu()
    {
        Play.Start("Splash");
        // The logo shows during the first 175 steps and the team logo 10 steps later.
        Assert.Contains("MirerelScreen: MIREREL", Play.Last("175"));
        Assert.Contains("TeamLogo: TEAM LOGO", Play.Last("10"));
        Play.Run("170");
        // Fade is still off after 170 more steps and on 10 steps after that; the menu scene
        // follows once it has run.
        Assert.False(Play.Get<Animator>("Fade").GetBool("Fade"));
        Play.Run("10");
        Assert.True(Play.Get<Animator>("Fade").GetBool("Fade"));
        Assert.StartsWith("== Splash", Play.Last("110"));
        Assert.StartsWith("== Main Menu", Play.Last("15"));
    }

    [Fact]
    public void AnyKeyOnTheLogoFadesOnlyAfterHalfASecond()
    {
        Play.Start("Splash");
        // A pressed throughout 20 steps after the first 180 does not yet start the fade, but
        // pressed for 20 more it does.
        Play.Run("180;20 A");
        Assert.False(Play.Get<Animator>("Fade").GetBool("Fade"));
        Play.Run("20 A");
        Assert.True(Play.Get<Animator>("Fade").GetBool("Fade"));
    }

    [Fact]
    public void MainMenuButtonsShowTheirPanelsAndQuitEndsTheRun()
    {
        Play.Start("Main Menu");
        string screen = Play.Last("1");
        Assert.Contains("Title: DOUBLE STICK", screen);
        Assert.Contains("Play: Play", screen);
        Assert.Equal("Play", EventSystem.current.currentSelectedGameObject.name);
        // Each entry holds the button to click, the panel it opens and that panel's back button.
        foreach (string[] panel in new[] { new[] { "Options", "OptionsMenu", "OptionsBack" },
            new[] { "Credits", "CreditsMenu", "CreditsBack" }, new[] { "Play", "LevelSelectMenu", "LevelSelectBack" },
            new[] { "Quit", "ConfirmQuitMenu", "QuitNo" } })
        {
            Play.Run("click " + panel[0] + ";1");
            // GameObject.Find skips inactive objects, so null here means title and menu are hidden
            // while the panel shows.
            Assert.Null(Play.Obj("Title"));
            Assert.Null(Play.Obj("MainMenu"));
            Assert.NotNull(Play.Obj(panel[1]));
            Play.Run("click " + panel[2] + ";1");
            Assert.NotNull(Play.Obj("Title"));
            Assert.NotNull(Play.Obj("MainMenu"));
            Assert.Null(Play.Obj(panel[1]));
        }
        // Quit and then the confirming QuitYes is the only path that sets EngineHost.quit.
        Play.Run("click Quit;click QuitYes;1");
        Assert.True(EngineHost.quit);
    }

    [Fact]
    public void LevelSelectFadesIntoTheChosenLevel()
    {
        Play.Start("Main Menu");
        Play.Run("1;click Play;click Tutorial;60");
        Assert.True(Play.Get<Animator>("Fade").GetBool("Fade"));
        // The fade is on after 60 steps and the tutorial scene is on screen by the next 61.
        Assert.StartsWith("== Tutorial", Play.Last("61"));
    }

    [Fact]
    public void SlidersSetTheSoundLevelsAndShowThemAgain()
    {
        Play.Start("Main Menu");
        Play.Run("1;click Options;click MusicSlider 0.8;click EffectsSlider 0.3;1");
        Assert.Equal(0.8f, Play.Get<AudioSource>("Music").volume);
        Assert.Equal(0.3f, Play.Get<AudioSource>("Effects").volume);
        // Started directly and not through Play.Start, so the prefs file written above is kept and
        // read back.
        EngineHost.Start("Main Menu");
        Play.Run("1");
        Assert.Equal(0.8f, ((MainMenuBehaviour)Object.FindObjectsOfType<MainMenuBehaviour>()[0]).bgmSlider.value);
        Play.Run("click Options");
        Assert.Equal(0.3f, Play.Get<Slider>("EffectsSlider").value);
        // The levels are statics that outlive the scene, so they are set back to 0.5 for the tests
        // that follow.
        SettingsSaver.backGroundSoundLevel = SettingsSaver.sfxSoundLevel = 0.5f;
    }

    [Fact]
    public void PointingAtAButtonSelectsItWithItsAnimationAndPauseDisablesThePauseButton()
    {
        Play.Start("Main Menu");
        Play.Run("1");
        // Entering Credits with the pointer selects it and deselects Play, each with its animator
        // flag.
        Play.Get<ButtonBehaviour>("Credits").OnPointerEnter(new PointerEventData());
        Assert.Equal("Credits", EventSystem.current.currentSelectedGameObject.name);
        Assert.True(Play.Get<Animator>("Credits").GetBool("On Select"));
        Assert.True(Play.Get<Animator>("Play").GetBool("On Deselect"));
        Play.Game();
        Play.Run("1");
        Assert.True(Play.Get<Button>("PauseButton").interactable);
        // StartButton pauses the game, and the pause button can't be pressed while paused.
        Play.Run("1 StartButton;1");
        Assert.False(Play.Get<Button>("PauseButton").interactable);
    }
}
