/*
 * Base behaviour shared by the enemy types below. Awake caches the rigidbody, the CameraData found
 * on the GameController-tagged object, both players (looked up by name) and the sound controller.
 * Particle hits shrink the health circle and start a short invulnerable window, which subclasses
 * run down by calling CheckDamage every frame. When the fill reaches zero, EnemyExplosion awards
 * score, may drop a pickup and removes the enemy from the wave list in a way that depends on its
 * parent. InitTracking and Tracking pick the target player, and the arena checks compare positions
 * with the CameraData bounds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseEnemy : MonoBehaviour
{
    /// <summary>
    /// Divides each particle hit. The fill drops by lineDamage / enemyHealth, so with lineDamage 10
    /// and enemyHealth 50 a hit removes 0.2 and five hits empty it.
    /// </summary>
    public float enemyHealth;                           //Cookie's total health, corresponds to when the image fill is = 0 
    public float enemySpeed;                            //Cookie's movement speed
    public Image healthCircle;                          //Image for healthcircle UI
    public float dmgInvulTime;                          //How long the enemy is invunrable after taking 1 hit

    /// <summary>
    /// CheckDamage adds to this while dmgable is false. Once it reaches dmgInvulTime both are
    /// reset, so with 0.5 the enemy ignores hits for about half a second.
    /// </summary>
    [HideInInspector] public float invulTimer;          //0 = default
    
    //target tracking
    [SerializeField]
    public GameObject[] Players;                        //Array to store players
    public GameObject selectedPlayer;                   //Current player to target

    /// <summary>
    /// Tracking refreshes this as the offset from this enemy to selectedPlayer; the laser enemy
    /// reads it for its orbit and range checks.
    /// </summary>
    public Vector3 shortestVectorToPlayer;
    [Range(0f,1f)]
    public float damageToPlayer = 0.2f;

    //SFX
    public Animator anim;
    public GameObject smallExplodeParticle;
    public GameObject explodeParticle;
    const float particleLifetime = 2f;
    public GameObject chargePrefab;
    public CameraData cameraData;
    public float scoreIncrease;
    public Rigidbody2D rb2d;
    GameObject gameManager;
    [HideInInspector] public PlaySoundEffects sfxController;
    public bool dmgable = true;
    private bool playSound = true;
    /// <summary>
    /// A value of -1 turns the power-up branch off, since spawnPowerUps rolls 0 to 99 and no roll
    /// is at or below -1.
    /// </summary>
    [Range(-1,100)]
    public float spawnPowerUpPercentage = 20f;
    /// <summary>
    /// This is tested only after the power-up roll fails. With 20 and 100, rolls 0–20 give a
    /// power-up and rolls 21–99 give a charge.
    /// </summary>
    [Tooltip("this value - spawnPowerUpPercentage is the real percentage")]
    [Range(-1,100)]
    public float spawnChargePercentage = 100f;

    void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
        gameManager = GameObject.FindGameObjectWithTag("GameController");
        cameraData = gameManager.GetComponent<CameraData>();
        // Objects on layer 8 pass through each other. The setting is global to Physics2D, so each
        // enemy's Awake sets it again.
        Physics2D.IgnoreLayerCollision(8, 8);
        // Players are found by object name here; the subclasses' Start replaces this array with
        // PlayerController's list.
        Players = new GameObject[2];
        Players[0] = GameObject.Find("Player1");
        Players[1] = GameObject.Find("Player2");
        sfxController = GetComponent<PlaySoundEffects>();
    }

    //Check if hit
    public void CheckDamage()
    {
        //if hit, invulnerable
        if (!dmgable)
        {
            if (anim!=null)
            {
                anim.SetBool("hit", true);
            }
            // The timer only advances when this method is called, by one frame's Time.deltaTime
            // per call. The animator's "hit" flag stays on for the whole window and is cleared on
            // the first frame damage is allowed again.
            invulTimer += Time.deltaTime;
            
            if (invulTimer >=  dmgInvulTime)
            {
                invulTimer = 0;
                dmgable = true;
            }
        }
        else
        {
            if (anim != null)
            {
                anim.SetBool("hit", false);
            }
        }
    }

    public void OnParticleCollision()
    {
        // A hit lands only outside the invulnerable window and while some fill is left.
        if (dmgable && healthCircle.fillAmount > 0f)
        {
            // The hit sound is skipped if the audio source is already playing, so rapid hits don't
            // restart it.
            if (!sfxController.audioSR.isPlaying)
            {
                sfxController.PlaySound(1);
            }
            dmgable = false;
            healthCircle.fillAmount -= (PlayerController.instance.lineDamage / enemyHealth);

            //enemy explode when Health = 0
            if (healthCircle.fillAmount <= 0)
            {
                Tutorial.enemyCount--;
                ScreenShake.instance.Shake(1);
                EnemyExplosion();
            }
        }
    }



    public void EnemySmallExplosion()
    {
        GameObject spawn = Instantiate(smallExplodeParticle, this.transform.position, Quaternion.identity);
        Destroy(spawn, particleLifetime);

    }
    public void EnemyExplosion()
    {
        //If the object is snake, destroy body parts aswell
        //when destroy, increase score
        if (playSound)
        {
            // playSound doubles as a once-only guard: the first call clears it, so score, drops
            // and wave removal happen at most once per enemy.
            playSound = false;
            sfxController.PlaySound(2);
            GameObject spawn = Instantiate(explodeParticle, this.transform.position, Quaternion.identity);
            Destroy(spawn, particleLifetime);
            spawnPowerUps();
            GameUIManager.instance.currentScore += scoreIncrease;

            // transform.parent must exist, because its name is read before any branch. A parent
            // whose name contains "Large" marks a large-boss segment; its grandparent is the wave
            // entry and holds the LargeBossBehaviour that removes the parts.
            if (this.transform.parent.gameObject.name.Contains("Large"))
            {
                LevelManager.instance.currentWaveEnemies.Remove(this.gameObject.transform.parent.transform.parent.gameObject);
                LargeBossBehaviour largebossBehaviour = this.transform.parent.transform.parent.GetComponent<LargeBossBehaviour>();
                largebossBehaviour.DestroyParts(0);
            }
            else if (!this.gameObject.name.Contains("Snake"))
            {
                LevelManager.instance.currentWaveEnemies.Remove(this.gameObject);
                // The enemy is moved far off-screen so it vanishes at once, while the Destroy call
                // waits one second.
                this.transform.position = new Vector3(1000,1000,1000);
                Destroy(this.gameObject, 1f);


            }
            else if (this.gameObject.name.Contains("Snake"))
            {
                // A snake segment's parent is the wave entry, and the parent's Snake script is
                // told to remove the rest.
                LevelManager.instance.currentWaveEnemies.Remove(this.gameObject.transform.parent.gameObject);
                Destroy(this.gameObject);

                Snake snakebehaviour = this.transform.parent.GetComponent<Snake>();
                snakebehaviour.StartDestroy(0);
            }
        }
    }

    public virtual void OnCollisionEnter2D(Collision2D other)
    {
        // Contact damage needs a Player-tagged object, no active power-up, and an enemy whose name
        // lacks "Crescent".
        if (other.gameObject.tag == "Player" && !PowerUpManager.instance.powerUse
            && !gameObject.name.Contains("Crescent"))
        {
            ScreenShake.instance.Shake(0.3f);
            EnemySmallExplosion();

            // Player1 maps to player0Health and Player2 to player1Health. Any other name still
            // gets the shake and particle, but no damage.
            if (other.gameObject.name == "Player1")
            {
                sfxController.PlaySound(0);
                GameUIManager.player0Health -= damageToPlayer;
            }
            else if(other.gameObject.name == "Player2")
            {
                sfxController.PlaySound(0);
                GameUIManager.player1Health -= damageToPlayer;
            }
        }
    }

    /// <summary>
    /// A missing or inactive player keeps a zero vector, so it compares as distance 0. On equal
    /// distances Players[1] is chosen.
    /// </summary>
    public void InitTracking()                  //For now, we have a list of all player, then determine which player is nearer
    {
        Vector3 player0 = Vector3.zero;
        Vector3 player1 = Vector3.zero;

        if (Players[0] != null)
        {
            if (Players[0].activeSelf)          //Check if player is here
            {
                player0 = Players[0].transform.position - transform.position;
            }
            else
            {
                player0 = Vector3.zero;
            }

        }

        if (Players[1] != null)
        {
            if (Players[1].activeSelf)          //Check if player is here
            {
                player1 = Players[1].transform.position - transform.position;
            }
            else
            {
                player1 = Vector3.zero;
            }
        }

        selectedPlayer = (player0.magnitude < player1.magnitude) ? Players[0] : Players[1];

    }

    public void Tracking()            //check which player is currently being targeted
    {
        if (selectedPlayer != null)
        {
            // If the target is inactive, it switches to the other slot before the offset is
            // computed.
            if (!selectedPlayer.activeSelf)
            {
                if (selectedPlayer == Players[0])
                    selectedPlayer = Players[1];
                else
                    selectedPlayer = Players[0];
            }
          
            Vector3 positionOfPlayer = selectedPlayer.transform.position;
            shortestVectorToPlayer = positionOfPlayer - transform.position;
        }

    }
    
    public void spawnPowerUps()
    {
        int percent = Random.Range(0, 100);
        // The int overload of Random.Range returns 0 to 99, so the percentage fields compare
        // against a roll from that range.
        if (percent <= spawnPowerUpPercentage)
        {
            // Picks a prefab from PowerUpManager's list, each with equal chance.
            int chooser = Random.Range(0, PowerUpManager.instance.powerUps.Length);
            Instantiate(PowerUpManager.instance.powerUps[chooser], transform.position, Quaternion.identity);
        }
        else if(percent <= spawnChargePercentage)
        {
            Instantiate(chargePrefab, transform.position, Quaternion.identity);
        }
    }

    public void MoveTowardsCenter()
    {
        // Velocity is set once, not every frame, so the enemy keeps this heading until other code
        // changes it.
        Vector3 trackCenter = cameraData.center - transform.position;
        GetComponent<Rigidbody2D>().velocity = trackCenter.normalized * enemySpeed;
    }

    public bool CheckIfEnteredArena(Vector3 pos)
    {
        // This is a strict test on the pivot only: the enemy counts as entered once its center
        // crosses into the bounds.
        if (pos.x > cameraData.screenMinX && pos.x < cameraData.screenMaxX && 
            pos.y > cameraData.screenMinY && pos.y < cameraData.screenMaxY)
        {
            return true;
        }
        else
            return false;
    }

    // Check whether the transform has moved past the arena
    public bool CheckIfOutsideArena(Vector3 pos, float len)
    {

        float posX = pos.x;
        float posY = pos.y;

        // True only when the whole extent len lies past an edge. With screenMaxX 10 and len 1, x
        // 11.5 gives 10.5 > 10 (outside), but x 10.5 does not.
        if (posX - len > cameraData.screenMaxX || posX + len < cameraData.screenMinX || 
            posY - len > cameraData.screenMaxY || posY + len < cameraData.screenMinY)
        {
            return true;
        }
        else
            return false;

    }
}
