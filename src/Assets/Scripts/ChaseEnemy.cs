/*
 * Chases the nearer player, with its collider off until the whole sprite is inside the camera
 * bounds. Bumping a player stops it. If at least half its health fill remains, it then charges an
 * explosion for explodeDuration seconds, damages any player inside the blast radius and loses
 * explodeSelfDmgAmt of its own fill. Otherwise it resumes the chase at once. Update runs
 * targeting, movement and the invulnerability timer every frame before handling the charge.
 */
using UnityEngine;

public class ChaseEnemy : BaseEnemy {

    Collider2D colli2D;
    float radius;
    public GameObject explosionRadiusObj;
    public GameObject explodeCountdown;
    public float explodeDuration;
    /// <summary>
    /// Seconds spent charging since the last bump. It is reset to 0 whenever the charge ends,
    /// whether or not the blast fired.
    /// </summary>
    float explodeTimer;

    [Tooltip("Layermask for player 1")]
    public LayerMask maskPlayer0;
    [Tooltip("Layermask for player 2")]
    public LayerMask maskPlayer1;

    /// <summary>
    /// A player collision clears this and the end of the charge sets it again. While it is false
    /// the enemy stands still and deals no contact damage.
    /// </summary>
    bool canMove = true;
    [Tooltip("Amount if damage explosion does to player")]
    public float explodePlayerDmg = 0.7f;
    [Tooltip("Amount of enemy health reduced after explosion")]
    public float explodeSelfDmgAmt = 0.55f;

    // Use this for initialization
    void Start()
    {
        //Populating the array with the list of all players, assumes we only have 2 
        Players = PlayerController.instance.player;

        // Start has already swapped in PlayerController's list, so the nearer player is picked
        // from that.
        InitTracking();                             //no need ref, becos only at start

        colli2D = GetComponent<CircleCollider2D>();
        // The collider stays off until Update finds the whole sprite inside the camera bounds, so
        // the enemy cannot be hit or bump players while entering.
        colli2D.enabled = false;

        // Half the rendered width, used as the margin in that bounds check.
        radius = gameObject.GetComponent<Renderer>().bounds.size.x / 2;
        anim = GetComponent<Animator>();

    }

    // Update is called once per frame
    void Update()
    {

        if (
            transform.position.x - radius >= cameraData.screenMinX &&
            transform.position.x + radius <= cameraData.screenMaxX &&
            transform.position.y - radius >= cameraData.screenMinY &&
            transform.position.y + radius <= cameraData.screenMaxY)
        {
            colli2D.enabled = true;

        }
        // Tracking runs before Movement so that Movement uses the current target.
        Tracking();
        Movement();
        CheckDamage();
        
        if (!canMove)
        {
            // Only enemies with at least half their fill left explode. Below that, a bump stops
            // the enemy for just one frame before it resumes.
            if (healthCircle.fillAmount >= 0.5f)
            {
                explosionRadiusObj.SetActive(true);
                explodeTimer += Time.deltaTime;
                // Lerp with t = explodeDuration * deltaTime eases the countdown ring toward the
                // radius ring's scale; the ring is set back to zero when the charge ends.
                explodeCountdown.transform.localScale = Vector3.Lerp(explodeCountdown.transform.localScale,
                    explosionRadiusObj.transform.localScale, explodeDuration * Time.deltaTime);

                if (explodeTimer >= explodeDuration)
                {
                    sfxController.PlaySound(3);
                    ScreenShake.instance.Shake(0.5f);
                    EnemySmallExplosion();
                    // check if able to hit
                    RaycastHit2D hit0 = Physics2D.CircleCast(transform.position, explosionRadiusObj.transform.localScale.x, Vector2.up, 0, maskPlayer0);
                    RaycastHit2D hit1 = Physics2D.CircleCast(transform.position, explosionRadiusObj.transform.localScale.x, Vector2.up, 0, maskPlayer1);
                    if (hit0)
                    {
                        GameUIManager.player0Health -= explodePlayerDmg;
                    }
                    if (hit1)
                    {
                        GameUIManager.player1Health -= explodePlayerDmg;
                    }

                    explosionRadiusObj.SetActive(false);
                    explodeCountdown.transform.localScale = Vector3.zero;

                    explodeTimer = 0;
                    canMove = true;
                    // The blast also costs the enemy: a fill of 0.8 drops to 0.25, below 0.5, so
                    // its next bump won't explode. A fill of 0.5 reaches zero and the enemy dies.
                    healthCircle.fillAmount -= explodeSelfDmgAmt;
                    if (healthCircle.fillAmount <= 0f)
                    {
                        EnemyExplosion();
                    }


                }
            }
            else
            {
                explosionRadiusObj.SetActive(false);
                explodeCountdown.transform.localScale = Vector3.zero;
                explodeTimer = 0;
                canMove = true;
            }
        }
    }

  private void Movement()
    {
        if(canMove)
        {
            Vector3 directionToTravel = selectedPlayer.transform.position - transform.position;

            GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
            // Aims at a point one unit short of the player along the approach line, so the enemy
            // stops about a unit away. Velocity is zeroed first so physics adds no motion.
            transform.position = Vector3.MoveTowards(transform.position, selectedPlayer.transform.position - (directionToTravel.normalized), enemySpeed * Time.deltaTime);
        
            float angle = Mathf.Atan2(directionToTravel.y, directionToTravel.x) * Mathf.Rad2Deg;

            // Subtracting 90 turns the sprite's up axis toward the player: a direction of (0,1)
            // gives atan2 = 90°, so no rotation is applied.
            transform.rotation = Quaternion.Euler(0f, 0f, angle - 90);

        }
    }

    public override void OnCollisionEnter2D(Collision2D other)
    {
        // Unlike the base version, this requires canMove, so a charging enemy deals no further
        // contact damage. It also has no "Crescent" check.
        if (other.gameObject.tag == "Player" 
            && canMove && !PowerUpManager.instance.powerUse)
        {
            ScreenShake.instance.Shake(0.3f);
            EnemySmallExplosion();
            if (other.gameObject.name == "Player1")
            {

                sfxController.PlaySound(0);
                GameUIManager.player0Health -= damageToPlayer;
                if (GameUIManager.player0Health <= 0)
                {
                    ScreenShake.instance.Shake(0.5f);
                }
            }
            else if (other.gameObject.name == "Player2")
            {
                sfxController.PlaySound(0);
                GameUIManager.player1Health -= damageToPlayer;
                if (GameUIManager.player1Health <= 0)
                {
                    ScreenShake.instance.Shake(0.5f);
                }
            }
            // Begins the charge that Update handles.
            canMove = false;
        }
        
    }

}
