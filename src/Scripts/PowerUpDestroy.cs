/*
 * Turns a power-up into its effect when the player touches it while the manager's power-up timer
 * bar is full: it plays the pickup sound and effect, then reports its object name.
 */
using UnityEngine;

public class PowerUpDestroy : MonoBehaviour
{
    [Tooltip("Pickup feedback")]
    public GameObject explodeFeedback;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && PowerUpManager.instance.powerUpTimeUI.fillAmount == 1.0f)
        {
            AudioSource powerupSound = GetComponent<AudioSource>(); 
            powerupSound.Play();

            GameObject explodeEffect = Instantiate(explodeFeedback, transform.position, Quaternion.identity);
            Destroy(explodeEffect, 2);
            
            // The GameObject's name tells the manager which power-up was collected.
            PowerUpManager.instance.powerUpType(gameObject.name);
            Destroy(gameObject, 0.15f);
        }
    }
    
}
