/*
 * Animates one grid diamond. Each physics step it flickers its alpha, and while the static
 * checkPlayers flag is set it circle-casts for objects on mask to spin, enlarge and tint itself.
 * Tints are applied in order: orange or cyan for the players, green for enemies, a random color
 * when PlayerController asks for one, then the active power-up's color, so later rules override
 * earlier ones. On the main menu the random color repeats on a timer instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
[RequireComponent(typeof(SpriteRenderer))]
public class DiamondBehaviour : MonoBehaviour {

    SpriteRenderer sr;

    /// <summary>
    /// Static, so one assignment turns interaction on or off for every diamond at once.
    /// </summary>
    public static bool checkPlayers;

    [Tooltip("Mask all moving objects")]
    public LayerMask mask;
    [Tooltip("How far will the diamond be activated")]
    public float lightRadius;

    [Header("Blink Properties")]
    [Range(0.01f, 0.1f)]
    public float minBlink;
    [Range(0.1f, 1f)]
    public float maxBlink;
    [Tooltip("Speed of fade to collided object color")]
    public float fadeIn;
    [Tooltip("Speed of fade to white")]
    public float fadeOut;

    [Header("Transform Modifiers")]
    [Tooltip("Size of diamond upon collision")]
    public Vector3 maxSize;
    public float minSize;
    [Tooltip("How fast will the diamond scale back to original size")]
    public Vector3 scaleSpeed;
    [Tooltip("How much will the diamond rotate")]
    public float rotateAmt;

    Color orange = new Color(1, 0.5f, 0, 1);
    Color magentaAlpha = new Color(1, 0, 1, 0.3f);
    Color yellowAlpha = new Color(1, 0.92f, 0.016f, 0.3f);

    bool invisible;

    const float startPop = 1.4f;
    const float subPop = 3.526f;

	// Use this for initialization
	void Awake () {
        sr = GetComponent<SpriteRenderer>();
        // Starting fully transparent lets Blinking fade the diamond in from alpha 0.
        sr.color = Color.clear;
    }

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Main Menu")
        {
            // The first call comes after startPop seconds, then another every subPop seconds.
            InvokeRepeating("PowerColor", startPop, subPop);
        }
    }

	void FixedUpdate () {
        Blinking();
        
        if (checkPlayers)
        {
            Interaction();
        }
    }

    //Fade in/out effect
    void Blinking()
    {
        // The threshold is re-rolled each step, so the peak alpha differs from blink to blink.
        if (sr.color.a >= Random.Range(minBlink, maxBlink))
        {
            invisible = true;
        }
        else if (sr.color.a <= 0)
        {
            invisible = false;
        }

        if (invisible)
        {
            float fadeOut = Time.deltaTime * this.fadeOut;
            // Subtracting negated values raises RGB toward white while lowering alpha, e.g.
            // fadeOut 2 at a 0.02 s step adds 0.04 to each channel and removes 0.04 alpha.
            sr.color = sr.color - new Color(-fadeOut, -fadeOut, -fadeOut, fadeOut);
        }
        else
        {
            float fadeIn = Time.deltaTime * this.fadeIn;
            sr.color = sr.color + new Color(fadeIn, fadeIn, fadeIn, fadeIn);
        }
    }

    //Change color via colors or powerups
    public Color PowerColor()
    {
        // The integer overload excludes the upper bound, so only 0 or 1 can come back.
        int randInt = Random.Range(0, 2);
        switch (randInt)
        {
            case 0:
                sr.color = orange;
                break;
            case 1:
                sr.color = Color.cyan;
                break;
        }

        return sr.color;
    }

    void Interaction()
    {
        //'Circlecast' object
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, lightRadius, Vector2.up, 0, mask);
        // A zero-distance cast acts as an overlap test of the circle around the diamond, and only
        // the first hit is used.
        if (hit)
        {
            transform.Rotate(0, 0, rotateAmt);
            transform.localScale = maxSize;
            string targetName = hit.collider.name;
            bool isActive = hit.collider.gameObject.activeSelf;
            // Change color according to color of players 
            if (targetName == "Player1" && isActive)
            {
                sr.color = orange;
            }
            if (targetName == "Player2" && isActive)
            {
                sr.color = Color.cyan;
            }
            // Change color if its enemies
            if (hit.collider.tag == "Enemy")
            {
                sr.color = Color.green;
            }
        }
        else
        {
            //Scale back to original size after colliding
            if (transform.localScale.x > minSize)
            {
                // Shrinks by scaleSpeed each step, but only the x scale is compared with minSize.
                transform.localScale -= scaleSpeed;
            }
        }

        //Change color
        if (PlayerController.instance.diamondCheck)
        {
            PowerColor();
        }

        //Color for powerups
        if (PowerUpManager.instance.powerUse)
        {
            switch (PowerUpManager.instance.currentPowerUp)
            {
                case 1:
                    sr.color = magentaAlpha;
                    break;
                case 2:
                    sr.color = yellowAlpha;
                    break;
            }
        }
    }

}
