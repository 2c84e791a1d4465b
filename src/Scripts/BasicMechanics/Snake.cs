using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// bodyParts is ordered: element 0 is the head, and every later part follows the part just before
/// it.
/// </summary>
public class Snake : MonoBehaviour {
    
    [Tooltip("The body part to be created")]
    public Transform bodyPrefab;

    //Obtain from rb2d of body
    float bodyMass;

    [Tooltip("Number of body parts to be created")]
    public int numbodyParts;
    [Tooltip("Minimum gap between each body part")]
    public float minGap;

    [Tooltip("Movement speed")]
    public float speed;
    [Tooltip("How fast the body rotates when turning")]
    public float rotationSpeed;

    [Tooltip("How wide the 'zig-zag' movement is")]
    public float amplitude;
    [Tooltip("Number of turns per second")]
    public float period;

    [Tooltip("Time until a body part is destroyed")]
    public float timeToDestroyPart;

    //Get data
    [HideInInspector]
    public Transform head;
    Vector3 direction;

    [Header("Targetting behaviour")]
    [Tooltip("Minimum distance to start sine movement")]
    public float minDist;
    [HideInInspector]
    public GameObject[] Players;
    [Tooltip("Time until a target is selected")]
    public float timeToTarget;
    [HideInInspector]
    public float timeSinceTarget;
    [HideInInspector]
    public Transform target;
    [HideInInspector]
    public bool isInArena;

    //Get data
    [HideInInspector]
    public Rigidbody2D head_rb2d;
    SnakeHeadBehaviour headData;

    public GameObject smallExplodeParticle;
    float particleLifetime = 2f;

    [Header("Body parts behaviour")]
    public List<Transform> bodyParts = new List<Transform>();

    // Use this for initialization
    void Start () {
        //Create the initial body parts
        for (int i = 0; i < numbodyParts; i++)
        {
            // AddBodyPart copies the last entry's position, so bodyParts must already hold the
            // head from the inspector; an empty list throws here.
            AddBodyPart();
        }

        //Obtain head and player data
        head = bodyParts[0];
        head_rb2d = head.GetComponent<Rigidbody2D>();
        headData = head.GetComponent<SnakeHeadBehaviour>();
        Players = headData.Players;
        // Starting at the threshold makes the first in-arena Update choose a target before
        // HeadMovement reads it.
        timeSinceTarget = timeToTarget;
        bodyMass = bodyPrefab.GetComponent<Rigidbody2D>().mass;
    }

    void OnEnable()
    {
        //Do not move other body parts if head isnt out
        foreach (Transform body in bodyParts)
        {
            // On first enable OnEnable runs before Start, so head is still null here and every
            // part, the head included, has its velocity zeroed.
            if (body != head)
            {
                body.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
        }

    }


    // Update is called once per frame
    void Update () {
        
        if (head == null)
        {
            // With the head gone there is nothing for the body to follow, so all movement is
            // skipped.
            return;
        }

        BodyPartsMovement();

        //Unable to target if snake not in arena
        if (!isInArena)
            return;

        //Time between targetting to prevent rapid target changes
        timeSinceTarget += Time.deltaTime;
        if (timeSinceTarget > timeToTarget)
        {
            ChoosePlayer();
        }

        HeadMovement();
    }

    public virtual void HeadMovement()
    {
        direction = (target.position - head.position).normalized;
        float radAngle = Mathf.Atan(direction.y / direction.x);
        head.eulerAngles = new Vector3(0, 0, radAngle * Mathf.Rad2Deg);

        SineMovement();
    }

    //Approach player seems like a sine curve
    void SineMovement()
    {
        //Move the head towards the target and align it
        head.up = direction;
        head_rb2d.velocity = direction * speed;

        //Get sine value
        Vector3 dir = new Vector3(Mathf.Cos(Time.time * period) * amplitude, 0);

        float dist = (target.position - head.position).magnitude;
        // The weave is only added within minDist of the target; farther away the head flies
        // straight.
        if (dist < minDist)
        {
            // Scaling by the prefab's mass keeps the sideways acceleration at about amplitude
            // whatever mass the prefab has.
            head_rb2d.AddRelativeForce(dir * bodyMass);
        }

    }

    public void BodyPartsMovement()
    {
        //Rorate body parts to targets
        for (int i = 1; i < bodyParts.Count; i++)
        {
            Transform thisBodyPart = bodyParts[i];
            Transform prevBodyPart = bodyParts[i - 1];

            // Parts destroyed by DestroyBody stay in the list; Unity's null check skips them and
            // the parts behind them.
            if (thisBodyPart && prevBodyPart)
            {
                //Get distance between each part and front target
                float dis = Vector3.Distance(prevBodyPart.position, thisBodyPart.position);

                Vector2 prevPos = prevBodyPart.position;
                Quaternion prevRot = prevBodyPart.rotation;

                //Move according to speed and gap between body parts
                float t = Time.deltaTime * dis / minGap * speed;
                thisBodyPart.position = Vector2.Lerp(thisBodyPart.position, prevPos, t);
                thisBodyPart.rotation = Quaternion.Lerp(thisBodyPart.rotation, prevRot, t);
            }
        }
    }

    //Add a new body part when old body part is destroyed
    public void AddBodyPart()
    {
        //Get last body part
        int last = bodyParts.Count - 1;
        Transform part = Instantiate(bodyPrefab, bodyParts[last].position, bodyParts[last].rotation);
        // Parenting to the snake means destroying the snake object also removes every part.
        part.SetParent(this.transform);
        bodyParts.Add(part);
    }

    //Search for a random target that is active
    public void ChoosePlayer()
    {
        // Resetting first means the fallback path also waits a full timeToTarget before the next
        // choice.
        timeSinceTarget = 0f;
        int p = Random.Range(0, Players.Length);

        // The fallback only flips between indices 0 and 1, so Players is expected to hold two
        // entries. The loop runs at most once: either the other player is usable or the method
        // keeps selectedPlayer or the current target and returns.
        while (Players[p] == null || Players[p].activeSelf == false)
        {
            p = (p == 0) ? 1 : 0;
            if (Players[p] == null || Players[p].activeSelf == false)
            {
                if (headData && headData.selectedPlayer)
                {
                    target = headData.selectedPlayer.transform;
                }
                return;
            }
        }
        target = Players[p].transform;
    }


    //Coroutine to destroy a body part on time, add a new body part to snake parent
    public IEnumerator DestroyBody(int index = 1)
    {
        int i = index;
        // Count is read on every pass, so parts added during a wait are destroyed too.
        while (i < bodyParts.Count)
        {
            //Explode old body
            if (bodyParts[i])
            {
                Destroy(bodyParts[i].gameObject);
                // Destroy takes effect at the end of the frame, so the part's position can still
                // be read here.
                GameObject partParticle = Instantiate(smallExplodeParticle, bodyParts[i].position, Quaternion.identity);
                Destroy(partParticle, particleLifetime);
            }
            // The wait also runs for entries that are already gone, keeping a steady rhythm.
            yield return new WaitForSeconds(timeToDestroyPart);
            i++;
        }

        //Destroy this parent
        if (i == bodyParts.Count)
        {
            Destroy(this.gameObject);
        }
    }

    //Call coroutine
    public void StartDestroy(int index = 1)
    {
        // A coroutine cannot start on an inactive or disabled behaviour, so the call is dropped
        // then.
        if (isActiveAndEnabled)
            StartCoroutine(DestroyBody(index));
    }

}
