/*
 * Runs one gameplay session. At startup it picks the mission saved by the menu, finds that level's
 * objectives container and reads its mission time. Each frame it turns input buttons into flight,
 * ground and punch actions, and it declares a win once the objectives container is empty. The win
 * or lose result is handled once, updating XP, unlocks and rating flags in PlayerPrefs and queuing
 * ads. Other scripts reach it through the static instance, so it must exist before they call it.
 */
using Invector.CharacterController;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class GameManager : MonoBehaviour
{
	#region Variables
	private UIManager uiman;
	public GameObject FlyModeBtn, GroundModeBtn;
	public GameObject player;
	public GameObject mainLevels;
	[HideInInspector]
	public GameObject hostage;
	[HideInInspector]
	public GameObject safePoint;
	[HideInInspector]
	public GameObject activeLevel;
	[HideInInspector]
	private GameObject activeObjectives;
	public GameObject mainCamera, playerBody;
	public Material[] playerBodyMat;

	private Timer TimerScript;
	private SuperHeroController superHeroController;
	private vThirdPersonController vTPController;
	public static GameManager instance;  //Singleton declaration
	private float TargetTime;
	public int AddXP;
	public int currentLevel;
	public GameObject drunkGangster1;
	bool GameOverOnce = true;
	#endregion

	// Use this for initialization
	#region Initializer
	void Awake()
	{
		// The instance is set in Awake, so it is ready before other scripts use it in their Start
		// methods.
		instance = this;
		superHeroController = player.GetComponent<SuperHeroController>();
	}
	void Start()
	{
		uiman = GetComponent<UIManager>();
		vTPController = player.GetComponent<vThirdPersonController>();
		// This index is zero-based, as written by the menu's SelectLevel, and it is used directly
		// as a child index of mainLevels.
		currentLevel = PlayerPrefs.GetInt("ActivateLevel");
		if (currentLevel == 0)
		{
			uiman.storyScreen.gameObject.SetActive(true);
		}
		// ActivateLevel must run first, because ActivateObjective and SetTimer both read
		// activeLevel.
		ActivateLevel(currentLevel);
		ActivateObjective();
		SetPlayerBodySuit();
		SetTimer();
	}
	#endregion

	// Update is called once per frame
	#region Controls
	void Update()
	{
		if (CrossPlatformInputManager.GetButtonDown("FlyMode"))
		{
			superHeroController.enabled = true;
			superHeroController.flyModeOn = true;
		}
		if (CrossPlatformInputManager.GetButtonDown("GroundMode"))
		{
			superHeroController.groundModeOn = true;
			// Ground mode is flagged right away, and the flight controller is switched off half a
			// second later in GetToGround.
			Invoke("GetToGround", .5f);
		}
		if (CrossPlatformInputManager.GetButtonDown("SpecialPunch"))
		{
			superHeroController.groundModeOn = true;
			player.GetComponent<Animator>().SetLayerWeight(9, 1);
			player.GetComponent<Animator>().SetTrigger("Super");
			// Stop sets animator layer 9 back to zero weight 0.6 seconds after the punch starts.
			Invoke("Stop", 0.6f);
		}
		if(CrossPlatformInputManager.GetButton("RunFast") || Input.GetKey(KeyCode.A))
		{
			vTPController.fastRunningSpeed = 2.5f;
			player.GetComponent<Animator>().speed = 1.25f;
			
		}
		else
		{
			// Speeds are reset on every frame the run input is not held, so sprinting only lasts
			// while the button or A key is down.
			vTPController.fastRunningSpeed = 1f;
			player.GetComponent<Animator>().speed = 1;
		}
		// This check runs every frame, so once the level is won it keeps queuing GameWinDelay, and
		// the GameOverOnce flag stops every call after the first.
		isObjectivesEmpty();
	}
	void Stop()
	{
		player.GetComponent<Animator>().SetLayerWeight(9, 0);
	}
	#endregion
	
	#region Level & Objectives
	void ActivateLevel(int levelno)
	{
		activeLevel = mainLevels.transform.GetChild(levelno).gameObject;
		activeLevel.SetActive(true);
		uiman.ShowMissionInstructions();
		ConsoliAds.Instance.LogScreen("Level " + levelno + " Started");
	}

	void SetTimer()
	{
		TimerScript = GetComponent<Timer>();
		TargetTime = activeLevel.GetComponent<MissionObjectives>().missionTime;
	}

	void ActivateObjective()
	{
		// Child 0 of a level holds the objectives, and the level counts as won once it has no
		// children left.
		activeObjectives = activeLevel.transform.GetChild(0).gameObject;
	}
	void SetPlayerBodySuit()
	{
		if(PlayerPrefs.GetInt("SuitUnlocked")==1)
		{
			playerBody.GetComponent<SkinnedMeshRenderer>().material = playerBodyMat[1];
		}
	}
	#endregion
	#region checking if player won
	void isObjectivesEmpty()
	{
		if(activeObjectives.transform.childCount==0)
		{
			Invoke("GameWinDelay", 1);
		}
	}
	void GameWinDelay()
	{
		GameOver("win");
	}
	public void GameloseDelay()
	{
		GameOver("lose");
	}
	public void GameOver(string status)
	{
		// The first result wins, so a later win or lose call in the same session is ignored.
		if (GameOverOnce)
		{
			GameOverOnce = false;
		if (status == "win")
		{
				uiman.ShowLevelClearedScreen();
				PlayerPrefs.SetInt("XP", PlayerPrefs.GetInt("XP")+AddXP);//increasing XP
				if (currentLevel==3 && PlayerPrefs.GetInt("Rated")==0)
				{
					uiman.Ask4RateUs();
					PlayerPrefs.SetInt("Rated", 1);    //only gets called one time
				}
			if (currentLevel == 6 && PlayerPrefs.GetInt("SuitUnlocked") == 0)
			{
				PlayerPrefs.SetInt("SuitUnlocked",1);    //Unlocking stealth suit
				// Unlocking the suit costs 30 XP, taken after this level's AddXP has been added.
				PlayerPrefs.SetInt("XP", PlayerPrefs.GetInt("XP") - 30);
			}
			if(PlayerPrefs.GetInt("RemoveAds")==0)
			{
				Invoke("ShowLevelClearedAd", 1f);
			}
				// Progress advances only when the highest unlocked level is replayed and it is not
				// 9; for example, clearing level 4 with 4 unlocked stores 5.
				if (PlayerPrefs.GetInt("UnlockedLevels") == PlayerPrefs.GetInt("ActivateLevel") && PlayerPrefs.GetInt("ActivateLevel") != 9)
				{
					PlayerPrefs.SetInt("UnlockedLevels", PlayerPrefs.GetInt("ActivateLevel") + 1);
				}
			}
		else if (status == "lose")
		{
			uiman.ShowLevelFailedScreen();
                if (PlayerPrefs.GetInt("RemoveAds") == 0)
                {
                    Invoke("ShowLevelFailedAd", 1f);
                }
                
            }
		}
	}
	#endregion  
	#region Timer
	public void StartTimerNow()
	{
		// Time.timeScale is set back to 1 before the countdown starts from the mission time read
		// in SetTimer.
		Time.timeScale = 1;
		TimerScript.StartTimer(TargetTime);
	}
	#endregion
	void GetToGround()
	{
		superHeroController.enabled = false;
	}
	void ShowLevelClearedAd()
	{ 
		ConsoliAds.Instance.LogScreen("Level " + currentLevel + " Win.");
		ConsoliAds.Instance.ShowInterstitial(3);
	}

	void ShowLevelFailedAd()
	{
		ConsoliAds.Instance.LogScreen("Level " + currentLevel + " Lose.");
		ConsoliAds.Instance.ShowInterstitial(4);
	}
	#region Drunk Gangster2
	public void EnemyDead(GameObject targetEnemy)
	{
		GameObject drunkGangster=Instantiate(drunkGangster1, targetEnemy.transform.position, targetEnemy.transform.rotation);
		// The spawned enemy goes under the objectives container, so the win check waits until it
		// is gone.
		drunkGangster.transform.SetParent(activeLevel.transform.GetChild(0).transform);
		uiman.SpecialPunchBtn.SetActive(true);
	}
#endregion
}
