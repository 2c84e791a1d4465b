/*
 * Drifts toward the screen center until its pivot enters the arena. It then enables its collider,
 * launches once in a random direction, and each frame eases its speed back into the range minSpeed
 * to maxSpeed.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class BouncingEnemy : BaseEnemy
{
   
    Vector2 force;               
    bool initMoved;
    Collider2D colli2D;
    public float minSpeed = 4f;
    public float maxSpeed = 24f;
    [Tooltip("Fraction of current speed to be incremented per second")]
    public float acceleration = 0.3f;
   
    // Use this for initialization
    void Start()
    {
        //Populating the array with the list of all players, assumes we only have 2 
        Players = PlayerController.instance.player;

        initMoved = false;
        colli2D = gameObject.GetComponent<CircleCollider2D>();
        colli2D.enabled = false;
        MoveTowardsCenter();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

        if (CheckIfEnteredArena(transform.position))
        {
            colli2D.enabled = true;
            if (!initMoved)
            {
                InitMovement();
            }
            SpeedControl();
        }
        
        CheckDamage();
    }

    void InitMovement()
    {
   
        gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // Random heading in radians, converted to degrees. The relative force then pushes along
        // the rotated local up axis with enemySpeed * 100.
        float angle = Random.Range(0, 2 * Mathf.PI);
        gameObject.transform.Rotate(0, 0, Mathf.Rad2Deg * angle);
        force = new Vector2(0, enemySpeed * 100);
        gameObject.GetComponent<Rigidbody2D>().AddRelativeForce(force);
       
            initMoved = true;

    }

    void SpeedControl()
    {
        // A stopped body has no direction to scale, so it is aimed at the center again before the
        // limit checks.
        if (rb2d.velocity.magnitude == 0)
            MoveTowardsCenter();
        if (rb2d.velocity.magnitude > maxSpeed)
        {
            // Eases speed toward the limit: at speed 30 with maxSpeed 24, acceleration 0.3 and a
            // 0.02 s frame, t = 0.006 and the speed becomes about 29.96.
            rb2d.velocity = Mathf.Lerp(rb2d.velocity.magnitude, maxSpeed, acceleration * Time.deltaTime) * rb2d.velocity.normalized;
        }
        if (rb2d.velocity.magnitude < minSpeed)
        {
            rb2d.velocity = Mathf.Lerp(rb2d.velocity.magnitude, minSpeed, acceleration * Time.deltaTime) * rb2d.velocity.normalized;
        }
    }
}
