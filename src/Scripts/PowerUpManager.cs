/*
 * Runs one timed power up at a time. powerUpType matches a picked-up object's name to a prefab,
 * stores that prefab's index plus one in currentPowerUp and raises powerUse. Update then drains
 * powerUpTimeUI over powerUpDuration seconds before it clears both and refills the bar. Start
 * needs powerUpTimeUI assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpManager : MonoBehaviour
{
    public static PowerUpManager instance;

    [Tooltip("Power up pickups that enemies drop: 1 damage, 2 speed")]
    public GameObject[] powerUps;
    [Tooltip("Time left of the running power up, full when none runs")]
    public Image powerUpTimeUI;
    [Tooltip("How long a power up lasts, in seconds")]
    public float powerUpDuration = 10f;
    [Tooltip("Line damage is multiplied by this during the damage power up")]
    public float dmgIncreaseMultiplier = 2f;
    [Tooltip("Move speed is multiplied by this during the speed power up")]
    public float speedIncreaseMultiplier = 1.5f;

    [HideInInspector]
    public int currentPowerUp = 0; // 0 = none, 1 = damage, 2 = speed
    [HideInInspector]
    public bool powerUse = false;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        powerUpTimeUI.fillAmount = 1;
    }

    void Update()
    {
        //Drain the timer, then end the power up
        if (powerUse)
        {
            // The drain per frame is deltaTime / duration: at 60 fps and 10 s that is about 0.0017
            // a frame, so the bar empties after about 600 frames.
            powerUpTimeUI.fillAmount -= Time.deltaTime / powerUpDuration;
            if (powerUpTimeUI.fillAmount <= 0)
            {
                powerUse = false;
                currentPowerUp = 0;
                powerUpTimeUI.fillAmount = 1;
            }
        }
    }

    //Start the power up whose prefab the picked up object was cloned from
    public void powerUpType(string name)
    {
        for (int i = 0; i < powerUps.Length; i++)
        {
            // Clones carry the prefab's name with "(Clone)" added, so only direct clones match. A
            // new pickup during a running power up switches the type without refilling the bar,
            // and if prefab names repeat, the last match wins.
            if (name == powerUps[i].name + "(Clone)")
            {
                currentPowerUp = i + 1;
                powerUse = true;
            }
        }
    }
}
