/*
 * Damageable object starting at 50 health that subtracts each hit and destroys itself at zero or
 * below.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    public float health = 50f;
    public void takeDamage(float amount)
    {
        health -= amount;
        if(health <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
