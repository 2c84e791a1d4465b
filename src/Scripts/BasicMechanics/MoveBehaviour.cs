/*
 * Moves an enemy in short random hops: once its timer passes timeToMove it picks a point
 * enemySpeed units away in a random direction drawn from the min/max ranges, then glides there at
 * enemySpeed per second. The speed is read once from BaseEnemy in Start, and any 2D collision
 * cancels the current hop.
 */
using UnityEngine;
[RequireComponent(typeof(BaseEnemy))]
[RequireComponent(typeof(Rigidbody2D))]
public class MoveBehaviour : MonoBehaviour {

    [Tooltip("Time until it moves")]
    public float timeToMove;
    float timeSinceMove;
    public bool hasRandomMove;
    [Header("Move Limits")]
    [Tooltip("How far would it move?")]
    public float minX;
    public float maxX;
    public float minY;
    public float maxY;

    float enemySpeed;
    Vector3 destPos;

    // Use this for initialization
    void Start () {
        enemySpeed = GetComponent<BaseEnemy>().enemySpeed;
        destPos = transform.position;
        // Starting the timer full lets the first hop be chosen on the first frame random movement
        // runs.
        timeSinceMove = timeToMove;
    }
	
	// Update is called once per frame
	void Update () {
	    if (hasRandomMove)
        {
            RandomMove();
        }
    }

    //Random movement
    void RandomMove()
    {
        timeSinceMove += Time.deltaTime;
        //Within limits
        if (timeSinceMove > timeToMove)
        {
            float randomX = Random.Range(minX, maxX);
            float randomY = Random.Range(minY, maxY);
            Vector3 randomVect = new Vector3(randomX, randomY).normalized;
            // Normalising fixes the hop length, e.g. enemySpeed 3 gives a point 3 units away,
            // reached in one second.
            destPos = (randomVect * enemySpeed) + transform.position;
            timeSinceMove = 0f;
        }
        transform.position = Vector3.MoveTowards(transform.position, destPos, enemySpeed * Time.deltaTime);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        destPos = transform.position;
    }
}
