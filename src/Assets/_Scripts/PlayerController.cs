/*
 * Controls two players, each moved by its own stick, and the particle line that can link them.
 * Each frame, Update returns any player outside the camera bounds to the center with zero health,
 * moves both players, and toggles and sizes the line with the right trigger. It then pulls the
 * line particles toward player 1, handles death and revival, and fires the screen-clearing bomb
 * with the left trigger. Other scripts read formLine, playerDead, distance and lineDamage through
 * the static instance. Health and the charge bar live in GameUIManager, and power-up state lives
 * in PowerUpManager. The first instance to Awake is kept; any later one destroys its whole
 * GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    #region Singleton
    public static PlayerController instance;
    private void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(this.gameObject);
    }
    #endregion

    [Header("Players")]
    [Tooltip("Place both players here")]
    public GameObject[] player;
    [Tooltip("Default player move speed")]
    public float moveSpeed = 5.0f;
    [Tooltip("Speed when player is linked")]
    public float slowerMoveSpeed;
    [HideInInspector]
    public bool formLine = false;
    /// <summary>
    /// Edge flag for the right trigger axis, so holding the trigger toggles the line only once; it
    /// clears only when the axis drops to zero or below.
    /// </summary>
    bool formLineButtonPressed = false;
    /// <summary>
    /// The same kind of edge flag for the left trigger, used by the bomb in ClearScreenBomb.
    /// </summary>
    public bool changePlayerButtonPressed = false;
    [Tooltip("Put the enemy layer here")]
    public LayerMask maskEnemies;
    public LayerMask maskPlayer0;
    public LayerMask maskPlayer1;
    /// <summary>
    /// Read from the same GameObject; it supplies the screen bounds and the arena center.
    /// </summary>
    CameraData cameraData;
    /// <summary>
    /// Stick angles in radians from Atan2(x, y), measured from straight up and recomputed in every
    /// MovePosition call.
    /// </summary>
    float pointLeft;
    float pointRight;
    [HideInInspector]
    public float distance;
    public GameObject[] shield;

    [Header("Line Variables")]
    [Tooltip("Max line length before breaking")]
    public float maxLineLength;
    ParticleSystem ps;
    ParticleSystemRenderer psr;
    [Tooltip("Particle moving speed")]
    public float particleMovingSpeed;
    /// <summary>
    /// Set to particleMovingSpeed minus distance while linked, so the particles move more slowly as
    /// the players spread apart.
    /// </summary>
    float currentParticleMoveSpeed;
    [Range(0.01f, 1f)]
    [Tooltip("Default damage of the line")]
    public float lineDamageAmt;
    [HideInInspector]
    public float lineDamage;
    [HideInInspector]
    public bool playerDead = false;
    public float reviveDetectionRadius;
    public GameObject reviveFeedback;
    public GameObject reviveRadius;
    public GameObject[] playerExplode;

    [Header("Clear Screen Stuff")]
    public GameObject enemyExplodeParticles;
    public GameObject clearScreenParticles;
    public float explodeTime;
    [HideInInspector]
    public bool diamondCheck;
    /// <summary>
    /// Time elapsed since diamondCheck went true.
    /// </summary>
    float diamondTime;

    public ParticleSystem reviveParticle;
    public Material[] reviveMat;

    [HideInInspector]
    public PlaySoundEffects sfxController;
    /// <summary>
    /// Starts true so no sound plays at startup; each toggle clears it so the link or unlink sound
    /// plays exactly once.
    /// </summary>
    private bool soundPlayed = true;

    private void Start()
    {
        cameraData = GetComponent<CameraData>();
        // GetComponentInParent checks player[0] itself first and then its parents, so the line's
        // ParticleSystem can sit on the player or on a shared parent.
        ps = player[0].GetComponentInParent<ParticleSystem>();
        psr = ps.GetComponent<ParticleSystemRenderer>();
        sfxController = GetComponent<PlaySoundEffects>();
        DiamondBehaviour.checkPlayers = true;
    }
    void Update()
    {
        // LineFormation runs before ParticleLine, so the particle speed used this frame comes from
        // this frame's distance.
        CheckPlayerPos();
        MovementControls();
        LineFormation();
        ParticleLine();
        PlayerDeath();
        ClearScreenBomb();
    }

    private void ClearScreenBomb()
    {
        // Acts only on the frame the trigger first goes above zero, and the charge bar must also
        // be full.
        if (Input.GetAxisRaw("LeftTrigger") > 0 && !changePlayerButtonPressed)
        {
            changePlayerButtonPressed = true;

            if (GameUIManager.instance.specialChargeBar.fillAmount >= 1)
            {
                sfxController.PlaySound(7);
                ScreenShake.instance.Shake(5.0f);
                GameUIManager.instance.bombUsed++;
                // diamondCheck stays true for just over 0.2 seconds; see the timer below.
                diamondCheck = true;
                GameUIManager.instance.specialChargeBar.fillAmount = 0;
                GameObject p1PB = Instantiate(clearScreenParticles, player[0].transform.position, Quaternion.identity);
                GameObject p2PB = Instantiate(clearScreenParticles, player[1].transform.position, Quaternion.identity);
                Destroy(p1PB, 1f);
                Destroy(p2PB, 1f);

                // Enemies are handled by name. Objects whose name contains "Large" or "Snake" go
                // through their boss scripts. Every other enemy is moved far off to (1000, 1000,
                // 1000) and destroyed after a second, which keeps its AudioSource alive for the
                // sound started just before. Each listed enemy needs a PlaySoundEffects component.
                foreach (GameObject enemyExploded in LevelManager.instance.currentWaveEnemies)
                {
                    if (enemyExploded != null)
                    {
                        PlaySoundEffects soundPlayer = enemyExploded.GetComponent<PlaySoundEffects>();
                        soundPlayer.PlaySound(2);
                        GameObject particlesE = Instantiate(enemyExplodeParticles, enemyExploded.transform.position, Quaternion.identity);
                        Destroy(particlesE, explodeTime);
                        if (enemyExploded.name.Contains("Large"))
                        {
                            LargeBossBehaviour largeScript = enemyExploded.GetComponent<LargeBossBehaviour>();
                            largeScript.DestroyParts(0);
                        }
                        else if (enemyExploded.name.Contains("Snake"))
                        {
                            Snake snakeBoss = enemyExploded.GetComponent<Snake>();
                            snakeBoss.StartDestroy(0);
                        }
                        else
                        {
                            enemyExploded.transform.position = new Vector3(1000f, 1000f, 1000f);
                            Destroy(enemyExploded, 1f);
                        }
                    }
                }
                // Emptying the list keeps the same enemies from being handled again.
                LevelManager.instance.currentWaveEnemies.Clear();

                // Only in the "Tutorial" scene, every active object tagged "Enemy" is also
                // destroyed, and Tutorial.enemyCount drops by one for each.
                if (SceneManager.GetActiveScene().name == "Tutorial")
                {
                    GameObject[] enemies = GameObject.FindObjectsOfType<GameObject>();
                    foreach (GameObject enemy in enemies)
                    {
                        if (enemy.tag == "Enemy")
                        {
                            Destroy(enemy);
                            Tutorial.enemyCount--;
                        }
                    }
                }
            }
        }

        // Releasing the trigger re-arms the bomb input.
        if (Input.GetAxisRaw("LeftTrigger") <= 0)
            changePlayerButtonPressed = false;

        // Adds frame time until it passes 0.2 seconds, counting the bomb frame itself. At 60
        // frames per second, diamondCheck stays true for about 13 frames.
        if (diamondCheck)
        {
            diamondTime += Time.deltaTime;
            if (diamondTime > 0.2f)
            {
                diamondCheck = false;
                diamondTime = 0f;
            }
        }
    }
    private void MovementControls()
    {
        // The left stick drives player[0] and the right stick drives player[1].
        Vector3 inputL = new Vector3(Input.GetAxisRaw("HorizontalJoyLeft"), Input.GetAxisRaw("VerticalJoyLeft"));
        MovePosition(ref player[0], ref inputL);

        Vector3 inputR = new Vector3(Input.GetAxisRaw("HorizontalJoyRight"), Input.GetAxisRaw("VerticalJoyRight"));
        MovePosition(ref player[1], ref inputR);
    }
    private void LineFormation()
    {
        Vector3 delta_a_b = player[0].transform.position - player[1].transform.position;
        distance = delta_a_b.magnitude;

        ParticleSystem.CollisionModule colMod = ps.collision;

        // Forming line flags
        if (Input.GetAxisRaw("RightTrigger") > 0 && formLine && !formLineButtonPressed)
        {
            formLine = false;
            formLineButtonPressed = true;
            soundPlayed = false;
        }
        if (Input.GetAxisRaw("RightTrigger") > 0 && !playerDead && !formLine && !formLineButtonPressed)
        {
            formLine = true;
            formLineButtonPressed = true;
            soundPlayed = false;
        }
        if (Input.GetAxisRaw("RightTrigger") <= 0)
            formLineButtonPressed = false;

        if (formLine)
        {
            if (!soundPlayed)
            {
                sfxController.PlaySound(1);
                soundPlayed = true;
            }
            if (distance > maxLineLength) // if players are too far away, break the line
            {
                // Breaking the line by distance clears soundPlayed, so the unlink sound plays on
                // the next frame from the else branch.
                soundPlayed = false;
                formLine = false;
                colMod.enabled = false;
                psr.enabled = false;
                ps.Stop();
            }
            else
            {
                ParticleSystem.MainModule main = ps.main;
                // Example with maxLineLength 10, distance 4 and lineDamageAmt 0.5: ratio is 0.4,
                // start size is 1 − 0.75 × 0.4 = 0.7, lifetime is 0.4, and damage is 0.5 − 0.2 =
                // 0.3. At distance 0 the particles are size 1 with full damage; at maximum length
                // the size drops to 0.25 and damage to 0.
                float ratio = distance / maxLineLength;
                main.startSize = 1 - 0.75f * ratio;
                main.startLifetime = 1 * ratio;
                currentParticleMoveSpeed = particleMovingSpeed - distance;

                // While power-up 1 is in use, the line damage is multiplied by
                // dmgIncreaseMultiplier.
                if (PowerUpManager.instance.currentPowerUp == 1 && PowerUpManager.instance.powerUse)
                {
                    lineDamage = (lineDamageAmt - lineDamageAmt * ratio) * PowerUpManager.instance.dmgIncreaseMultiplier;
                }
                else
                    lineDamage = lineDamageAmt - lineDamageAmt * ratio;
                colMod.enabled = true;
                psr.enabled = true;
                ps.Play();
            }
        }
        else
        {
            if (!soundPlayed)
            {
                sfxController.PlaySound(2);
                soundPlayed = true;
            }
            colMod.enabled = false;
            psr.enabled = false;
            ps.Stop();
        }
    }
    private void MovePosition(ref GameObject obj, ref Vector3 input)
    {
        // Normalizing makes any nonzero tilt, including diagonals, move at full speed; zero input
        // stays zero.
        Vector3 normalized = input.normalized;
        Vector3 pos;

        if (formLine)
        {
            // Runs once per player call, so a linked pair shakes the screen twice per frame.
            ScreenShake.instance.Shake(0.1f);
            // While power-up 2 is in use, both shields are enabled and the speed is scaled; the
            // shields are set again on each of the two calls per frame.
            if (PowerUpManager.instance.currentPowerUp == 2 && PowerUpManager.instance.powerUse)
            {
                shield[0].SetActive(true);
                shield[1].SetActive(true);
                pos = obj.transform.position + normalized * Time.deltaTime * (slowerMoveSpeed * PowerUpManager.instance.speedIncreaseMultiplier);
            }
            else
            {
                shield[0].SetActive(false);
                shield[1].SetActive(false);
                pos = obj.transform.position + normalized * Time.deltaTime * (slowerMoveSpeed);
            }
        }
        else
        {
            if (PowerUpManager.instance.currentPowerUp == 2 && PowerUpManager.instance.powerUse)
            {
                shield[0].SetActive(true);
                shield[1].SetActive(true);
                pos = obj.transform.position + normalized * Time.deltaTime * (moveSpeed * PowerUpManager.instance.speedIncreaseMultiplier);
            }
            else
            {
                shield[0].SetActive(false);
                shield[1].SetActive(false);
                pos = obj.transform.position + normalized * Time.deltaTime * (moveSpeed);
            }

        }

        float pos_x = pos.x;
        float pos_y = pos.y;

        // Half the renderer's width is used as the margin on both axes.
        float offset = obj.GetComponent<Renderer>().bounds.size.x / 2;
        // Each axis is checked on its own: a move that would cross a bound keeps the old
        // coordinate on that axis only, so the player slides along the edge.
        if (pos_x - offset < cameraData.screenMinX || pos_x + offset > cameraData.screenMaxX)
            pos_x = obj.transform.position.x;

        if (pos_y - offset < cameraData.screenMinY || pos_y + offset > cameraData.screenMaxY)
            pos_y = obj.transform.position.y;

        pos.y = pos_y;
        pos.x = pos_x;
        obj.GetComponent<Rigidbody2D>().MovePosition(pos);

        // Atan2(x, y) measures clockwise from straight up, and negating it gives the Z rotation.
        // Pushing a stick right gives π/2, so the player turns to −90°.
        pointLeft = Mathf.Atan2(Input.GetAxisRaw("HorizontalJoyLeft"), Input.GetAxisRaw("VerticalJoyLeft"));
        pointRight = Mathf.Atan2(Input.GetAxisRaw("HorizontalJoyRight"), Input.GetAxisRaw("VerticalJoyRight"));
        // The rotation updates only while the stick is tilted, so the player keeps its facing when
        // the stick is released.
        if (input.magnitude != 0)
        {
            obj.transform.rotation = Quaternion.Euler(0, 0, -(obj == player[0] ? pointLeft : pointRight) * Mathf.Rad2Deg);
        }
    }
    private void PlayerDeath()
    {
        // An inactive player counts as dead; the line is forced off and the revive check for that
        // player starts.
        if (!player[0].activeSelf || !player[1].activeSelf) // player 0 or player 1 dies
        {
            formLine = false;
            playerDead = true;
            if (!player[0].activeSelf)
            {
                // The explosion coroutine is started on every frame that the player stays
                // inactive.
                StartCoroutine("Player1Explosion");
                reviveRadius.transform.position = player[0].transform.position;
                reviveFeedback.transform.position = player[0].transform.position;
                // A cast with distance 0 acts as an overlap test: it hits when an object on the
                // other player's layer is within reviveDetectionRadius of the dead player.
                RaycastHit2D hit = Physics2D.CircleCast(player[0].transform.position, reviveDetectionRadius, Vector2.up, 0, maskPlayer1);
                if (hit)
                {
                    // Health rises by 2 per second while the partner stays in range, so from 0 it
                    // reaches 1 in half a second. The Lerp factor (health − 0.5) / 2 is below zero
                    // during the first half and is clamped to 0, so the feedback only starts
                    // growing after health passes 0.5; at 0.9 the factor is 0.2.
                    if (GameUIManager.player0Health < 1.0f)
                    {
                        reviveParticle.GetComponent<ParticleSystemRenderer>().trailMaterial = reviveMat[0];
                        reviveParticle.transform.position = reviveRadius.transform.position;
                        reviveParticle.Play();
                        GameUIManager.player0Health += 2.0f * Time.deltaTime;
                        reviveFeedback.transform.localScale = Vector3.Lerp(reviveFeedback.transform.localScale, reviveRadius.transform.localScale, (GameUIManager.player0Health - 0.5f) / 2f);
                    }
                    else
                    {
                        // Reaching full health revives the player: it is reactivated, the feedback
                        // shrinks to zero, and the death flags are cleared.
                        sfxController.PlaySound(4);
                        reviveParticle.Stop();
                        GameUIManager.instance.shakeCheck = false;
                        player[0].SetActive(true);
                        reviveFeedback.transform.localScale = new Vector3(0, 0, 1);
                        playerDead = false;
                        GameUIManager.instance.countedDeathP1 = false;
                    }
                }
            }

            if (!player[1].activeSelf)
            {
                StartCoroutine("Player2Explosion");
                reviveRadius.transform.position = player[1].transform.position;
                reviveFeedback.transform.position = player[1].transform.position;
                // Mirrors the player 0 case, using player 1's health, the second revive material
                // and maskPlayer0.
                RaycastHit2D hit = Physics2D.CircleCast(player[1].transform.position, reviveDetectionRadius, Vector2.up, 0, maskPlayer0);
                if (hit)
                {
                    if (GameUIManager.player1Health < 1.0f)
                    {
                        reviveParticle.GetComponent<ParticleSystemRenderer>().trailMaterial = reviveMat[1];
                        reviveParticle.transform.position = reviveRadius.transform.position;
                        reviveParticle.Play();
                        GameUIManager.player1Health += 2.0f * Time.deltaTime;
                        reviveFeedback.transform.localScale = Vector3.Lerp(reviveFeedback.transform.localScale, reviveRadius.transform.localScale, (GameUIManager.player1Health - 0.5f) / 2f);
                    }
                    else
                    {
                        sfxController.PlaySound(4);
                        reviveParticle.Stop();
                        GameUIManager.instance.shakeCheck = false;
                        player[1].SetActive(true);
                        reviveFeedback.transform.localScale = new Vector3(0, 0, 1);
                        playerDead = false;
                        GameUIManager.instance.countedDeathP2 = false;
                    }
                }
            }
        }
        else
            reviveRadius.transform.position = new Vector2(1000, 1000);
    }
    private void CheckPlayerPos() // Check when they are outside the arena
    {
        if (CheckIfOutsideArena(player[0].transform.position))
        {
            // Moves the player back to the arena center and drops its health to 0.
            player[0].transform.position = cameraData.center;
            GameUIManager.player0Health = 0.0f;
        }

        if (CheckIfOutsideArena(player[1].transform.position))
        {
            player[1].transform.position = cameraData.center;
            GameUIManager.player1Health = 0.0f;
        }
    }
    public bool CheckIfOutsideArena(Vector3 pos) // Check an individual object's position
    {
        float pos_x = pos.x;
        float pos_y = pos.y;
        // The comparisons are strict, so a position exactly on a bound counts as inside.
        if (pos_x > cameraData.screenMaxX || pos_x < cameraData.screenMinX || pos_y > cameraData.screenMaxY || pos_y < cameraData.screenMinY)
        {
            return true;
        }
        return false;
    }
    private IEnumerator Player1Explosion()
    {
        // Shows the explosion effect at the dead player's position for two seconds of scaled time.
        playerExplode[0].SetActive(true);
        playerExplode[0].transform.position = player[0].transform.position;
        yield return new WaitForSeconds(2.0f);
        playerExplode[0].SetActive(false);
    }
    private IEnumerator Player2Explosion()
    {
        playerExplode[1].SetActive(true);
        playerExplode[1].transform.position = player[1].transform.position;
        yield return new WaitForSeconds(2.0f);
        playerExplode[1].SetActive(false);
    }
    private void ParticleLine()
    {
        // Reads up to 10000 live particles into the shared static buffer, edits them, and writes
        // the same count back.
        int count = ps.GetParticles(particles);

        for (int i = 0; i < count; i++)
        {
            ParticleSystem.Particle particle = particles[i];

            // While power-up 1 is in use the particles are tinted magenta; otherwise they are
            // white.
            if (PowerUpManager.instance.currentPowerUp == 1 && PowerUpManager.instance.powerUse)
                particle.startColor = Color.magenta;
            else
                particle.startColor = Color.white;

            Vector3 delta_a_b = player[1].transform.position - player[0].transform.position;
            // Each particle heads for a point half a unit short of player 1 on the line from
            // player 0, moving at most currentParticleMoveSpeed units per second.
            particle.position = Vector3.MoveTowards(particle.position, player[1].transform.position - (delta_a_b.normalized * 0.5f), Time.deltaTime * currentParticleMoveSpeed);
            particles[i] = particle;
        }
        ps.SetParticles(particles, count);
    }

    /// <summary>
    /// Static, so all instances share one buffer; particles beyond the 10000th are not read or
    /// moved.
    /// </summary>
    static ParticleSystem.Particle[] particles = new ParticleSystem.Particle[10000];
}
