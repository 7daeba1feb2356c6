/*
 * Rocket projectile: LaunchRocket gives its Rigidbody a forward impulse, and the first collision
 * runs an area blast that pushes nearby rigidbodies, sets tagged enemy AI health to 0 and takes 20
 * health from a tagged player. A directly hit object tagged "Car" gets its CarHealth set to 0,
 * then the rocket destroys itself. If it hits nothing, it is destroyed after destroyTime seconds.
 */
using Invector.CharacterController;
using UnityEngine;

public class RPGDamage : MonoBehaviour
{
    Rigidbody rb;
    public float speed = 10f;
    public float rpgDamage = 10f;
    public float blastForce = 50f;
    public float blastRadius = 10f;
    public float destroyTime = 10f;
    public GameObject blastEffect;

    // Start is called before the first frame update
    void Start()
    {
        // The lifetime timer starts at spawn, not at launch.
        Destroy(this.gameObject , destroyTime);
        rb = GetComponent<Rigidbody>();
    }


    

    private void OnCollisionEnter(Collision other)
    {
        DoExplosion();
        if(blastEffect){
            Instantiate(blastEffect , transform.position , transform.rotation);
        }

        if(other.gameObject.tag == "Car"){
            other.gameObject.GetComponent<CarDamage>().CarHealth = 0;
        }
        Destroy(gameObject);
    }

    private void DoExplosion()
    {
        GameManager.instance.GetComponent<UIManager>().PlaySound(5);
        Collider[] coll = Physics.OverlapSphere(transform.position, blastRadius);
        foreach(Collider col in coll){
            // rb is reused for each hit body, so after a blast it no longer holds the rocket's own
            // Rigidbody.
            rb = col.GetComponent<Rigidbody>();
            if(rb != null){
                rb.AddExplosionForce(blastForce, transform.position , blastRadius ,2 , ForceMode.Impulse);
                if(rb.gameObject.GetComponent<Invector.v_AIController>() != null && rb.gameObject.tag == "Enemy"){
                    rb.GetComponent<Invector.v_AIController>().currentHealth = 0;
                }
                    
                if(rb.gameObject.GetComponent<vThirdPersonController>() != null && rb.gameObject.tag == "Player"){
                    // A flat 20 regardless of distance from the blast.
                    rb.GetComponent<vThirdPersonController>().currentHealth -= 20 ;
                }
            }

        }
        
    }

    public void LaunchRocket(){
        GetComponent<Rigidbody>().AddForce(transform.forward * speed , ForceMode.Impulse);
        GameManager.instance.GetComponent<UIManager>().PlaySound(4);
    }
}
