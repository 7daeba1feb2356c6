// The engine's part: builds the game's three scenes in code, runs the frames and takes a player's
// typed commands from standard input, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

public static class Example
{
	static void Main()
	{
		Start();
		for (string line; (line = Console.ReadLine()) != null;)
			Run(line);
	}

	public static void Start()
	{
		SceneManager.AddScene(0, "Splash", () => Make("Splash").AddComponent<StartNextScene>());
		SceneManager.AddScene(1, "MainMenu", MainMenu);
		SceneManager.AddScene(2, "GamePlay", GamePlay);
		SceneManager.LoadScene(0);
		Engine.Frame();
	}

	public static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#"))
				continue;
			GameObject go = w.Length > 1 ? GameObject.Find(w[1]) : null;
			if (go == null && w[0] is "click" or "move" or "send" || go == null && w[0] == "show" && w.Length > 1)
				Console.WriteLine("No active object " + w[1]);
			else if (w[0] == "wait")
				for (float t = 0.01f; t < Num(w[1]); t += 0.02f)
					Engine.Frame();
			else if (w[0] == "click")
			{
				Button button = go.GetComponent<Button>();
				if (button == null || !button.interactable)
					Console.WriteLine(w[1] + " is locked");
				else
					button.onClick.Invoke();
			}
			else if (w[0] == "press")
				Input.Press(w[1]);
			else if (w[0] == "hold")
				Input.Hold(w[1]);
			else if (w[0] == "release")
				Input.Release(w[1]);
			else if (w[0] == "axis")
				Input.SetAxis(w[1], Num(w[2]));
			else if (w[0] == "move")
			{
				go.transform.position = new Vector3(Num(w[2]), Num(w[3]), Num(w[4]));
				if (go.GetComponent<Rigidbody>() is Rigidbody body)
					body.velocity = Vector3.zero;
			}
			else if (w[0] == "send")
				go.SendMessage(w[2]);
			else if (w[0] == "show" && go != null)
				Show(go);
			else if (w[0] == "show")
			{
				foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null && o.activeSelf).ToList())
					Tree(root.transform, "");
				Console.WriteLine("PlayerPrefs: " + Text(PlayerPrefs.All));
			}
			else
				Console.WriteLine("Unknown command: " + line);
		}
	}

	static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static void Tree(Transform t, string indent)
	{
		GameObject go = t.gameObject;
		Button button = go.GetComponent<Button>();
		Console.WriteLine(indent + go.name + (go.GetComponent<Text>() is Text text ? ": \"" + text.text + "\"" : "")
			+ (button != null ? button.interactable ? " [open]" : " [locked]" : "")
			+ (go.GetComponent<Slider>() is Slider slider ? ": " + slider.value : ""));
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf)
				Tree(t.GetChild(i), indent + "  ");
	}

	static void Show(GameObject go)
	{
		Console.WriteLine(go.name + " (" + go.tag + ") at " + go.transform.position + " facing " + go.transform.forward);
		foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
			Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", c.GetType().GetFields()
				.Where(f => f.Name != "name").Select(f => f.Name + "=" + Text(f.GetValue(c)))));
	}

	static string Text(object value) => value is IDictionary d ? "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + d[k])) + "}"
		: value is IEnumerable e && !(value is string) ? "[" + string.Join(", ", e.Cast<object>()) + "]" : value?.ToString() ?? "none";

	static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent?.transform);
		go.transform.localPosition = new Vector3(x, 0, z);
		go.SetActive(active);
		return go;
	}

	static Button Btn(string name, GameObject parent, UnityAction click, bool active = true)
	{
		Button button = Make(name, parent, active: active).AddComponent<Button>();
		button.onClick.AddListener(click);
		return button;
	}

	// A body with a sphere collider; mass 0 for no Rigidbody.
	static GameObject Solid(GameObject go, float radius, float mass, bool trigger = false, string tag = "Untagged")
	{
		if (mass > 0)
			go.AddComponent<Rigidbody>().mass = mass;
		Collider collider = go.AddComponent<Collider>();
		collider.radius = radius;
		collider.isTrigger = trigger;
		go.tag = tag;
		return go;
	}

	static AudioClip[] Clips(int count) => Enumerable.Range(0, count).Select(i => new AudioClip { name = "Clip" + i }).ToArray();

	static void MainMenu()
	{
		GameObject manager = Make("MainMenuManager"), main = Make("MainMenuScreen"), levels = Make("LevelSelectionScreen"), loading = Make("LoadingScreen");
		manager.AddComponent<AudioSource>();
		MainMenuManager menu = manager.AddComponent<MainMenuManager>();
		menu._audioClip = Clips(2);
		menu.mainMenuScreen = main.transform;
		menu.levelSelctionScreen = levels.transform;
		menu.loadingScreen = loading.transform;
		Btn("PlayBtn", main, menu.ShowLevelSelectionScreen);
		Btn("RateUsBtn", main, menu.RateUs);
		Btn("MoreGamesBtn", main, menu.MoreGames);
		Btn("RemoveAdsBtn", main, menu.RemoveAds);
		Btn("RestoreBtn", main, menu.RestoreAds);
		menu.XPTxt = Make("XPTxt", main).AddComponent<Text>();
		menu.levelbtns = Enumerable.Range(1, 10).Select(n => Btn("Level" + n, levels, () => menu.SelectLevel(n))).ToArray();
		foreach (Button button in menu.levelbtns)
			button.interactable = false;
		Btn("BackBtn", levels, menu.BackToMain);
		menu.LoadingSlider = Make("LoadingSlider", loading).AddComponent<Slider>();
		ConsoliAds.Instance.rateUsURL = "market://details?id=com.example.superhero";
		ConsoliAds.Instance.moreFunURL = "market://search?q=pub:Example";
	}

	static void GamePlay()
	{
		GameObject manager = Make("GameManager");
		manager.AddComponent<AudioSource>();
		GameManager gm = manager.AddComponent<GameManager>();
		UIManager ui = manager.AddComponent<UIManager>();
		gm.AddXP = 50;
		ui._audioClip = Clips(6);

		GameObject player = gm.player = Solid(Make("Player"), 0.5f, 80, tag: "Player");
		player.AddComponent<Animator>();
		player.AddComponent<vThirdPersonController>().onDead.AddListener(gm.GameloseDelay);
		player.AddComponent<SuperHeroController>().enabled = false;
		player.AddComponent<PlayerMovement>();
		gm.playerBody = Make("Body", player);
		gm.playerBodyMat = new[] { new Material("NormalSuit"), new Material("StealthSuit") };
		gm.playerBody.AddComponent<SkinnedMeshRenderer>().material = gm.playerBodyMat[0];
		GameObject back = Make("BackHostage", player, active: false);
		Solid(Make("Fist", player, 0, 0.8f), 0.2f, 0, true, "Wood");
		gm.mainCamera = Make("MainCamera");
		gm.mainCamera.AddComponent<Camera>();
		gm.mainCamera.AddComponent<Vortex>();

		GameObject prefabs = Make("Prefabs", active: false), blast = Make("Blast", prefabs);
		GameObject bullet = Solid(Make("Bullet", prefabs), 0.1f, 1);
		bullet.AddComponent<BulletDamage>().bulletDamage = 50;
		GameObject rocket = Solid(Make("Rocket", prefabs), 0.2f, 1);
		rocket.AddComponent<RPGDamage>().blastEffect = blast;
		gm.drunkGangster1 = Solid(Make("DrunkGangster1", prefabs), 0.5f, 80, true, "Finisher");
		gm.drunkGangster1.AddComponent<FinisherAttackToEnemy>();

		gm.mainLevels = Make("Levels");
		for (int n = 1; n <= 10; n++)
		{
			GameObject level = Make("Level" + n, gm.mainLevels, active: false), objectives = Make("Objectives", level);
			MissionObjectives mission = level.AddComponent<MissionObjectives>();
			mission.instructions = n > 1 ? "Save the hostage, beat the gangsters, wreck their car." : "Save the hostage.";
			mission.missionTime = 60 + 30 * n;
			Solid(Make("Hostage", objectives, -5), 0.5f, 0, true).AddComponent<PickUpHostages>().backHostage = back;
			if (n > 1)
			{
				Enemy("Enemy", objectives, 0);
				GameObject gangster = Enemy("Gangster", objectives, 5);
				gangster.GetComponent<v_AIController>().onDead.AddListener(() => gm.EnemyDead(gangster));
				GameObject car = Solid(Make("Car", objectives, 10, 10), 1.5f, 1000, tag: "Car");
				CarDamage damage = car.AddComponent<CarDamage>();
				damage.blastEffect = blast;
				damage.DamagedCar = new Material("DamagedCar");
				Make("CarBody", car).AddComponent<MeshRenderer>().material = new Material("Car");
				car.AddComponent<bl_MiniMapItem>();
			}
			Solid(Make("WeaponPickup", Make("Done", level), 5, -5), 0.5f, 0, true).AddComponent<PickUpWeapons>();
			Solid(Make("SafePoint", level, -10, -5), 1, 0, true).AddComponent<SafePoint>().backHostage = back;
		}

		GameObject story = Make("StoryScreen", active: false), missionScreen = Make("MissionScreen", active: false);
		ui.storyScreen = story.transform;
		ui.missionScreen = missionScreen.transform;
		Btn("StoryOkBtn", story, () => story.SetActive(false));
		ui.missionTxt = Make("MissionTxt", missionScreen).AddComponent<Text>();
		Btn("MissionOkBtn", missionScreen, () => { missionScreen.SetActive(false); gm.StartTimerNow(); });
		manager.AddComponent<Timer>().TimerTxt = Make("TimerTxt").AddComponent<Text>();
		ui.levelClearedScreen = Make("LevelClearedScreen", active: false).transform;
		ui.levelFailedScreen = Make("LevelFailedScreen", active: false).transform;
		ui.rateUsScreen = Make("RateUsScreen", active: false).transform;
		gm.FlyModeBtn = Make("FlyModeBtn");
		gm.GroundModeBtn = Make("GroundModeBtn", active: false);
		ui.SpecialPunchBtn = Make("SpecialPunchBtn", active: false);
		ui.RifleBtn = Btn("RifleBtn", null, () => Fire(player, bullet).GetComponent<BulletDamage>().LaunchBullet(), false).gameObject;
		ui.RPGBtn = Btn("RPGBtn", null, () => Fire(player, rocket).GetComponent<RPGDamage>().LaunchRocket(), false).gameObject;
	}

	// An enemy, removed a short while after its death.
	static GameObject Enemy(string name, GameObject parent, float x)
	{
		GameObject enemy = Solid(Make(name, parent, x, 10), 0.5f, 80, tag: "Enemy");
		enemy.AddComponent<EnemyController>();
		enemy.AddComponent<v_AIController>().onDead.AddListener(() => Object.Destroy(enemy, 1));
		return enemy;
	}

	// A bullet or rocket from just in front of the player, along its forward.
	static GameObject Fire(GameObject player, GameObject prefab) =>
		Object.Instantiate(prefab, player.transform.position + player.transform.forward * 2, player.transform.rotation);
}
