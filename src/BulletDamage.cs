/*
 * Gives a projectile one impulse and applies its damage on its first collision, to a
 * v_AIController on objects tagged "Enemy" or to a CarDamage on objects tagged "Car". The bullet
 * then destroys itself, and a timed destroy removes bullets that hit nothing.
 */
using UnityEngine;
using Invector;

public class BulletDamage : MonoBehaviour
{
    Rigidbody rb;
    public float speed = 10f;
    public float destroyTime = 10f;
    public float bulletDamage = 10;
    // Use this for initialization
    void Start()
    {
        Destroy(gameObject, destroyTime);
        rb = GetComponent<Rigidbody>();
    }

    public void LaunchBullet()
    {
        // ForceMode.Impulse divides by mass, so speed 10 on a body of mass 2 gives a start
        // velocity of 5 along the bullet's forward axis.
        GetComponent<Rigidbody>().AddForce(transform.forward * speed, ForceMode.Impulse);
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag=="Enemy")
        {
            if (other.gameObject.GetComponent<v_AIController>() != null && other.gameObject.GetComponent<v_AIController>().currentHealth>0)
            {
                // Health is not clamped, so 5 health hit for 10 ends at -5.
                other.gameObject.GetComponent<v_AIController>().currentHealth = other.gameObject.GetComponent<v_AIController>().currentHealth - bulletDamage;
            }
        }
        else if (other.gameObject.tag=="Car")
        {
            other.gameObject.GetComponent<CarDamage>().CarHealth -= bulletDamage;
        }
        // Any collision ends the bullet, including ones that deal no damage.
        Destroy(gameObject);
    }
}   
