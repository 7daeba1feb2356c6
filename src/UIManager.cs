using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	public Transform storyScreen, missionScreen, levelClearedScreen, levelFailedScreen, rateUsScreen;
	public Text missionTxt;
	public GameObject SpecialPunchBtn, RifleBtn, RPGBtn;
	public AudioClip[] _audioClip;

	void Start()
	{
		// PickUpWeapons saves the unlocks; until then the weapon buttons stay hidden.
		if (PlayerPrefs.GetInt("RifleActivate") == 1)
		{
			RifleBtn.SetActive(true);
		}
		if (PlayerPrefs.GetInt("RPGActivate") == 1)
		{
			RPGBtn.SetActive(true);
		}
	}

	public void ShowMissionInstructions()
	{
		missionScreen.gameObject.SetActive(true);
		missionTxt.text = GameManager.instance.activeLevel.GetComponent<MissionObjectives>().instructions;
		// The mission waits here; GameManager.StartTimerNow resumes game time.
		Time.timeScale = 0;
	}

	public void ShowLevelClearedScreen()
	{
		levelClearedScreen.gameObject.SetActive(true);
	}

	public void ShowLevelFailedScreen()
	{
		levelFailedScreen.gameObject.SetActive(true);
	}

	public void Ask4RateUs()
	{
		rateUsScreen.gameObject.SetActive(true);
	}

	//Playing Audio
	public void PlaySound(int clipNo)
	{
		AudioClip clip = _audioClip[clipNo];
		GetComponent<AudioSource>().PlayOneShot(clip);
	}
}
