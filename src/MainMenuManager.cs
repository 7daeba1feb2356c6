/*
 * Drives the main menu. It unlocks level buttons from the saved progress, switches between the
 * menu, level selection and loading screens, and loads the gameplay scene in the background. The
 * chosen mission is saved to PlayerPrefs before loading, for GameManager to read. Scene activation
 * is held back until loading reaches 90%, and Update then hides the native ad and lets the scene
 * switch in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
	AsyncOperation AsyncScene;
	public Button[] levelbtns;
	public Slider LoadingSlider;
	public Transform loadingScreen, mainMenuScreen, levelSelctionScreen;
	public AudioClip[] _audioClip;
	AudioSource _audioSource;
	int selectedlevel, unlockedlevel;
	public Text XPTxt;

	void Awake()
	{
		// Update treats a null operation as no load in progress.
		AsyncScene = null; // it will make our async null

		unlockedlevel = PlayerPrefs.GetInt("UnlockedLevels");
		if (unlockedlevel < 1)
		{
			// With no saved progress the stored value is 0, so only the first level button is
			// enabled.
			levelbtns[unlockedlevel].interactable = true;
		}



		// Enables buttons 0 through unlockedlevel inclusive. For example, 3 enables four buttons.
		if (unlockedlevel > 0)
		{
			for (int i = 0; i <= unlockedlevel; i++)
			{
				levelbtns[i].GetComponent<Button>().interactable = true;
			}
		}
	}


	void Start()
	{
		DeActiveAllScreens();
		mainMenuScreen.gameObject.SetActive(true);
		ConsoliAds.Instance.LogScreen("Main Menu");
		ShowXP();
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (PlayerPrefs.GetInt("RemoveAds") == 0)
			{
				ConsoliAds.Instance.ShowInterstitial(0); //entry interstatial
				ConsoliAds.Instance.ShowBanner(0); //show banner
				ConsoliAds.Instance.LoadNativeAd(5); // bottom native ad
				ConsoliAds.Instance.HideNativeAd(); //Hide ad
			}
		}
	}

	void Update()
	{
		try
		{
			if (AsyncScene != null)
			{
				LoadingSlider.value += AsyncScene.progress; // it will increase by till 0.9f 90% 
				// With activation held back, Unity stops reported progress at 0.9, so reaching
				// that value means the scene is ready to switch in.
				if (AsyncScene.progress >= 0.9f)
				{
					LoadingSlider.value = 1;
					// The progress check stays true on every frame after loading, so callonce
					// makes the ad hiding and the activation happen only once.
					if (callonce)
					{
						callonce = false;
						CallHideNativeAds();
					}
				}
			}
		}
		catch (System.NullReferenceException)
		{
			Debug.Log("Async Not Loaded");
		}
	}
	void CallHideNativeAds()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			ConsoliAds.Instance.HideNativeAd();
		}
		// Setting this to true lets the waiting scene finish loading and replace the menu.
		AsyncScene.allowSceneActivation = true;
	}
	bool callonce = true;
	void ShowXP()
	{
		XPTxt.text = PlayerPrefs.GetInt("XP").ToString();
	}

	//Playing Audio
	public void PlaySound(int clipNo)
	{
		AudioClip clip = _audioClip[clipNo];
		// The clip index must be within _audioClip; menu actions use 0 and 1.
		GetComponent<AudioSource>().PlayOneShot(clip);
	}

	public void ShowLevelSelectionScreen()
	{
		PlaySound(0);
		DeActiveAllScreens();
		levelSelctionScreen.gameObject.SetActive(true);
		// Enables buttons 0 through unlockedlevel inclusive, the highest unlocked mission too.
		// levelbtns needs more than unlockedlevel entries.
		for (int i = 0; i <= unlockedlevel; i++)
		{
			levelbtns[i].interactable = true;
		}
		ConsoliAds.Instance.LogScreen("Level Selection");
		if (PlayerPrefs.GetInt("RemoveAds") == 0)
		{
			ConsoliAds.Instance.ShowInterstitial(1); //when visiting LEVEL SELECTION screen
		}
	}

	public void SelectLevel(int levelno)
	{

		PlaySound(1);
		// Buttons pass one-based numbers, so button 1 stores 0, which GameManager uses as the
		// first child of its level list.
		selectedlevel = levelno-1;
		PlayerPrefs.SetInt("ActivateLevel", selectedlevel);
		DeActiveAllScreens();
		StartCoroutine(Loading("GamePlay"));
		if (PlayerPrefs.GetInt("RemoveAds") == 0)
		{
			ConsoliAds.Instance.ShowNativeAd();
			ConsoliAds.Instance.HideBanner();
		}
	}

	public void BackToMain()
	{
		PlaySound(1);
		DeActiveAllScreens();
		mainMenuScreen.gameObject.SetActive(true);
	}
	void DeActiveAllScreens()
	{
		mainMenuScreen.gameObject.SetActive(false);
		levelSelctionScreen.gameObject.SetActive(false);
		loadingScreen.gameObject.SetActive(false);
	}

	//Async scene loading which will take time to load next level makes our game smooth
	IEnumerator Loading(string SceneToLoad)
	{
		loadingScreen.gameObject.SetActive(true);
		AsyncScene = SceneManager.LoadSceneAsync(SceneToLoad);
		// Keeping activation off holds the load until Update sees it is ready, so the loading
		// screen and ad handling run first.
		AsyncScene.allowSceneActivation = false; // when async reaches 90% it remain at 90% 
		yield return AsyncScene;
	}

	public void RateUs()
	{
		PlaySound(1);
		Application.OpenURL(ConsoliAds.Instance.RateUsURL());
	}
	public void MoreGames()
	{
		PlaySound(1);
		Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
	}

	public void RemoveAds()
	{
		PlaySound(1);
		GSF_InAppController.Instance.BuyInAppProduct(0);
	}

	public void RestoreAds()
	{
		PlaySound(1);
		GSF_InAppController.Instance.RestorePurchases();
	}
}
