using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Spawns large snake bodies one at a time from random screen edges. Each body has more segments
/// than the last, and each carries the previous head's health.
/// </summary>
public class LargeBossBehaviour : BaseEnemy
{
    [Tooltip("The body part to be created")]
    public Transform bodyPrefab;
    [Tooltip("The maximum number of large snake bodies to spawn")]
    public int maxParts;
    [Tooltip("The number of segments to be added to every body")]
    public int incrementSize;
    [Header("Body behaviour")]
    public List<Transform> bodyParts = new List<Transform>();
    int index;
    int currNumParts = 0;
    // Body Part behaviour
    // The length of the body's size
    float bodyLength;
    SnakeHeadBehaviour prevHead;
    SnakeHeadBehaviour currHead;

    // In seconds
    const float timeToDestroy = 5f;
    // Use this for initialization
    void Start()
    {
        //Populating the array with the list of all players, assumes we only have 2 
        Players = PlayerController.instance.player;

        // selectedPlayer must be set before SpawnBody, which reads it.
        InitTracking();                             //No need ref, because it is only at start

        //Body Part behaviour
        // The length of the body's size
        bodyLength = bodyPrefab.localScale.x;
        // The first body is spawned while currNumParts is 0, so it gets no extra segments.
        SpawnBody();
        index = 0;
    }

    //constantly send signal to body
    // Update is called once per frame
    void Update()
    {

        Tracking();

        // Body Part behaviour
        // Condition to check if we keep spawning new bodies
        if (currNumParts >= maxParts)
            return;
        // Check if parent is alive
        // parent would involve the Snake script
        if (!bodyParts[index])
            return;

        // Watches the current body's head. Once the head is bodyLength past an edge, the next body
        // is spawned. A destroyed body stops all further spawning.
        Transform child = bodyParts[index].GetComponent<LargeSnakeBehaviour>().bodyParts[0];
            // check whether the body part is outside the arena of the game
        if (child && CheckIfOutsideArena(child.position, bodyLength))
        {
            // The count is raised before SpawnBody so the new body's extra segments and isLast use
            // it. With maxParts 3 and incrementSize 2, four bodies spawn with +0, +2, +4 and +6
            // segments, and the last is flagged.
            currNumParts++;
            SpawnBody();
            index++;
        }
    }

    // Create and set the body with the prev body as its parents
    // increment its position further back
    void SpawnBody()
    {
        // Get the spawn position according to the closest target
        Vector3 spawnPos = GetSpawnPosition();

        Vector3 dirToTravel = (selectedPlayer.transform.position - spawnPos).normalized;

        Transform newBody = Instantiate(bodyPrefab);
        LargeSnakeBehaviour body = newBody.GetComponent<LargeSnakeBehaviour>();
        // Get head of current body part
        // current body is the body that will be spawned in this frame of spawn
        currHead = body.bodyParts[0].GetComponent<SnakeHeadBehaviour>();
        // storing the health of prev body
        if (prevHead)
        {
            // Health is copied only at spawn, so damage done to a body carries over into the next
            // one.
            currHead.healthCircle.fillAmount = prevHead.healthCircle.fillAmount;
            currHead.enemyHealth = prevHead.enemyHealth;
        }
        // Set the current body to be prev body for the next body part
        prevHead = currHead;

        // incrementing to set more body segments for the bigger bodys to be spawned later
        body.numbodyParts += currNumParts*incrementSize;
        newBody.position = spawnPos;
        // The body's Start finds LargeBossBehaviour through its parent. Start runs after this
        // method returns, so parenting here is in time.
        newBody.SetParent(transform);

        if(currNumParts >= maxParts)
        {
            body.isLast = true;
        }

        bodyParts.Add(newBody);
    }

    /// <summary>
    /// Keeps the player's coordinate on one axis and places the other just past a random edge. With
    /// screenMaxX 10 and scale 2, x becomes 11.
    /// </summary>
    Vector3 GetSpawnPosition()
    {
        // the position to return
        Vector3 pos = selectedPlayer.transform.position;
        // half of the size of the body part
        float halfSize = bodyPrefab.localScale.x / 2f;
        // chooses between x and y
        int chooser = Random.Range(0, 2);
        // if x is chosen, randomly choose between left and right
        // else choose between top and bottom
        // minus in order to extend beyond the screen
        if (chooser == 0)
        {
            int side = Random.Range(0, 2);
            if (side == 0)
                pos.x = cameraData.screenMinX - halfSize;
            else
                pos.x = cameraData.screenMaxX + halfSize;
        }
        else
        {
            int side = Random.Range(0, 2);
            if (side == 0)
                pos.y = cameraData.screenMinY - halfSize;
            else
                pos.y = cameraData.screenMaxY + halfSize;
        }
        return pos;
    }

    /* This is called when 1 snake part is destroyed */
    public void DestroyParts(int index = 1)
    {
        // for each body part call to destroy
        // the head will know how many remaining parts it has left to destroy
        foreach (Transform part in bodyParts)
        {
            // Destroyed bodies are skipped.
            if (part)
                part.GetComponent<LargeSnakeBehaviour>().StartDestroy(index);
        }
    }

    /// <summary>
    /// Removes the whole boss from the wave list, not just a single body.
    /// </summary>
    public void RemoveBody()
    {
        LevelManager.instance.currentWaveEnemies.Remove(gameObject);
        // Object destroyed when head hits it
        Destroy(gameObject);
    }
}
