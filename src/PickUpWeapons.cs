/*
 * Weapon pickup that unlocks the rifle on level 1 or the RPG on level 3, saving each unlock in
 * PlayerPrefs and hiding itself when touched by the player.
 */
using UnityEngine;

public class PickUpWeapons : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // Both flags must be 1 here; with only one weapon unlocked the pickup stays active.
        if(PlayerPrefs.GetInt("RifleActivate")==1 && PlayerPrefs.GetInt("RPGActivate") == 1)
            gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        
        if(other.gameObject.tag == "Player") {
            if(GameManager.instance.currentLevel == 1){
                GameManager.instance.GetComponent<UIManager>().RifleBtn.SetActive(true);
                PlayerPrefs.SetInt("RifleActivate" , 1);
            
            }else if(GameManager.instance.currentLevel == 3){
                GameManager.instance.GetComponent<UIManager>().RPGBtn.SetActive(true);
                // Unlocking the RPG costs 10 XP, so XP can go below zero.
                PlayerPrefs.SetInt("XP", PlayerPrefs.GetInt("XP") - 10 );
                PlayerPrefs.SetInt("RPGActivate" , 1);
            }
            
            gameObject.SetActive(false);
        }
        
    }
}
