/*
 * Turns a car into a wreck once its health, lowered from outside, drops below 1, and keeps the
 * one-time visual effects from repeating while Update keeps seeing zero health.
 */
using UnityEngine;

public class CarDamage : MonoBehaviour
{
    public GameObject blastEffect;
    public Material DamagedCar;
    public float CarHealth = 100;
    bool blastOnce = true;
    void Update()
    {
        // A health of 0.5 counts as destroyed here, because the check is below 1 rather than zero
        // or less.
        if(CarHealth<1)
        {
            CarHealth = 0;
            // Child 1 of the active level is used as the holder for wrecked cars.
            gameObject.transform.SetParent(GameManager.instance.activeLevel.transform.GetChild(1).transform);
            gameObject.GetComponent<bl_MiniMapItem>().enabled = false;
            DoExplosion();
        }
    }
    void DoExplosion()
    {
        if (blastOnce)
        {
            // Update reaches this every frame after the car dies, so the flag limits the material
            // swap and the blast to the first call.
            blastOnce = false;
            gameObject.transform.GetChild(0).GetComponent<MeshRenderer>().material = DamagedCar;
            if (blastEffect)
            {
                Instantiate(blastEffect, transform.position, transform.rotation);
            }
        }
    }
}
