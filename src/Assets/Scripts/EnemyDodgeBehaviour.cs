using UnityEngine;
using UnityEngine.UI;
using System.Linq;

//Periodic Avoid Behaviour, works by taking the shortest vector pointing towards player and pointing away from the player

public class EnemyDodgeBehaviour : BaseEnemy {

    // Use this for initialization
    public Vector3 vel;
    bool hasInitMove;
    Collider2D collide;

    [Tooltip("Range of detection")]
    public float dist;                         //detection range

    [Header("Move Limits")]
    [Tooltip("How far would it move?")]
    public float minX, maxX, minY, maxY;

    void Start () {

        //Populating the array with the list of all players, assumes we only have 2 
        Players = PlayerController.instance.player;
        // Picks a random initial direction with z = 0. If all four limits are zero, the normalized
        // vector is zero and the enemy never starts moving.
        vel = new Vector3(
               Random.Range(minX, maxX),
               Random.Range(minY, maxY));
        MoveTowardsCenter();
        collide = GetComponent<Collider2D>();
        rb2d = GetComponent<Rigidbody2D>();
    }
	
	// Update is called once per frame
	void Update () {
        // The enemy drifts toward the center until inside the arena, then switches once to its
        // random velocity and becomes solid.
        if (CheckIfEnteredArena(transform.position)  && !hasInitMove)
        {
            rb2d.velocity = vel.normalized * enemySpeed;
            hasInitMove = true;
            collide.isTrigger = false;
        }
        int layerMask = 1 << 8;
        // Only a single hit is returned, so another collider in range can hide a player from
        // detection.
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, dist, Vector2.zero, 0, ~layerMask);  // circlecast all layers except layer 8(enemies)
        if (hit)
        {
            if (hit.transform.name == "Player1" || hit.transform.name == "Player2")
            {
                DodgeAway(hit.transform.gameObject);
            }
        }

        CheckDamage();

    }

    void DodgeAway(GameObject target)
    {

        Vector3 directToMove = target.transform.position - transform.position;
        // The deltaTime factor cancels out when the vector is normalized on the next line, so the
        // dodge speed is always enemySpeed.
        vel = -directToMove.normalized * Time.deltaTime;
        gameObject.GetComponent<Rigidbody2D>().velocity = vel.normalized * enemySpeed;
    }

    
}
