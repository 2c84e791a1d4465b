/*
 * Starts game scenes through Play and drives the two balls with stick, trigger and key input
 * lines, then checks positions, angles, health and the HUD text. Many expected values are worked
 * from a speed per 60 steps, such as 5 × 30 / 60 for 30 steps of movement. Several tests write
 * GameUIManager's static health and score fields directly to reach states such as a downed ball or
 * game over without playing up to them, and check analytics, high scores and scene reloads
 * afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void SticksMoveTheBallsInsideTheArenaFacingTheStick()
    {
        Play.Game();
        Play.Run("31 HorizontalJoyLeft=1 VerticalJoyRight=-1");
        // Ball 1 starts at x = −3 and gains 5 per 60 steps over 30 steps: −3 + 2.5 = −0.5; ball 2
        // ends at y = −2.5 the same way.
        Assert.Equal(-3f + 5f * 30 / 60, Play.Ball1.transform.position.x, 2);
        Assert.Equal(-5f * 30 / 60, Play.Ball2.transform.position.y, 2);
        // Pushed to the right, ball 1 faces 270 degrees.
        Assert.Equal(270f, Play.Ball1.transform.eulerAngles.z, 1);
        Play.Run("600 HorizontalJoyLeft=1");
        // After 600 steps pushing right it stops at the wall, between 17 and 17.78 − 0.5 = 17.28.
        Assert.InRange(Play.Ball1.transform.position.x, 17f, 17.78f - 0.5f);
        // Ball 2 had no input, so it keeps the 180 degrees of its last push down.
        Assert.Equal(180f, Play.Ball2.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void LinkedBallsMoveSlowerAndTheSpeedPowerUpFasterWithShields()
    {
        Play.Game();
        Play.Run("1 RightTrigger=1;2 HorizontalJoyLeft=1");
        float x = Play.Ball1.transform.position.x;
        Play.Run("30 HorizontalJoyLeft=1");
        // Linked, the speed drops to 3 per 60 steps: x + 1.5 over 30 steps.
        Assert.Equal(x + 3f * 30 / 60, Play.Ball1.transform.position.x, 2);
        // Power-up 2 running gives 5 × 1.5 = 7.5 per 60 steps, x + 3.75 over 30 steps, and shows a
        // shield on ball 1.
        PowerUpManager.instance.currentPowerUp = 2;
        PowerUpManager.instance.powerUse = true;
        Play.Run("1 RightTrigger=1;2 HorizontalJoyLeft=1");
        x = Play.Ball1.transform.position.x;
        Play.Run("30 HorizontalJoyLeft=1");
        Assert.Equal(x + 5f * 1.5f * 30 / 60, Play.Ball1.transform.position.x, 2);
        Assert.NotNull(Play.Obj("Shield1"));
    }

    [Fact]
    public void RightTriggerLinksTheBallsWithALineWhoseDamageFallsWithDistance()
    {
        Play.Game();
        ParticleSystem line = Play.Ball1.GetComponent<ParticleSystem>();
        ParticleSystem ready = Play.Get<ParticleSystem>("Ready1");
        Play.Run("1");
        // The Ready effect plays while unlinked and stops once the line forms.
        Assert.True(ready.isPlaying);
        Play.Run("1 RightTrigger=1");
        Assert.True(PlayerController.instance.formLine);
        Assert.True(line.isPlaying);
        Assert.False(ready.isPlaying);
        // 0.5 × (1 − 6/10) = 0.2, the damage expected with 6 as the gap against a length of 10.
        Assert.Equal(0.5f * (1 - 6f / 10), PlayerController.instance.lineDamage, 4);
        // A step with the trigger released, then pressed again, toggles the line off.
        Play.Run("1;1 RightTrigger=1");
        Assert.False(PlayerController.instance.formLine);
        Assert.False(line.isPlaying);
    }

    [Fact]
    public void TheLineBreaksPastItsMaxLength()
    {
        Play.Game();
        // The balls move apart for 30 steps and stay linked; 20 more take them past the maximum
        // length, which breaks the link and stops both effects.
        Play.Run("1 RightTrigger=1;30 HorizontalJoyLeft=-1 HorizontalJoyRight=1");
        Assert.True(PlayerController.instance.formLine);
        Play.Run("20 HorizontalJoyLeft=-1 HorizontalJoyRight=1");
        Assert.False(PlayerController.instance.formLine);
        Assert.False(Play.Ball1.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(Play.Get<ParticleSystem>("Ready1").isPlaying);
    }

    [Fact]
    public void TheDamagePowerUpMultipliesTheLineAndTurnsItMagenta()
    {
        Play.Game();
        PowerUpManager.instance.currentPowerUp = 1;
        PowerUpManager.instance.powerUse = true;
        Play.Run("1 RightTrigger=1;5");
        // Power-up 1 doubles the 0.2 damage to 0.4 and colours the line's particles magenta.
        Assert.Equal(0.5f * (1 - 6f / 10) * 2f, PlayerController.instance.lineDamage, 4);
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[100];
        Assert.True(Play.Ball1.GetComponent<ParticleSystem>().GetParticles(particles) > 0);
        Assert.Equal(Color.magenta, particles[0].startColor);
    }

    [Fact]
    public void ABallAtZeroHealthGoesDownAndTheOtherBallRevivesIt()
    {
        Play.Game();
        Play.Run("1");
        // Health is written straight into the static, and the next steps show ball 1 down, hidden
        // and exploding.
        GameUIManager.player0Health = 0;
        Assert.Contains("SpecialText: Orange is down!", Play.Last("2"));
        Assert.False(Play.Ball1.activeSelf);
        Assert.True(Play.Obj("Player1Explode").activeSelf);
        Assert.True(PlayerController.instance.playerDead);
        // 60 steps of ball 2 moving left are not yet enough; 60 more revive ball 1 and count one
        // ball death.
        Play.Run("60 HorizontalJoyRight=-1");
        Assert.False(Play.Ball1.activeSelf);
        Play.Run("60");
        Assert.True(Play.Ball1.activeSelf);
        Assert.False(PlayerController.instance.playerDead);
        Assert.Equal(1, GameUIManager.instance.ballDeath);
    }

    [Fact]
    public void ABallThatLeavesTheArenaGoesDown()
    {
        Play.Game();
        Play.Run("1");
        // x = 30 lies past the arena's 17.78 edge, so ball 2 goes down.
        Play.Ball2.GetComponent<Rigidbody2D>().MovePosition(new Vector2(30f, 0f));
        Assert.Contains("SpecialText: Blue is down!", Play.Last("1"));
        Assert.False(Play.Ball2.activeSelf);
    }

    [Fact]
    public void BothBallsDownIsGameOverSentOnceAndAnyKeyRestarts()
    {
        Play.Game();
        GameUIManager.instance.currentScore = 30;
        Play.Run("90");
        GameUIManager.player0Health = GameUIManager.player1Health = 0;
        string screen = Play.Last("60");
        Assert.Contains("GameOverText: GAME OVER", screen);
        Assert.True(GameUIManager.instance.gameOver.color.a > 0.9f);
        // Exactly one Game Over event, though 60 steps pass in the game over state.
        var sent = Assert.Single(UnityEngine.Analytics.Analytics.sent);
        Assert.Equal("Game Over", sent.name);
        Assert.Equal(1, sent.data["Level Reached"]);
        Assert.Equal(0, sent.data["Wave Reached"]);
        Assert.Equal(30f, sent.data["Score Attained"]);
        Assert.Equal(2, sent.data["Ball Deaths"]);
        // 1.5 matches the 90 steps run before both balls fell, 90 / 60.
        Assert.Equal(1.5f, (float)sent.data["Time Lapsed"], 1);
        // At game over, A restarts: the score is 0 and ball 1 is active again.
        Play.Run("1 A;1");
        Assert.Equal(0f, GameUIManager.instance.currentScore);
        Assert.True(Play.Ball1.activeSelf);
    }

    [Fact]
    public void TheHudShowsTheWaveScoreHealthOverTheBallsAndTheFadingBanner()
    {
        Play.Game();
        string screen = Play.Last("61");
        // After 61 steps the countdown for wave 0 stands at 19.
        Assert.Contains("SpawnTimer: Wave 0: 19", screen);
        Assert.Contains("Score: Score: 0", screen);
        Assert.Contains("Level: LEVEL 1", screen);
        GameUIManager.player0Health = 0.5f;
        GameUIManager.instance.currentScore = 20;
        screen = Play.Last("1");
        Assert.Contains("Player1HealthBar: fill 0.50", screen);
        Assert.Contains("Score: Score: 20", screen);
        // The health bar of ball 1 follows it one unit above.
        Assert.Equal(Play.Ball1.transform.position + new Vector3(0, 1, 0), Play.Obj("Player1Health").transform.position);
        // The level banner is half faded at this point and fully gone 60 steps later.
        Assert.InRange(Play.Get<Text>("Level").color.a, 0.4f, 0.6f);
        Play.Run("60");
        Assert.True(Play.Get<Text>("Level").color.a <= 0);
    }

    [Fact]
    public void HighScoresShowAtOnceInEndlessModeAndAreKeptForTheNextRun()
    {
        Play.Game("Game 2");
        // In Game 2 the high score follows the current score at once.
        Assert.Contains("HighScore: High Score:0", Play.Last("1"));
        GameUIManager.instance.currentScore = 50;
        Assert.Contains("HighScore: High Score:50", Play.Last("1"));
        // The static is cleared, then the scene is restarted directly with its prefs file kept, so
        // 50 is read back.
        GameUIManager.highScore = 0;
        EngineHost.Start("Game 2");
        Assert.Contains("HighScore: High Score:50", Play.Last("1"));
        // Play.Game deletes the prefs file, and a score of 80 in Game 1 leaves the high score at
        // 50.
        Play.Game("Game 1");
        GameUIManager.instance.currentScore = 80;
        Play.Run("1");
        Assert.Equal(50f, GameUIManager.highScore);
    }

    [Fact]
    public void PauseResumesOrAsksBeforeRestartingOrQuitting()
    {
        Play.Game();
        Play.Run("1 StartButton");
        // Pausing stops time by setting timeScale to 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Play.Obj("PausePanel"));
        Play.Run("click Resume;1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Play.Obj("PausePanel"));
        Play.Run("1 StartButton;click Restart");
        Assert.NotNull(Play.Obj("ConfirmSelectionPanel"));
        // Declining the restart returns to the pause panel.
        Play.Run("click ConfirmNo");
        Assert.NotNull(Play.Obj("PausePanel"));
        Play.Run("click QuitGame;click ConfirmYes;1");
        Assert.Equal("Main Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Leaving for the main menu sets timeScale back to 1.
        Assert.Equal(1f, Time.timeScale);
        Play.Game("Game 2");
        // Game 2 has its own MainMenu button with a separate confirm panel.
        Play.Run("1;1 StartButton;click MainMenu");
        Assert.NotNull(Play.Obj("ConfirmMenuPanel"));
        Play.Run("click MenuNo");
        Assert.NotNull(Play.Obj("PausePanel"));
        Play.Run("click MainMenu;click MenuYes;1");
        Assert.Equal("Main Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RestartReloadsTheLevelBeingPlayed()
    {
        Play.Game("Game 2");
        // Restart reloads Game 2, not the first level, and time runs again.
        Play.Run("1;1 StartButton;click Restart;click ConfirmYes;1");
        Assert.Equal("Game 2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CheatsFillTheBombKeepHealthAndRestartAtGameOver()
    {
        Play.Game();
        // B fills the bomb at once.
        Assert.Contains("SpecialText: Bomb Ready!", Play.Last("1 B"));
        // After M, health written down to 0.2 reads full on the next step; the second M turns this
        // off again.
        Play.Run("1 M");
        GameUIManager.player0Health = 0.2f;
        Assert.Contains("Player1HealthBar: fill 1.00", Play.Last("1"));
        Play.Run("1 M;1");
        GameUIManager.player0Health = GameUIManager.player1Health = 0;
        Play.Run("1");
        GameUIManager.instance.currentScore = 10;
        // At game over K restarts the game, which puts the score back to 0.
        Play.Run("1 K;1");
        Assert.Equal(0f, GameUIManager.instance.currentScore);
    }
}
