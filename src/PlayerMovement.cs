/*
 * Each physics step reads the cross-platform horizontal and vertical axes, turning the object with
 * the horizontal one and moving it forward only while vertical input is positive. Backward input
 * raises the animator's "Turn" flag once, cleared one second later by StopTurn.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    Rigidbody rb;
    Animator anim;
    float x;
    float y;
    public float speed;
    bool once;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        speed = 5f;
        once = true;
    }

    void FixedUpdate()
    {
        x = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
        y = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
        // Scaled by 100, so full horizontal input of 1 turns 100 degrees per second.
        transform.Rotate(Vector3.up, x * 100 * Time.deltaTime);
        // The once flag stops held backward input from re-triggering the turn; only forward input
        // re-arms it.
        if (y < 0 && once)
        {
            anim.SetBool("Turn", true);
            Invoke("StopTurn", 1);
            once = false;
        }
        if (y > 0)
        {
            transform.Translate(Vector3.forward * speed * y * Time.deltaTime);
            once = true;
        }

        Animate();
    }

    void StopTurn()
    {
        anim.SetBool("Turn", false);
    }

    void Animate()
    {
        // An input of exactly 0.1 matches neither branch, leaving Speed unchanged.
        if (y > 0.1)
        {
            anim.SetFloat("Speed", 5f);
        }
        else if (y < 0.1)
        {
            anim.SetFloat("Speed", 0f);
        }
    }

    public void Raise()
    {
        anim.SetBool("Raise", true);
    }

    public void Release()
    {
        anim.SetBool("Raise", false);
    }
}
