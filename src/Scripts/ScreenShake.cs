/*
 * Jitters the camera around the position it had at Start for as long as the longest Shake request
 * asks, then puts it back exactly. Awake sets instance without a check, so the last one to wake is
 * the one reached.
 */
using UnityEngine;

public class ScreenShake : MonoBehaviour
{
    public static ScreenShake instance;

    [Tooltip("How far the camera moves from its resting place while shaking")]
    public float shakeAmount = 0.2f;

    Vector3 restPosition;
    float shakeTime;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        restPosition = transform.position;
    }

    void Update()
    {
        if (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            // Each axis is offset by up to shakeAmount either way and redrawn every frame.
            transform.position = restPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * shakeAmount;
            if (shakeTime <= 0)
            {
                transform.position = restPosition;
            }
        }
    }

    //Shake the camera for this long, a longer shake extends the current one
    public void Shake(float seconds)
    {
        shakeTime = Mathf.Max(shakeTime, seconds);
    }
}
