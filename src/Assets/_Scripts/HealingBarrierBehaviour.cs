/*
 * Animates this object's CircleCollider2D radius from zero toward the radius of the parent's
 * CircleCollider2D. The coroutine adds Time.deltaTime on each step, and Update copies the value to
 * the collider every frame. Grow sets a new target and turns on isHealing. While isHealing stays
 * true, the radius wraps back to zero after each overshoot and the growth repeats. Once isHealing
 * is false, the next overshoot settles on the parent's radius and ends the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealingBarrierBehaviour : MonoBehaviour
{
    private CircleCollider2D barrier;
    [HideInInspector]
    public bool isHealing;

    float targetRadius;
    float initRadius;
    float radius;

    private void Awake()
    {
        // Turns off collisions between layer 12 and layers 9 and 10 for the whole 2D physics
        // world, not just for this object.
        Physics2D.IgnoreLayerCollision(12, 9);
        Physics2D.IgnoreLayerCollision(12, 10);
    }
    private void Start()
    {
        barrier = GetComponent<CircleCollider2D>();
        radius = 0f;
        targetRadius = transform.parent.GetComponent<CircleCollider2D>().radius;
        initRadius = targetRadius;
        StartCoroutine(GrowRadius());
    }
    private void Update()
    {
        barrier.radius = radius;
    }

    IEnumerator GrowRadius()
    {
        while (radius < targetRadius)
        {
            radius += Time.deltaTime;
            // The wait resumes on a later frame, so the radius grows by about one unit per second;
            // with a target of 2 it overshoots after roughly two seconds.
            yield return new WaitForSeconds(0.001f);

            if (radius > targetRadius && isHealing == true)
            {
                radius = 0f;
            }
            else if (radius > targetRadius && !isHealing)
            {
                radius = initRadius;
                break;
            }
            else
                continue;
        }
    }

    public void Grow(float rad)
    {
        isHealing = true;
        targetRadius = rad;
        StartCoroutine(GrowRadius());
    }
}
