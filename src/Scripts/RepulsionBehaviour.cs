/*
 * Gives the players an area pulse, limited by a cooldown, that pushes enemies away. Each frame,
 * PulseCheck advances the timer and updates the UI bar. When Fire1 is pressed after the cooldown,
 * it spawns particles and starts one coroutine for each living player. Each coroutine pushes
 * enemies within repulsionRad and pauses one script on each for disabledDuration. The players
 * array found in Start needs at least two objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RepulsionBehaviour : MonoBehaviour
{
    [Tooltip("Layer which is affected by pulse")]
    public LayerMask maskEnemies;
    [Tooltip("Reference to UI pulse bar")]
    public Slider pulseBar;
    public GameObject pulseParticle;
    [Tooltip("Radius of repulsion AOE")]
    public float repulsionRad = 5;
    public float repulsionForce = 5;
    public float pulseCooldown = 3f;
    [Tooltip("Amount of time enemy's behaviour will be disabled after pulse")]
    public float disabledDuration = 1f;
    
    private Text pulseReadyText;
    private GameObject[] players;
    private Collider2D[] enemiesP1;
    private Collider2D[] enemiesP2;
    private float timeTillPulse;
    private bool pulsed;

    void Start()
    {
        players = GameObject.FindGameObjectsWithTag("Player");
        // Starting at the full cooldown makes the pulse available almost at once instead of after
        // a first wait.
        timeTillPulse = pulseCooldown;
        pulseReadyText = pulseBar.GetComponentInChildren<Text>();
    }

    void Update()
    {
        PulseCheck();
    }

    /// <summary>
    /// Acitvate repulsion particle
    /// </summary>
    void PulseParticle()
    {
        // player0Health gates the effect at players[1], and player1Health gates the one at
        // players[0], the same pairing PulseCheck uses for the pushes.
        if(GameUIManager.player0Health > 0)
        {
            GameObject particleObj1 = Instantiate(pulseParticle, players[1].transform.position, Quaternion.identity);
            particleObj1.transform.rotation = Quaternion.Euler(-90, 0, 0);
            var main = particleObj1.GetComponent<ParticleSystem>().main;
            // Lifetime is distance divided by speed, so particles fade near the pulse edge; for
            // example, radius 5 at start speed 10 gives 0.5 s.
            main.startLifetime = repulsionRad / main.startSpeed.constant;
            Destroy(particleObj1, 1 );
        }
        
        if(GameUIManager.player1Health > 0)
        {
            GameObject particleObj = Instantiate(pulseParticle, players[0].transform.position, Quaternion.identity);
            particleObj.transform.rotation = Quaternion.Euler(-90, 0, 0);
            var main = particleObj.GetComponent<ParticleSystem>().main;
            main.startLifetime = repulsionRad / main.startSpeed.constant;
            Destroy(particleObj, 1 );
        }
        
    }

    /// <summary>
    /// Player repulsion check + UI updated
    /// </summary>
    void PulseCheck()
    {
        timeTillPulse += Time.deltaTime;
        // The timer must be strictly past the cooldown, and any positive raw Fire1 value counts,
        // so holding the button fires again each time the cooldown passes.
        if (timeTillPulse > pulseCooldown && Input.GetAxisRaw("Fire1") > 0)
        {
            PlayerController.instance.sfxController.PlaySound(PlaySoundEffects.Sounds.Repulsion); 
            PulseParticle();
            if(GameUIManager.player1Health > 0)
            { 
                StartCoroutine(Pulse1(players[0]));
            }
            
            if(GameUIManager.player0Health > 0)
            {
                 StartCoroutine(Pulse2(players[1]));
            }
            
            
            timeTillPulse = 0;
        }
        // This is elapsed time over cooldown; for example, with a 3 s cooldown the bar reads 0.5
        // after 1.5 s. The timer keeps growing past 1 while waiting, and the label shows once the
        // ratio reaches 1.
        pulseBar.value = timeTillPulse / pulseCooldown;
        pulseReadyText.enabled = pulseBar.value >= 1;
    }
    
    /// <summary>
    /// Player 1 enemy repulsion
    /// </summary>
    /// <param name="player">Plater GameObject</param>
    IEnumerator Pulse1(GameObject player)
    {
        enemiesP1 = Physics2D.OverlapCircleAll(player.transform.position, repulsionRad, maskEnemies);
        foreach (Collider2D enemy in enemiesP1)
        {
            Vector3 direction = enemy.transform.position - player.transform.position;
            Rigidbody2D rigb = enemy.GetComponent<Rigidbody2D>();
            // GetComponent returns only the first MonoBehaviour on the enemy, so just that one
            // script is paused. Each enemy is expected to carry a Rigidbody2D.
            MonoBehaviour script = enemy.GetComponent<MonoBehaviour>();
            if(script != null)
            {
                script.enabled = false;
            }
            
            // Scaling by mass gives every enemy the same acceleration whatever its weight. Because
            // the force is applied at the player's position, off-centre enemies can also be spun.
            rigb.AddForceAtPosition(direction.normalized * rigb.mass * repulsionForce, player.transform.position);
        }

        // Enemies destroyed during the wait test false and are skipped; each survivor gets that
        // first script re-enabled.
        yield return new WaitForSeconds(disabledDuration);
        foreach (Collider2D enemy in enemiesP1)
        {
            if (enemy)
            {
                MonoBehaviour script = enemy.GetComponent<MonoBehaviour>();
                if(script != null)
                {
                    script.enabled = true;
                }
            }
        }
    }
    
    /// <summary>
    /// Player 2 enemy repulsion
    /// </summary>
    /// <param name="player">Plater GameObject</param>
    IEnumerator Pulse2(GameObject player)
    {
        // This is the same routine as Pulse1 for the other player. It keeps its own array because
        // both coroutines start in the same frame, so each can restore the enemies it hit.
        enemiesP2 = Physics2D.OverlapCircleAll(player.transform.position, repulsionRad, maskEnemies);
        foreach (Collider2D enemy in enemiesP2)
        {
            Vector3 direction = enemy.transform.position - player.transform.position;
            Rigidbody2D rigb = enemy.GetComponent<Rigidbody2D>();
            MonoBehaviour script = enemy.GetComponent<MonoBehaviour>();
            if(script != null)
            {
                script.enabled = false;
            }
            
            rigb.AddForceAtPosition(direction.normalized * rigb.mass * repulsionForce, player.transform.position);
        }

        yield return new WaitForSeconds(disabledDuration);
        foreach (Collider2D enemy in enemiesP2)
        {
            if (enemy)
            {
                MonoBehaviour script = enemy.GetComponent<MonoBehaviour>();
                if(script != null)
                {
                    script.enabled = true;
                }
            }
            
        }
    }
}
