/*
 * Xunit tests that build a scene through Play, run it frame by frame and check the effects. They
 * check diamond colours and blinking, camera shake, and the healing barrier's growth and pulsing.
 * Each test sets up its positions by hand between runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests
{
    static Color orange = new Color(1, 0.5f, 0, 1);

    [Fact]
    public void DiamondsBlinkAndTakeTheColourOfWhatComesNear()
    {
        // A single dodge enemy is used, so Play.Enemy() refers to that one enemy.
        Play.Game(enemies: 1, kind: "DodgeEnemy");
        Play.Run("1");
        SpriteRenderer[] diamonds = Object.FindObjectsOfType<SpriteRenderer>().Where(d => d.name == "Diamond(Clone)").ToArray();
        // the grid covers the whole screen: one lights up near its bottom-right corner
        SpriteRenderer corner = diamonds.OrderBy(d => (d.transform.position - new Vector3(17f, -9.5f)).magnitude).First();
        Assert.InRange((corner.transform.position - new Vector3(17f, -9.5f)).magnitude, 0f, 0.7f);
        // Player 0 is moved onto the corner diamond and the enemy onto diamond 9, so each lights
        // one diamond.
        PlayerController.instance.player[0].GetComponent<Rigidbody2D>().MovePosition(corner.transform.position);
        Play.Enemy().transform.position = diamonds[9].transform.position;
        Play.Run("2");
        // The corner diamond turns orange next to Player1 and diamond 9 turns green next to the
        // enemy. The lit diamond is also at its full size.
        Assert.Equal(orange, corner.color);
        Assert.Equal(Color.green, diamonds[9].color);
        Assert.Equal(new Vector3(0.6f, 0.6f, 1f), corner.transform.localScale);
        // While power-up 2 is in use, every diamond turns yellow at 0.3 alpha.
        PowerUpManager.instance.currentPowerUp = 2;
        PowerUpManager.instance.powerUse = true;
        Play.Run("1");
        Assert.All(diamonds, d => Assert.Equal(new Color(1, 0.92f, 0.016f, 0.3f), d.color));
        PowerUpManager.instance.powerUse = false;
        Play.Run("1 B;1 LeftTrigger=1;1");
        Assert.All(diamonds, d => Assert.True(d.color == orange || d.color == Color.cyan));
    }

    [Fact]
    public void MenuDiamondsBlinkAndChangeColourOnATimer()
    {
        Play.Start("Main Menu");
        Play.Run("1");
        SpriteRenderer[] diamonds = Object.FindObjectsOfType<SpriteRenderer>().Where(d => d.name == "Diamond(Clone)").ToArray();
        Play.Run("10");
        // After 11 frames each alpha stays within the blink range of 0.05 to 0.5, with a small
        // margin. At least one diamond is clearly lit.
        Assert.All(diamonds, d => Assert.InRange(d.color.a, -0.05f, 0.55f));
        Assert.Contains(diamonds, d => d.color.a > 0.1f);
        // After 85 frames in all, each diamond is orange or cyan.
        Play.Run("74");
        Assert.All(diamonds, d => Assert.True(d.color == orange || d.color == Color.cyan));
    }

    [Fact]
    public void HitsShakeTheCameraForAWhileThenPutItBack()
    {
        Play.Game(enemies: 1, kind: "BouncingEnemy");
        Play.Run("1");
        Transform camera = Camera.main.transform;
        // The enemy is put one unit above Player1, so it hits the ball within two frames.
        Play.Enemy().transform.position = PlayerController.instance.player[0].transform.position + Vector3.up;
        Play.Run("2");
        Assert.NotEqual(new Vector3(0f, 0f, -10f), camera.position);
        // After 20 frames (one third of a second) the shake is over and the camera is back at its
        // place.
        Play.Run("18");
        Assert.Equal(new Vector3(0f, 0f, -10f), camera.position);
        // A short shake after a long one does not cut the long one short: 30 frames later the
        // camera is still off its place.
        ScreenShake.instance.Shake(1f);
        ScreenShake.instance.Shake(0.1f);
        Play.Run("30");
        Assert.NotEqual(new Vector3(0f, 0f, -10f), camera.position);
    }

    [Fact]
    public void TheHealingBarrierGrowsToItsCircleKeepsEnemiesOutAndPulsesWhileHealing()
    {
        Play.Game(enemies: 1, kind: "BouncingEnemy");
        CircleCollider2D barrier = Play.Get<CircleCollider2D>("HealingBarrier");
        Play.Run("60");
        // After 60 frames the barrier's radius is about 1. After 130 frames it has reached 2, the
        // radius of the circle.
        Assert.InRange(barrier.radius, 0.9f, 1.1f);
        Play.Run("70");
        Assert.Equal(2f, barrier.radius);
        Vector3 centre = barrier.transform.position;
        Play.Enemy().transform.position = centre + new Vector3(0f, 4f);
        Play.Enemy().GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -5f);
        Play.Ball1.GetComponent<Rigidbody2D>().MovePosition(centre);
        // For 60 frames the enemy, pushed in from 4 units above, stays outside the barrier, while
        // the ball inside stays at the centre.
        for (int i = 0; i < 60; i++)
        {
            Play.Run("1");
            Assert.True((Play.Enemy().transform.position - centre).magnitude > barrier.radius);
        }
        Assert.Equal(centre, Play.Ball1.transform.position);
        Play.Get<HealingBarrierBehaviour>("HealingBarrier").Grow(3f);
        Play.Run("200");
        Assert.InRange(barrier.radius, 0f, 2.5f);
        // After Grow(3) the radius pulses: over 200 frames it goes above 2.9 and drops below 0.1.
        float[] radii = Enumerable.Range(0, 200).Select(i => { Play.Run("1"); return barrier.radius; }).ToArray();
        Assert.True(radii.Max() > 2.9f);
        Assert.Contains(radii, r => r < 0.1f);
    }
}
