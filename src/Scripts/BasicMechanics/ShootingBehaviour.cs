using UnityEngine;

public class ShootingBehaviour : BaseEnemy {
    float timeSinceShoot;
    [Header("Shooting properties")]
    [Tooltip("Time until this can shoot")]
    public float timeToShoot = 10;
    [Tooltip("Projectile to shoot")]
    public GameObject proj;
    [Tooltip("World/Plane to spawn projectiles in")]
    public GameObject plane;
    MoveBehaviour moveData;
    Collider2D collide;
    // Use this for initialization
    void Start () {
        InitTracking();
        MoveTowardsCenter();
        // Update uses moveData and collide without null checks, so this object needs a
        // MoveBehaviour and a Collider2D or it throws every frame once inside the arena.
        moveData = GetComponent<MoveBehaviour>();
        collide = GetComponent<Collider2D>();
    }
	
	// Update is called once per frame
	void Update () {
        if (!CheckIfEnteredArena(transform.position))
            return;

        //Get move data, stop moving the enemy and allow damage
        moveData.hasRandomMove = true;
        // Zeroing the velocity every frame in the arena leaves MoveBehaviour's transform movement
        // as the only motion.
        rb2d.velocity = Vector2.zero;
        collide.isTrigger = false;

        //Track the player
        Tracking();
        CheckDamage();

        //Time until enemy shoots projectiles
        timeSinceShoot += Time.deltaTime;
        if (timeSinceShoot > timeToShoot)
        {
            EnemyShoot();
            timeSinceShoot = 0f;
        }

    }

    //Spawn a projectile and move it towards the player
    void EnemyShoot ()
    {
        // The proj prefab must carry ProjectileBehaviour; otherwise GetComponent returns null and
        // Move throws.
        GameObject spawnProj = Instantiate(proj);
        Vector3 dir = shortestVectorToPlayer.normalized;
        spawnProj.transform.position = this.transform.position;
        spawnProj.GetComponent<ProjectileBehaviour>().Move(dir);
    }

}
