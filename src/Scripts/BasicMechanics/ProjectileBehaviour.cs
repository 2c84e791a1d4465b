/*
 * Launches a projectile by setting its Rigidbody2D velocity to the given direction times
 * projSpeed.
 */
using UnityEngine;
[RequireComponent(typeof(Rigidbody2D))]
public class ProjectileBehaviour : MonoBehaviour {
    [Tooltip("Projectile speed")]
    public float projSpeed;
    Rigidbody2D rb2d;

	// Use this for initialization
	void Awake () {
        rb2d = GetComponent<Rigidbody2D>();
    }

    //Move towards 'dir'
    public void Move(Vector3 dir)
    {
        rb2d.velocity = dir * projSpeed;
    }
}
