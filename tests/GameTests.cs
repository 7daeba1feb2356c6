/*
 * Drives the game end to end through text commands (axis, click, press, hold, release, move, send,
 * wait) passed to Example.Run, then checks scene objects, component fields, saved PlayerPrefs and
 * the console text the commands printed. Each test starts from cleared prefs, time scale 1, a
 * Linux player platform and zero movement axes. Scene seeds integer prefs and loads a scene index,
 * Mission builds on it to start a numbered mission, and Win builds on Mission to force a victory.
 * The tests share static state (prefs, time scale, platform, console output, loaded scene), so the
 * assembly runs them one at a time.
 */
using System;
using System.IO;
using System.Linq;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this reset runs before each one. Zeroing both
	/// axes keeps movement input from one test out of the next.
	/// </summary>
	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Application.platform = RuntimePlatform.LinuxPlayer;
		Example.Start();
		Run("axis Vertical 0", "axis Horizontal 0");
	}

	static GameObject Find(string name) => GameObject.Find(name);
	static T Get<T>(string name) => Find(name).GetComponent<T>();
	/// <summary>
	/// PlayerPrefs.GetInt gives 0 for a key never set, so an untouched counter reads as 0.
	/// </summary>
	static int Saved(string key) => PlayerPrefs.GetInt(key);

	/// <summary>
	/// A fresh StringWriter is installed for every call, so the returned text holds only what these
	/// lines printed, not earlier runs.
	/// </summary>
	static string Run(params string[] lines)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		Example.Run(lines);
		return output.ToString();
	}

	/// <summary>
	/// Each pref is "key=value" with an integer value; a missing '=' or a non-integer value throws.
	/// Prefs are written before the load so the scene's start-up code reads them, and the 0.04 s
	/// wait lets it start; its output is returned for ad checks.
	/// </summary>
	static string Scene(int index, params string[] prefs)
	{
		foreach (string[] pref in prefs.Select(p => p.Split('=')))
			PlayerPrefs.SetInt(pref[0], int.Parse(pref[1]));
		SceneManager.LoadScene(index);
		return Run("wait 0.04");
	}

	/// <summary>
	/// Missions count from 1 while ActivateLevel counts from 0, so Mission(4) stores
	/// ActivateLevel=3. It is appended after the caller's prefs and so is written last.
	/// </summary>
	static void Mission(int n, params string[] prefs)
	{
		Scene(2, prefs.Append("ActivateLevel=" + (n - 1)).ToArray());
		Run("click MissionOkBtn", "wait 0.1");
	}

	/// <summary>
	/// Skips play and declares the win directly; the 1.1 s wait lets the result screens and ads
	/// run, and that output is returned.
	/// </summary>
	static string Win(int n, params string[] prefs)
	{
		Mission(n, prefs);
		GameManager.instance.GameOver("win");
		return Run("wait 1.1");
	}

	[Fact]
	public void SplashLoadsTheMainMenu()
	{
		// The splash is still up at 5.9 s and the menu appears by 6.1 s.
		Assert.Contains("Splash Screen", Run("wait 5.9"));
		Assert.Null(Find("MainMenuScreen"));
		Run("wait 0.2");
		Assert.NotNull(Find("MainMenuScreen"));
	}

	[Fact]
	public void MainMenuShowsXPAndOnAPhoneTheEntryAds()
	{
		Application.platform = RuntimePlatform.Android;
		// On a phone the entry interstitial depends on RemoveAds: none with 1, shown with 0 below.
		// With UnlockedLevels=7, levelbtns[7] opens and [8] stays locked.
		Assert.DoesNotContain("interstitial", Scene(1, "RemoveAds=1", "XP=120", "UnlockedLevels=7"));
		Assert.Equal("120", Get<Text>("XPTxt").text);
		Button[] buttons = Get<MainMenuManager>("MainMenuManager").levelbtns;
		Assert.True(buttons[7].interactable && !buttons[8].interactable);
		Assert.Null(Find("LevelSelectionScreen"));
		Assert.Contains("interstitial", Scene(1, "RemoveAds=0"));
	}

	[Theory, InlineData(0), InlineData(3), InlineData(8)]
	public void SelectionOpensTheUnlockedMissions(int unlocked)
	{
		Scene(1, "UnlockedLevels=" + unlocked);
		Assert.Contains("interstitial", Run("click PlayBtn"));
		// Mission n opens when n <= unlocked + 1; for unlocked = 3, Level1 to Level4 open and
		// Level5 stays locked.
		for (int n = 1; n <= 10; n++)
			Assert.Equal(n <= unlocked + 1, Get<Button>("Level" + n).interactable);
	}

	[Fact]
	public void LockedMissionDoesNothingAndBackReturns()
	{
		Scene(1);
		Assert.Contains("Level2 is locked", Run("click PlayBtn", "click Level2", "wait 1"));
		Run("click BackBtn");
		Assert.NotNull(Find("MainMenuScreen"));
		Assert.Null(Find("LevelSelectionScreen"));
	}

	[Fact]
	public void ChoosingAMissionLoadsItsLevel()
	{
		Scene(1, "UnlockedLevels=1");
		Assert.Contains("native ad shown", Run("click PlayBtn", "click Level2"));
		// The second mission button stores the zero-based index 1.
		Assert.Equal(1, Saved("ActivateLevel"));
		Run("wait 1");
		Assert.NotNull(Find("Level2"));
	}

	[Fact]
	public void RateUsAndMoreGamesOpenTheStore()
	{
		Scene(1);
		string said = Run("click RateUsBtn", "click MoreGamesBtn");
		Assert.Contains("Open URL: " + ConsoliAds.Instance.rateUsURL, said);
		Assert.Contains("Open URL: " + ConsoliAds.Instance.moreFunURL, said);
	}

	[Fact]
	public void RemoveAdsAndRestoreAreRefused()
	{
		Scene(1);
		// Split gives one more piece than there are matches, so Length - 1 counts the refusals:
		// one per button.
		Assert.Equal(2, Run("click RemoveAdsBtn", "click RestoreBtn").Split("refused").Length - 1);
		Assert.Equal(0, Saved("RemoveAds"));
	}

	[Fact]
	public void MissionStartShowsStoryInstructionsAndSuit()
	{
		Scene(2, "SuitUnlocked=1");
		Assert.NotNull(Find("StoryScreen"));
		Assert.Equal(Get<MissionObjectives>("Level1").instructions, Get<Text>("MissionTxt").text);
		// The story screen holds the game at time scale 0.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("StealthSuit", Get<SkinnedMeshRenderer>("Body").material.name);
		// With ActivateLevel=1 (the second mission) no story screen opens.
		Scene(2, "ActivateLevel=1");
		Assert.Null(Find("StoryScreen"));
	}

	[Fact]
	public void TimerCountsTheMissionTimeDownAndLosesAtZero()
	{
		Scene(2);
		Run("click MissionOkBtn", "wait 1.5");
		// The timer shows minutes:seconds left; the next 89 s outlast the remaining time.
		Assert.Equal("1:28", Get<Text>("TimerTxt").text);
		Run("wait 89");
		Assert.NotNull(Find("LevelFailedScreen"));
	}

	[Fact]
	public void FlyAndLand()
	{
		Mission(1);
		Run("press FlyMode", "wait 0.1");
		Assert.Equal(5, Find("Player").transform.position.y);
		Assert.Null(Find("FlyModeBtn"));
		Run("press GroundMode", "wait 0.1");
		Assert.Equal(0, Find("Player").transform.position.y);
		Assert.NotNull(Find("FlyModeBtn"));
		Run("wait 0.5");
		// Half a second after landing the flying controller is switched off.
		Assert.False(Get<SuperHeroController>("Player").enabled);
	}

	[Fact]
	public void SpecialPunch()
	{
		Mission(1);
		Run("press SpecialPunch", "wait 0.1");
		Animator animator = Get<Animator>("Player");
		// Animator layer 9 carries the punch: weight 1 while it plays, back to 0 once 0.7 s have
		// passed.
		Assert.Equal(1, animator.layerWeights[9]);
		Assert.True(animator.parameters.ContainsKey("Super"));
		Run("wait 0.6");
		Assert.Equal(0, animator.layerWeights[9]);
	}

	[Fact]
	public void RunFastWhileHeld()
	{
		Mission(1);
		Run("hold RunFast", "wait 0.1");
		// Holding RunFast sets the run speed to 2.5 and plays the animator at 1.25; releasing it
		// restores speed 1.
		Assert.Equal(2.5f, Get<vThirdPersonController>("Player").fastRunningSpeed);
		Assert.Equal(1.25f, Get<Animator>("Player").speed);
		Run("release RunFast", "wait 0.1");
		Assert.Equal(1, Get<Animator>("Player").speed);
	}

	[Fact]
	public void RescuingTheLastHostageWinsTheMission()
	{
		Mission(1);
		// The first move reaches the hostage and the second the safe point; the 2.2 s wait covers
		// the delay before the cleared screen.
		string said = Run("move Player -5 0 0", "wait 0.1", "move Player -10 0 -5", "wait 2.2");
		Assert.NotNull(Find("LevelClearedScreen"));
		Assert.Equal(50, Saved("XP"));
		Assert.Equal(1, Saved("UnlockedLevels"));
		Assert.Contains("interstitial", said);
	}

	[Fact]
	public void WinningRules()
	{
		// The first win here shows the RateUs screen; the repeat of mission 4 does not, and
		// UnlockedLevels stays 4.
		Win(4, "UnlockedLevels=3");
		Assert.NotNull(Find("RateUsScreen"));
		Win(4);
		Assert.Null(Find("RateUsScreen"));
		Assert.Equal(4, Saved("UnlockedLevels"));
		Win(7, "XP=0", "UnlockedLevels=6");
		Assert.Equal(20, Saved("XP"));
		// Winning the last mission with 9 unlocked leaves the count at 9.
		Win(10, "UnlockedLevels=9");
		Assert.Equal(9, Saved("UnlockedLevels"));
		Assert.DoesNotContain("interstitial", Win(1, "RemoveAds=1"));
	}

	[Fact]
	public void DeathLosesTheMissionAndTheFirstOutcomeIsFinal()
	{
		Mission(1);
		Get<vThirdPersonController>("Player").currentHealth = 0;
		Assert.Contains("interstitial", Run("wait 1.1"));
		Assert.NotNull(Find("LevelFailedScreen"));
		// The mission is already lost, so this later win is ignored.
		GameManager.instance.GameOver("win");
		Assert.Null(Find("LevelClearedScreen"));
	}

	[Fact]
	public void BulletsHurtEnemiesOnlyWhileAlive()
	{
		Mission(2, "RifleActivate=1");
		Run("click RifleBtn", "wait 1");
		// One rifle hit takes 50 health and the bullet is gone within a second; the third hit
		// lands on a dead enemy and health stays at 0.
		Assert.Equal(50, Get<v_AIController>("Enemy").currentHealth);
		Assert.Null(Find("Bullet(Clone)"));
		Run("click RifleBtn", "wait 0.5", "click RifleBtn", "wait 0.8");
		Assert.Equal(0, Get<v_AIController>("Enemy").currentHealth);
	}

	[Fact]
	public void WreckedCarLeavesTheObjectives()
	{
		Mission(2, "RifleActivate=1");
		Run("move Player 10 0 0", "click RifleBtn", "wait 0.3", "click RifleBtn", "wait 1.5");
		GameObject car = Find("Car");
		Assert.Equal("Done", car.transform.parent.gameObject.name);
		Assert.Equal("DamagedCar", car.transform.GetChild(0).GetComponent<MeshRenderer>().material.name);
		Assert.False(car.GetComponent<bl_MiniMapItem>().enabled);
		// Assert.Single also proves the wreck spawned exactly one blast.
		Assert.Single(Engine.Objects, o => o.name == "Blast(Clone)");
	}

	[Fact]
	public void RocketBlastKillsEnemiesHurtsThePlayerAndWrecksACarHitDirectly()
	{
		Mission(2, "RPGActivate=1");
		// From the start position the rocket blast kills the gangster and takes the player to 80
		// health but leaves the car at 100; fired from (10, 0, 0) it hits the car directly and
		// wrecks it.
		Assert.Contains("Clip4", Run("click RPGBtn", "wait 1"));
		Assert.Equal(0, Get<v_AIController>("Gangster").currentHealth);
		Assert.Equal(80, Get<vThirdPersonController>("Player").currentHealth);
		Assert.Equal(100, Get<CarDamage>("Car").CarHealth);
		Run("move Player 10 0 0", "click RPGBtn", "wait 1");
		Assert.Equal(0, Get<CarDamage>("Car").CarHealth);
	}

	[Fact]
	public void DeadGangsterBecomesAFinisherTarget()
	{
		Mission(2);
		Get<v_AIController>("Gangster").currentHealth = 0;
		Run("wait 0.1");
		// A dead gangster leaves a finisher target under Objectives, and the special punch button
		// appears.
		Assert.Equal("Objectives", Find("DrunkGangster1(Clone)").transform.parent.gameObject.name);
		Assert.NotNull(Find("SpecialPunchBtn"));
	}

	[Fact]
	public void FinisherAttackPushesBodiesAndRemovesTheTarget()
	{
		Mission(2);
		Get<v_AIController>("Gangster").currentHealth = 0;
		Run("wait 0.1", "send DrunkGangster1(Clone) FinisherAttack", "wait 0.02");
		Assert.True(Get<Rigidbody>("Enemy").velocity.magnitude > 0);
		Run("wait 2");
		Assert.Null(Find("DrunkGangster1(Clone)"));
	}

	[Fact]
	public void FistKnocksTheTargetItselfAwayAfterAFinisherAttack()
	{
		Mission(2, "RifleActivate=1");
		Get<v_AIController>("Gangster").currentHealth = 0;
		// The rifle is fired from (5, 0, 0); the player then moves to (5, 0, 9.5) so that the
		// finisher attack knocks the target along +z.
		Run("wait 1.1", "move Player 5 0 0", "click RifleBtn", "wait 0.2", "send DrunkGangster1(Clone) FinisherAttack", "move Player 5 0 9.5", "wait 0.02");
		Assert.True(Get<Rigidbody>("DrunkGangster1(Clone)").velocity.z > 0);
		Run("wait 0.7");
		Assert.Null(Find("SpecialPunchBtn"));
	}

	[Fact]
	public void HostageIsCarriedToTheSafePoint()
	{
		Mission(1);
		Run("move Player -10 0 -5", "wait 0.1");
		Assert.NotNull(Find("SafePoint"));
		Run("move Player -5 0 0", "wait 0.1");
		Assert.NotNull(Find("BackHostage"));
		Run("move Player -10 0 -5", "wait 0.1");
		Assert.Null(Find("BackHostage"));
		Assert.Null(Find("SafePoint"));
		Assert.Equal(0, Find("Objectives").transform.childCount);
	}

	[Fact]
	public void WeaponPickups()
	{
		Mission(2);
		Run("move Player 5 0 -5", "wait 0.1");
		Assert.NotNull(Find("RifleBtn"));
		Mission(3);
		Run("move Player 5 0 -5", "wait 0.1");
		Assert.Null(Find("WeaponPickup"));
		Assert.Null(Find("RPGBtn"));
		Mission(4, "XP=30");
		Run("move Player 5 0 -5", "wait 0.1");
		// The mission 4 pickup costs 10 XP (30 to 20) and gives the RPG button; missions 3 and 5
		// give no pickup.
		Assert.Equal(20, Saved("XP"));
		Assert.NotNull(Find("RPGBtn"));
		Mission(5);
		Assert.Null(Find("WeaponPickup"));
	}

	[Fact]
	public void WalkTurnsAndRaises()
	{
		Mission(1);
		Run("axis Vertical 1", "wait 1");
		// One second of full forward input moves about 5 units, matching the Speed parameter of 5.
		Assert.InRange(Find("Player").transform.position.z, 4.9f, 5.1f);
		Assert.Equal(5f, Get<Animator>("Player").parameters["Speed"]);
		Run("axis Vertical 0", "axis Horizontal 1", "wait 0.9");
		Assert.InRange(Find("Player").transform.forward.x, 0.99f, 1.01f);
		Run("axis Horizontal 0", "axis Vertical -1", "wait 0.1");
		// Backward input sets the Turn parameter instead of walking backward.
		Assert.Equal(true, Get<Animator>("Player").parameters["Turn"]);
		Get<PlayerMovement>("Player").Raise();
		Assert.Equal(true, Get<Animator>("Player").parameters["Raise"]);
	}

	[Fact]
	public void EnemyControllerKeepsItsOwnTransform()
	{
		Mission(2);
		Assert.Same(Find("Enemy").transform, Get<EnemyController>("Enemy").enemy);
	}

	[Fact]
	public void VortexPassesItsSettingsToTheDistortion()
	{
		Mission(1);
		Vortex vortex = Get<Vortex>("MainCamera");
		vortex.angle = 30;
		Run("wait 0.02");
		// The angle reaches the material one frame after it is set. The test leaves center and
		// radius alone, and they arrive packed as center x, y then radius x, y.
		Assert.Equal(30f, vortex.material.values["_Angle"]);
		Assert.Equal(new Vector4(0.5f, 0.5f, 0.4f, 0.4f), vortex.material.values["_CenterRadius"]);
	}
}
