/*
 * Starts game scenes whose waves hold a set number of one enemy kind and checks spawning, wave
 * countdowns, level changes, power-ups, the bomb and the pulse. N skips the countdown, and long
 * runs let it expire. Power-up, charge and enemy objects are created or moved directly so that
 * effects happen in known steps, and results are read from HUD text, LevelManager and
 * PowerUpManager.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WaveTests
{
    [Fact]
    public void WavesComeFromOutsideTheArenaAndTheLastWaveOfALevelStartsTheNext()
    {
        Play.Game(enemies: 2);
        Play.Run("1");
        CameraData arena = Play.Get<CameraData>("GameController");
        Assert.Equal(2, LevelManager.instance.currentWaveEnemies.Count);
        // Each enemy of the wave spawns outside the arena's screen bounds on at least one side.
        Assert.All(LevelManager.instance.currentWaveEnemies, e => Assert.True(e.transform.position.x < arena.screenMinX
            || e.transform.position.x > arena.screenMaxX || e.transform.position.y < arena.screenMinY || e.transform.position.y > arena.screenMaxY));
        Assert.Contains("SpawnTimer: Wave 0: 19", Play.Last("60"));
        // N skips to wave 1 with its countdown back at 20 and twice as many enemies.
        Assert.Contains("SpawnTimer: Wave 1: 20", Play.Last("1 N;1"));
        Assert.Equal(4, LevelManager.instance.currentWaveEnemies.Count);
        LevelManager.instance.currentWave = 9;
        Assert.Contains("SpawnTimer: Wave 9: 20", Play.Last("1;1 N;1"));
        // 1200 steps cover the 20 count after wave 9, which starts level 2 at wave 0.
        string screen = Play.Last("1200");
        Assert.Contains("SpawnTimer: Wave 0: 20", screen);
        Assert.Contains("Level: LEVEL 2", screen);
        Assert.Equal(2, LevelManager.instance.currentLevel);
    }

    [Fact]
    public void EndlessModeCountsDownToEachWave()
    {
        Play.Game("Game 2", enemies: 1);
        string screen = Play.Last("61");
        Assert.Contains("Level: ENDLESS MODE!", screen);
        Assert.Contains("SpawnTimer: Wave 0: 19", screen);
        Assert.Contains("SpawnTimer: Wave 1: 20", Play.Last("1 N;1"));
        // In endless mode the count runs out after 1210 steps and wave 2 begins.
        Assert.Contains("SpawnTimer: Wave 2: 20", Play.Last("1210"));
        Assert.Equal(4, LevelManager.instance.currentWaveEnemies.Count);
    }

    [Fact]
    public void ADroppedPowerUpIsTakenWhenNoneRunsAndLastsItsTime()
    {
        Play.Game();
        Play.Run("1");
        GameObject damage = PowerUpManager.instance.powerUps[0];
        // A damage power-up placed on ball 1 is taken on the next step.
        Object.Instantiate(damage, Play.Ball1.transform.position, Quaternion.identity);
        Assert.Contains("PowerUpToolTip: DAMAGE UP!", Play.Last("1"));
        Assert.True(PowerUpManager.instance.powerUse);
        // A speed power-up one unit above is not taken while the first runs: after 300 steps it
        // still exists, the timer shows 0.50 and the power-up in use is still 1.
        GameObject speed = Object.Instantiate(PowerUpManager.instance.powerUps[1], Play.Ball1.transform.position + Vector3.up, Quaternion.identity);
        Assert.Contains("PowerUpTime: fill 0.50", Play.Last("300"));
        Assert.Equal(1, PowerUpManager.instance.currentPowerUp);
        Assert.True(speed);
        // After 300 steps more the power-up has ended, with an empty tooltip and a full timer.
        string screen = Play.Last("300");
        Assert.Contains("PowerUpToolTip: ", screen);
        Assert.Contains("PowerUpTime: fill 1.00", screen);
        Assert.False(PowerUpManager.instance.powerUse);
    }

    [Fact]
    public void ChargesFillTheBarAndTheBombClearsTheWave()
    {
        Play.Game(enemies: 3);
        // The left trigger with an empty bar leaves all 3 enemies.
        Play.Run("1;1 LeftTrigger=1");
        Assert.Equal(3, LevelManager.instance.currentWaveEnemies.Count);
        for (int i = 0; i < 10; i++)
            Object.Instantiate(Play.Enemy().GetComponent<BaseEnemy>().chargePrefab, Play.Ball1.transform.position, Quaternion.identity);
        Assert.Contains("SpecialText: Bomb Ready!", Play.Last("1"));
        GameObject[] wave = LevelManager.instance.currentWaveEnemies.ToArray();
        Vector3[] at = wave.Select(e => e.transform.position).ToArray();
        Play.Run("1 LeftTrigger=1");
        // Each enemy's recorded place gets an explosion within 1 unit.
        Assert.All(at, p => Assert.Contains(Object.FindObjectsOfType<GameObject>(), g => g.name == "Explosion(Clone)" && Vector3.Distance(g.transform.position, p) < 1f));
        Assert.Empty(LevelManager.instance.currentWaveEnemies);
        Assert.Equal(1, GameUIManager.instance.bombUsed);
        Assert.Equal(0f, GameUIManager.instance.specialChargeBar.fillAmount);
        Play.Run("61");
        Assert.All(wave, e => Assert.True(e == null));
    }

    [Fact]
    public void TheBombClearsEveryEnemyInTheTutorial()
    {
        Play.Game("Tutorial", enemies: 2);
        Play.Run("1");
        Tutorial.enemyCount = 2;
        // The wave list is cleared, so the bomb must still find the enemies by their Enemy tag.
        LevelManager.instance.currentWaveEnemies.Clear();
        Play.Run("1 B;1 LeftTrigger=1;1");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.Equal(0, Tutorial.enemyCount);
    }

    [Fact]
    public void ThePulsePushesNearEnemiesAwayAndStillsThemForAWhile()
    {
        Play.Game(enemies: 1, kind: "DodgeEnemy");
        Play.Run("1");
        GameObject enemy = Play.Enemy();
        enemy.transform.position = Play.Ball1.transform.position + new Vector3(0f, 2f);
        Play.Run("1");
        // Stilled 2 units above ball 1, so the pulse's push shows as an upward velocity above 5.
        enemy.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Play.Run("1 Fire1=1");
        Assert.False(enemy.GetComponent<EnemyDodgeBehaviour>().enabled);
        Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.y > 5f);
        Assert.False(Play.Get<Text>("PulseReady").enabled);
        // Two explosions appear in the step the pulse fires.
        Assert.Equal(2, GameObject.FindObjectsOfType<GameObject>().Count(g => g.name == "Explosion(Clone)"));
        Play.Run("62");
        // The enemy moves on its own again after 62 steps, and the pulse is ready 120 steps later.
        Assert.True(enemy.GetComponent<EnemyDodgeBehaviour>().enabled);
        Play.Run("120");
        Assert.True(Play.Get<Text>("PulseReady").enabled);
    }

    [Fact]
    public void ThePulseComesFromTheLiveBallOnly()
    {
        Play.Game(enemies: 1, kind: "DodgeEnemy");
        Play.Run("200");
        GameObject enemy = Play.Enemy();
        GameObject ball2 = PlayerController.instance.player[1];
        enemy.transform.position = ball2.transform.position + new Vector3(0f, 2f);
        // With ball 1 down, the enemy is placed near ball 2 and is still pushed away.
        GameUIManager.player0Health = 0;
        Play.Run("2");
        enemy.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Play.Run("1 Fire1=1");
        Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.y > 5f);
    }
}
