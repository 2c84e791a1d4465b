/*
 * Approaches the selected player and orbits it at orbitRadius, with its collider enabled only once
 * the whole sprite is inside the camera bounds. The first time it is within orbitRadius, it starts
 * a firing loop. Each round freezes the enemy, shows a faint warning line for warningDuration,
 * then fires a full-alpha beam along its up axis for laserDuration. During the beam, LaserDoT
 * raycasts each frame and drains the health of any player it hits. Movement then resumes and the
 * loop waits laserCooldown before the next round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserEnemyBehaviour : BaseEnemy
{
    [Tooltip("Objects in this layer will get hit by the laser")]
    public LayerMask laserHitLayer;
    LineRenderer line;

    //To make enemy wait outside the arena
    Collider2D colli2D;
    /// <summary>
    /// Holds the beam direction captured when the beam fires. LaserDoT receives it as an argument,
    /// so the beam stays fixed for its duration.
    /// </summary>
    Ray2D ray;

    float radius;
    bool canMove;
    bool startedLaser;

    [Header("Laser Properties")]
    // The length of time the laser is fired
    public float laserDuration = 5f;
    // The time between each laser firing
    public float laserCooldown = 5f;
    public Color laserColour = Color.red;
    public float laserDamage = 0.1f;
    public float laserDistance = 50f;
    [Tooltip("Duration(seconds) of non-damaging indicator before laser fires")]
    public float warningDuration = 1f;

    [Header("Orbit Properties")]
    [Tooltip("How far the enemy is from player before it starts revolving")]
    public float orbitRadius = 5f;
    [Tooltip("How fast the laser enemy revolves around player")]
    public float orbitSpeed = 100f;

    // Use this for initialization
    void Start()
    {
        // For the boss' laser beam
        line = gameObject.GetComponent<LineRenderer>();
        line.enabled = false;

        //To make enemy wait outside the arena
        colli2D = GetComponent<PolygonCollider2D>();
        // Kept off until Update sees the whole sprite on screen, so the enemy can't be hit while
        // it waits outside.
        colli2D.enabled = false;

        radius = gameObject.GetComponent<Renderer>().bounds.size.x / 2;

        // populating player array
        Players = PlayerController.instance.player;
        InitTracking();
        canMove = true;
        startedLaser = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (selectedPlayer != null)
            Tracking();
        // To make enemy wait outside the arena
        if (transform.position.x - radius >= cameraData.screenMinX
            && transform.position.x + radius <= cameraData.screenMaxX
            && transform.position.y - radius >= cameraData.screenMinY
            && transform.position.y + radius <= cameraData.screenMaxY)
        {
            colli2D.enabled = true;

        }
        if (selectedPlayer != null)
            Movement();
        CheckDamage();

        // For laser
        if (selectedPlayer != null && shortestVectorToPlayer.magnitude <= orbitRadius
            && !startedLaser)
        {
            // startedLaser is never cleared, so the firing loop starts once per enemy.
            startedLaser = true;
            StartCoroutine(LaserShot());
        }

        if (healthCircle.fillAmount <= 0)
        {
            // At zero health the beam is hidden, and LaserDoT's loop stops the next time it checks
            // line.enabled.
            line.enabled = false;
            StopCoroutine(LaserDoT(ray));
        }
    }

    void Movement()
    {
        if (canMove)
        {
            // Orbit around the player once it gets into the radius
            transform.up = shortestVectorToPlayer.normalized;
            // Spins about the player's forward axis at orbitSpeed degrees per second: a value of
            // 100 gives one lap in 3.6 s.
            transform.RotateAround(selectedPlayer.transform.position, selectedPlayer.transform.forward, orbitSpeed * Time.deltaTime);
            // This point lies orbitRadius - 0.1 from the player on the enemy's side. The enemy
            // closes in only while it is farther than orbitRadius, so it settles just inside the
            // ring.
            Vector2 awayFromPlayer = selectedPlayer.transform.position - shortestVectorToPlayer.normalized * (orbitRadius - 0.1f);
            if (shortestVectorToPlayer.magnitude > orbitRadius)
            {
                transform.position = Vector2.MoveTowards(transform.position, awayFromPlayer, enemySpeed * Time.deltaTime);
            }
        }

    }

    IEnumerator LaserShot()
    {
        // setting start up for the laser beam
        // line renderer setup
        while (selectedPlayer.activeSelf)
        {
            // Fires only with the whole sprite on screen; otherwise only the cooldown wait runs
            // before it tries again. The loop ends when the selected player goes inactive.
            if (transform.position.x - radius >= cameraData.screenMinX
            && transform.position.x + radius <= cameraData.screenMaxX
            && transform.position.y - radius >= cameraData.screenMinY
            && transform.position.y + radius <= cameraData.screenMaxY)
            {
                canMove = false;
                // A static body pins the enemy while it fires, and canMove = false stops Movement
                // from orbiting.
                rb2d.bodyType = RigidbodyType2D.Static;
                line.enabled = true;
                // Warning beam: the same line at 0.3 alpha, dealing no damage, shown for
                // warningDuration seconds.
                laserColour.a = 0.3f;
                line.startColor = laserColour;
                line.endColor = laserColour;

                Ray2D warningRay = new Ray2D(transform.position, transform.up);
                line.SetPosition(0, warningRay.origin);
                line.SetPosition(1, warningRay.GetPoint(laserDistance));
                yield return new WaitForSeconds(warningDuration);
                laserColour.a = 1f;
                line.startColor = laserColour;
                line.endColor = laserColour;
                // Aim is read again after the warning. With the body static and Movement off, it
                // matches the warning line.
                ray = new Ray2D(transform.position, transform.up);
                line.SetPosition(0, ray.origin);
                line.SetPosition(1, ray.GetPoint(laserDistance));

                StartCoroutine(LaserDoT(ray));
                yield return new WaitForSeconds(laserDuration);
                StopCoroutine(LaserDoT(ray));
                line.enabled = false;
                rb2d.bodyType = RigidbodyType2D.Dynamic;
                canMove = true;
            }
            // The cooldown follows each shot, so one cycle lasts warningDuration + laserDuration +
            // laserCooldown, which is 11 s with the defaults.
            yield return new WaitForSeconds(laserCooldown);

        }        
    }

    IEnumerator LaserDoT(Ray2D ray)
    {
        // Giving damage
        // Continuous damage
        // Can use a raycast because it's safer, otherwise use BoxCast
        while (line.enabled)
        {
            // Only the first collider on laserHitLayer within laserDistance is hit, so anything on
            // that layer in front of a player shields them.
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, laserDistance, laserHitLayer);
            if (hit.collider != null)
            {
                if (hit.collider.gameObject.name == "Player1")
                {
                    // Scaled by deltaTime so laserDamage is per second: 0.1 over a 5 s beam
                    // removes 0.5.
                    GameUIManager.player0Health -= laserDamage * Time.deltaTime;
                }
                if (hit.collider.gameObject.name == "Player2")
                {
                    GameUIManager.player1Health -= laserDamage * Time.deltaTime;
                }
            }
            // Waits one frame, so there is one raycast per frame.
            yield return null;
        }
    }
}
