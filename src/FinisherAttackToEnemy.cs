/*
 * Knocks this object away when it touches a "Wood" trigger, then hides the special punch button
 * and destroys the object after a short delay. A separate radial blast pushes every rigidbody in
 * range and schedules objects tagged "Finisher" for removal.
 */
using UnityEngine;

public class FinisherAttackToEnemy : MonoBehaviour
{
    Rigidbody rb;
    public GameObject SpecialPunchBtn;
    public float blastForce = 50;
    public float blastRadius = 10;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }
    
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Wood")
        {
            // The push follows the forward axis of the root of the touching object's hierarchy,
            // not the collider's own transform, and an upward impulse then lifts the object.
            rb.AddForce(other.transform.root.transform.forward * 10, ForceMode.Impulse);
            rb.AddForce(Vector3.up * 5, ForceMode.Impulse);
            // The 0.65 second delay lets the knock-back play out before the object is removed.
            Invoke("DestroyGameObject", 0.65f);
        }
    }
    void DestroyGameObject()
    {
        GameManager.instance.GetComponent<UIManager>().SpecialPunchBtn.SetActive(false);
        Destroy(gameObject);
    }
    void FinisherAttack()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, blastRadius);
        foreach (Collider nearbyObject in colliders)
        {
            // This local rb is each nearby body, not this object's own rigidbody.
            Rigidbody rb = nearbyObject.GetComponent<Rigidbody>();
            if (rb != null)
            {
                // The upwards modifier of 2 lifts bodies as well as pushing them outward, and the
                // force fades to nothing at blastRadius.
                rb.AddExplosionForce(blastForce, transform.position, blastRadius, 2F, ForceMode.Impulse);
                if (rb.gameObject.tag == "Finisher")
                {
                    Destroy(rb.gameObject, 2f);
                }
            }
        }
    }
}
