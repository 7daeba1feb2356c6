/*
 * When the player arrives while carrying a hostage, moves the recorded hostage under the active
 * level's second child and hides the carried copy.
 */
using UnityEngine;

public class SafePoint : MonoBehaviour
{
    public GameObject backHostage;


    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && backHostage.activeInHierarchy)
        {
            GameManager.instance.hostage.transform.SetParent(GameManager.instance.activeLevel.transform.GetChild(1).transform);
            backHostage.SetActive(false);
            // With exactly three children under this point's parent, the safe point turns itself
            // off.
            if (gameObject.transform.parent.transform.childCount == 3)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
