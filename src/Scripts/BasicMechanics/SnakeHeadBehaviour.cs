using UnityEngine;

public class SnakeHeadBehaviour : BaseEnemy {
    Snake parent;
    CircleCollider2D collide;
	// Use this for initialization
	void Start () {
        Players = PlayerController.instance.player;
        InitTracking();
        //Get data
        parent = transform.parent.GetComponentInParent<Snake>();
        collide = GetComponent<CircleCollider2D>();
        MoveTowardsCenter();
    }
	
	// Update is called once per frame
	void Update () {
        //Track closest player
        Tracking();

        //Dont move when still outside
        if (CheckIfEnteredArena(transform.position))
        {
            collide.isTrigger = false;
            // The snake starts targeting only once its head has entered; nothing here sets the
            // flag back to false.
            parent.isInArena = true;
            CheckDamage();
        }
    }
}
