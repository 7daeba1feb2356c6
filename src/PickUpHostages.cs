/*
 * When the player enters this trigger, hides this hostage, shows the carried backHostage object
 * and records this object as GameManager.instance.hostage.
 */
using UnityEngine;

public class PickUpHostages : MonoBehaviour
{

    public GameObject backHostage;


    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player") {
            gameObject.SetActive(false);
            backHostage.SetActive(true);
            GameManager.instance.hostage = gameObject;
        }
    }

}
