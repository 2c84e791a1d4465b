/*
 * Spawns a single enemy of a chosen kind into the first game scene, steers it by placing it,
 * setting its body's velocity or toggling its components, and checks health, score, wave list and
 * scene objects after a given number of steps. The two Spawn overloads build the game through Play
 * and return the requested component from the first enemy of the wave, and Cut imitates one hit of
 * the line. Each test reads the engine's shared singletons, such as PlayerController.instance and
 * LevelManager.instance, so they rely on Play running the tests one at a time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests
{
    // The first enemy of the first wave, put at a place in the arena
    static T Spawn<T>(string kind, float x, float y)
    {
        // Delegates to the overload below first, since the enemy only exists once the wave has
        // been spawned; moving it afterwards puts it wherever the test needs it.
        T enemy = Spawn<T>(kind);
        Play.Enemy().transform.position = new Vector3(x, y);
        return enemy;
    }

    static T Spawn<T>(string kind)
    {
        // One enemy in the first wave, with every enemy prefab but the named kind filtered out, so
        // the wave can only hold that kind.
        Play.Game(enemies: 1, kind: kind);
        // One step is needed before the wave list holds the enemy that Play.Enemy() reads.
        Play.Run("1");
        // GetComponentInChildren also searches the enemy object itself, so this works whether T
        // sits on the root or on a child.
        return Play.Enemy().GetComponentInChildren<T>();
    }

    // What the line does to an enemy that it touches
    static void Cut(BaseEnemy enemy)
    {
        // With 0.5 damage against 0.01 health left, a single hit is more than enough to finish the
        // enemy, which the callers then assert.
        PlayerController.instance.lineDamage = 0.5f;
        enemy.healthCircle.fillAmount = 0.01f;
        // Called directly, rather than by moving balls, so the hit lands in this very step.
        enemy.OnParticleCollision();
    }

    [Fact]
    public void TheLineCutsAnEnemyThatThenIsSafeForAWhileAndExplodesAtZero()
    {
        BaseEnemy enemy = Spawn<BaseEnemy>("DodgeEnemy", 0f, 0.2f);
        // Stilled and disabled, the enemy stays where the line forms, so the first cut is measured
        // with nothing moving.
        enemy.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        enemy.enabled = false;
        Play.Run("1 RightTrigger=1;10");
        // Health drops by exactly one lineDamage from full, compared to three decimals, and
        // dmgable goes false straight after the hit.
        Assert.Equal(1f - PlayerController.instance.lineDamage, enemy.healthCircle.fillAmount, 3);
        Assert.False(enemy.dmgable);
        enemy.enabled = true;
        Play.Run("40");
        // After 40 more steps the enemy can be cut again, so a second lineDamage has come off.
        Assert.Equal(1f - 2 * PlayerController.instance.lineDamage, enemy.healthCircle.fillAmount, 3);
        // Leaving 0.1 lets the next hits take the enemy to zero, which pays 10 points, empties the
        // wave and drops a charge or a power-up.
        enemy.healthCircle.fillAmount = 0.1f;
        Play.Run("32");
        Assert.Equal(10f, GameUIManager.instance.currentScore);
        Assert.Empty(LevelManager.instance.currentWaveEnemies);
        Assert.Contains(Object.FindObjectsOfType<GameObject>(), g => g.name == "Charge(Clone)" || g.name.Contains("PowerUp(Clone)"));
        Play.Run("60");
        // Unity's == is true for an object destroyed by the engine, which is what the 60 further
        // steps should bring about.
        Assert.True(enemy == null);
    }

    [Fact]
    public void AnEnemyTouchingABallHurtsItButNotWhileAPowerUpRuns()
    {
        BaseEnemy enemy = Spawn<BaseEnemy>("BouncingEnemy", -3f, 1f);
        Play.Run("2");
        // Ball 1 loses exactly damageToPlayer from full health, to four decimals.
        Assert.Equal(1f - enemy.damageToPlayer, GameUIManager.player0Health, 4);
        PowerUpManager.instance.powerUse = true;
        // Moved beside ball 2 while powerUse is set, so ball 2's health must stay at 1.
        enemy.transform.position = new Vector3(3f, 1f);
        Play.Run("2");
        Assert.Equal(1f, GameUIManager.player1Health);
    }

    [Fact]
    public void AChaseEnemyStopsOnContactCountsDownAndBlastsTheBallsNearIt()
    {
        ChaseEnemy chase = Spawn<ChaseEnemy>("ChaseEnemy", -3f, 4f);
        Play.Run("60");
        // Within 60 steps the enemy has reached ball 1 only; ball 2 keeps full health.
        Assert.Equal(0.8f, GameUIManager.player0Health, 4);
        Assert.Equal(1f, GameUIManager.player1Health);
        Vector3 stopped = chase.transform.position;
        Play.Run("60");
        // Once in contact, its position does not change for the next 60 steps while the explosion
        // radius shows.
        Assert.Equal(stopped, chase.transform.position);
        Assert.True(chase.explosionRadiusObj.activeSelf);
        Play.Run("70");
        // After the countdown the blast has taken ball 1 down to 0.1 and the enemy to 0.45, and
        // the radius is hidden again.
        Assert.Equal(0.1f, GameUIManager.player0Health, 4);
        Assert.Equal(1f, GameUIManager.player1Health);
        Assert.Equal(0.45f, chase.healthCircle.fillAmount, 4);
        Assert.False(chase.explosionRadiusObj.activeSelf);
    }

    [Fact]
    public void AChaseEnemyBelowHalfHealthDoesNotBlast()
    {
        ChaseEnemy chase = Spawn<ChaseEnemy>("ChaseEnemy", -3f, 4f);
        // 0.4 is below half, so in 200 steps it hurts by contact only and its own health is
        // untouched.
        chase.healthCircle.fillAmount = 0.4f;
        Play.Run("200");
        Assert.Equal(0.8f, GameUIManager.player0Health, 4);
        Assert.False(chase.explosionRadiusObj.activeSelf);
        Assert.Equal(0.4f, chase.healthCircle.fillAmount);
    }

    [Fact]
    public void ADodgeEnemyDriftsThenDodgesAwayFromANearBallAndStaysInTheArena()
    {
        EnemyDodgeBehaviour dodge = Spawn<EnemyDodgeBehaviour>("DodgeEnemy", 0f, 8f);
        Play.Run("2");
        Rigidbody2D body = dodge.GetComponent<Rigidbody2D>();
        // vel is cast from the body's Vector2 velocity, so the drift must be exactly vel's
        // direction at enemySpeed.
        Assert.Equal(dodge.vel.normalized * dodge.enemySpeed, (Vector3)body.velocity);
        // Two units to the right of ball 1, so a dodge shows as a positive x velocity close to
        // full speed.
        dodge.transform.position = Play.Ball1.transform.position + new Vector3(2f, 0f);
        Play.Run("1");
        Assert.InRange(body.velocity.x, dodge.enemySpeed * 0.99f, dodge.enemySpeed);
        InArena(dodge, 900);
    }

    // Once inside, an enemy bounces off the walls at the arena's edges and is never seen outside
    static void InArena(BaseEnemy enemy, int frames)
    {
        // Checked after every single step, not just at the end, so a frame spent outside would
        // fail the test.
        for (int i = 0; i < frames; i++)
        {
            Play.Run("1");
            Assert.True(enemy.CheckIfEnteredArena(enemy.transform.position));
        }
    }

    [Fact]
    public void ALaserEnemyOrbitsWarnsThenFiresALaserThatHurtsTheBallItHits()
    {
        LaserEnemyBehaviour laser = Spawn<LaserEnemyBehaviour>("LaserEnemy", -3f, 5.5f);
        LineRenderer line = laser.GetComponent<LineRenderer>();
        Play.Run("30");
        // After 30 steps the warning line shows at alpha 0.3 while the enemy orbits about 5 units
        // from ball 1 and deals no damage yet.
        Assert.True(line.enabled);
        Assert.Equal(0.3f, line.startColor.a);
        Assert.InRange((laser.transform.position - Play.Ball1.transform.position).magnitude, 4.8f, 5.01f);
        Assert.Equal(1f, GameUIManager.player0Health);
        Play.Run("60");
        Assert.Equal(1f, line.startColor.a);
        // At full alpha the laser has hurt ball 1 to between 0.7 and 0.99 and left ball 2 at full
        // health.
        Assert.InRange(GameUIManager.player0Health, 0.7f, 0.99f);
        Assert.Equal(1f, GameUIManager.player1Health);
        Play.Run("300");
        Assert.False(line.enabled);
        float health = GameUIManager.player0Health;
        Play.Run("60");
        // Once the line is off, 60 more steps cost no health.
        Assert.Equal(health, GameUIManager.player0Health);
    }

    [Fact]
    public void ABouncingEnemyBouncesOffTheArenasWallsKeepingItsSpeedBetweenItsLimits()
    {
        BouncingEnemy bouncing = Spawn<BouncingEnemy>("BouncingEnemy", 0f, 8f);
        Rigidbody2D body = bouncing.GetComponent<Rigidbody2D>();
        // A push of 40 straight up, so the 600 steps must bring the speed back within minSpeed and
        // maxSpeed while bouncing inside the arena.
        body.velocity = new Vector2(0f, 40f);
        InArena(bouncing, 600);
        Assert.InRange(body.velocity.magnitude, bouncing.minSpeed, bouncing.maxSpeed);
    }

    [Fact]
    public void AShootingEnemyWandersAndFiresAtTheNearestBallAndTheLineCutsItTillItExplodes()
    {
        ShootingBehaviour shooter = Spawn<ShootingBehaviour>("ShootingEnemy", -3f, 6f);
        Play.Run("60");
        Assert.True(shooter.GetComponent<MoveBehaviour>().hasRandomMove);
        Assert.NotEqual(new Vector3(-3f, 6f), shooter.transform.position);
        Play.Run("130");
        GameObject shot = Object.FindObjectsOfType<GameObject>().First(g => g.name == "Projectile(Clone)");
        Vector2 velocity = shot.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(shot.GetComponent<ProjectileBehaviour>().projSpeed, velocity.magnitude, 3);
        // A dot product above 0.9 between unit vectors means the shot heads within about 25.8
        // degrees of ball 1.
        Assert.True(Vector2.Dot(velocity.normalized, ((Vector2)(Play.Ball1.transform.position - shot.transform.position)).normalized) > 0.9f);
        Play.Run("60");
        // The health bar of ball 1 shows exactly one hit of damageToPlayer.
        Assert.Equal(1f - shooter.damageToPlayer, Play.Get<Image>("Player1HealthBar").fillAmount, 4);
        // Movement is switched off and the enemy is put at the origin, so the line formed on the
        // next line crosses it.
        shooter.GetComponent<MoveBehaviour>().enabled = false;
        shooter.transform.position = Vector3.zero;
        Play.Run("1 RightTrigger=1;10");
        float health = shooter.healthCircle.fillAmount;
        Assert.True(health < 1f);
        Play.Run("40");
        Assert.True(shooter.healthCircle.fillAmount < health);
        shooter.healthCircle.fillAmount = 0.01f;
        Play.Run("40");
        // With 0.01 health left, 40 steps of the line finish it and the score is exactly its
        // scoreIncrease.
        Assert.Equal(shooter.scoreIncrease, GameUIManager.instance.currentScore);
    }

    [Fact]
    public void ASnakesPartsFollowItsHeadAndExplodeOneByOneWhenItDies()
    {
        Snake snake = Spawn<Snake>("Snake", 0f, 11f);
        Play.Run("120");
        Assert.True(snake.isInArena);
        Assert.Equal(5, snake.bodyParts.Count);
        for (int i = 1; i < snake.bodyParts.Count; i++)
            Assert.InRange(Vector3.Distance(snake.bodyParts[i].position, snake.bodyParts[i - 1].position), 0f, 2f);
        Cut(snake.head.GetComponent<SnakeHeadBehaviour>());
        // The wave list is emptied as soon as the head is cut, before the parts have exploded.
        Assert.Empty(LevelManager.instance.currentWaveEnemies);
        Play.Run("13");
        // Unity's bool conversion is false for destroyed parts, so 13 steps after the cut 3 of the
        // 5 remain.
        Assert.Equal(3, snake.bodyParts.Count(part => part));
        Play.Run("60");
        Assert.True(snake == null);
    }

    [Fact]
    public void TheLargeSnakeBossSendsLongerSnakesKeepingTheirHealthAndDiesPartByPart()
    {
        LargeBossBehaviour boss = Spawn<LargeBossBehaviour>("LargeBoss");
        Play.Run("1");
        // The boss's first entry is the first snake; its head is set to 0.6 so the next snake can
        // be checked for carrying that health over.
        LargeSnakeBehaviour first = boss.bodyParts[0].GetComponent<LargeSnakeBehaviour>();
        first.head.GetComponent<SnakeHeadBehaviour>().healthCircle.fillAmount = 0.6f;
        // Up to 200 batches of 60 steps, stopping as soon as a second snake has appeared.
        for (int i = 0; i < 200 && boss.bodyParts.Count < 2; i++)
            Play.Run("60");
        Assert.Equal(2, boss.bodyParts.Count);
        LargeSnakeBehaviour second = boss.bodyParts[1].GetComponent<LargeSnakeBehaviour>();
        // Each new snake is longer by incrementSize than the one before.
        Assert.Equal(first.numbodyParts + boss.incrementSize, second.numbodyParts);
        SnakeHeadBehaviour head = second.bodyParts[0].GetComponent<SnakeHeadBehaviour>();
        Assert.Equal(0.6f, head.healthCircle.fillAmount);
        Play.Run("2");
        Cut(head);
        Assert.Empty(LevelManager.instance.currentWaveEnemies);
        Play.Run("300");
        // Cutting the newest head ends both snakes within 300 steps, Unity's == being true for
        // destroyed objects.
        Assert.True(first == null && second == null);
    }

    [Fact]
    public void TheLastLargeSnakeTakesTheBossAwayOnceItHasCrossedTheArena()
    {
        LargeBossBehaviour boss = Spawn<LargeBossBehaviour>("LargeBoss");
        // With maxParts at 1 the boss sends a last snake, and the loop runs batches of 60 steps
        // until the boss is destroyed, 100 batches at most.
        boss.maxParts = 1;
        for (int i = 0; i < 100 && boss; i++)
            Play.Run("60");
        Assert.True(boss == null);
        // The managed object of the destroyed boss keeps its fields, so its list can still be
        // read: the first snake and the last one.
        Assert.Equal(2, boss.bodyParts.Count);
        Assert.True(boss.bodyParts[1].GetComponent<LargeSnakeBehaviour>().isLast);
        Assert.Empty(LevelManager.instance.currentWaveEnemies);
    }
}
