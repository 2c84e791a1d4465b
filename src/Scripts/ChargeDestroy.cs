using UnityEngine;

public class ChargeDestroy : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        //Fill the special bar when a player picks up the charge
        if (other.tag == "Player")
        {
            GameUIManager.instance.specialChargeBar.fillAmount += GameUIManager.instance.specialChargePerIncrease;
            Destroy(gameObject);
        }
    }
}
