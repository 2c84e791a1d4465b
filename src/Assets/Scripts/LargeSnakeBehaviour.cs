using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// One body of the large boss. On arena entry it picks a player once and then travels in a straight
/// line.
/// </summary>
public class LargeSnakeBehaviour : Snake {
    public Vector3 targetDir;
    Rigidbody2D rb2d;
    bool hasChosenPlayer;

    // Body Behaviour
    // Is this the last snake body part
    // Only the last body part will contain the boolean
    // else every body part needs to know too much
    public bool isLast;
    CameraData cameraData;
    public LargeBossBehaviour parent;

    private void Start()
    {
        // The boss has already raised numbodyParts before this runs. At least one part is needed
        // for bodyParts[0].
        for (int i = 0; i < numbodyParts; i++)
        {
            AddBodyPart();
        }

        head = bodyParts[0];

        // Head behaviour
        head_rb2d = head.GetComponent<Rigidbody2D>();
        Players = head.GetComponent<SnakeHeadBehaviour>().Players;
        head_rb2d.velocity = targetDir * speed;
        // for the head part and the body part
        // so that they don't collide with each other
        Physics2D.IgnoreLayerCollision(15, 14);
        Physics2D.IgnoreLayerCollision(8, 15);
        Physics2D.IgnoreLayerCollision(15, 15);

        // Requires a LargeBossBehaviour parent. That parent's Awake has already filled cameraData.
        parent = transform.parent.GetComponent<LargeBossBehaviour>();
        cameraData = parent.cameraData;
    }

    // Update is called once per frame
    private void Update()
    {
        // body part behaviour
        // delete itself after it travels beyond the screen
        if (isLast && isInArena)
        {
            // Only the last body ends the boss, once its tail segment is more than 1 unit beyond
            // an edge.
            if(bodyParts[numbodyParts-1] && CheckIfOutsideArena(bodyParts[numbodyParts-1].position, 1))
            {
                parent.RemoveBody();
            }
        }

        // body part behaviour ends

        // head behaviour
        // return when head object does not exist
        // pertianing to head, thus return
        // separation of logic
        if (head == null)
        {
            return;
        }

        if (!isInArena)
            return;

        // The direction is fixed once, and the head does not steer afterwards.
        if (!hasChosenPlayer)
        {
            ChoosePlayer();
            targetDir = (target.transform.position - head.transform.position).normalized;
            head_rb2d.velocity = targetDir * speed;
            hasChosenPlayer = true;
        }

        BodyPartsMovement();

        // head behaviour ends
    }

   public bool CheckIfOutsideArena(Vector3 pos, float len)
    {

        float posX = pos.x;
        float posY = pos.y;

        if (posX-len > cameraData.screenMaxX || posX+len < cameraData.screenMinX
            || posY - len > cameraData.screenMaxY || posY + len < cameraData.screenMinY)
        {
            return true;
        }
        else
            return false;

    }



    // Body behaviour
    // When the head dies, destroy all body parts
    // starting from closest nearest head
    private void OnDestroy()
    {
        // Destroying any body triggers DestroyParts(1) on every body of the boss.
        transform.parent.GetComponent<LargeBossBehaviour>().DestroyParts();
    }
}
