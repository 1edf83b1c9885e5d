// The Unity player's part: builds the game's scenes in code and feeds the scripts typed input, one frame a command.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static class Program
{
	/// <summary>
	/// An android argument sets the platform before the first scene exists, so every script sees it
	/// from its first Awake; commands are then read until end of input or until Application.Quit is
	/// called.
	/// </summary>
	public static void Main(string[] args)
	{
		if (args.Contains("android")) Application.platform = RuntimePlatform.Android;
		Load(0);
		Run(Console.In, Console.Out);
	}

	// Fills the build list, loads the scene and runs its first frame.
	public static void Load(int scene)
	{
		// A scene's index in this list is its build index: 0 is the menu, 1 the weapon shop, 2 the
		// level list, and LevelN sits at index N for N from 3 to 18.
		SceneManager.scenes.Clear();
		SceneManager.scenes.Add(("MainMenu", MainMenu));
		SceneManager.scenes.Add(("WeaponSelection", Weapons));
		SceneManager.scenes.Add(("LevelSelection", Levels));
		for (int i = 3; i <= 18; i++) SceneManager.scenes.Add(("Level" + i, Level));
		// LoadLevel only queues the index, and Engine.Frame builds the scene at the start of its
		// frame; an index outside 0 to 18 is just logged, and the frame then runs on the objects
		// already there.
		Application.LoadLevel(scene);
		Engine.Frame();
	}

	static GameObject Make(string name, bool on = true, string tag = "Untagged", float x = 0f, float y = 0f, float z = 0f)
	{
		// An object made inactive here is skipped by GameObject.Find and by Engine.Load's enabling
		// pass, so its scripts wake only when SetActive(true) is called.
		var g = new GameObject(name) { activeSelf = on, tag = tag };
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	static GameObject With<T>(this GameObject g) where T : Component, new()
	{
		g.AddComponent<T>();
		return g;
	}

	static Text MakeText(string name) => Make(name).AddComponent<Text>();

	// A private [SerializeField], as the scene file sets it.
	static void Set(object script, string field, object value) => script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

	/// <summary>
	/// Builders run while Engine.loading is set, so AddComponent wakes no script and fields
	/// assigned after it are in place before Awake, which runs once the whole scene exists.
	/// </summary>
	static void MainMenu()
	{
		var menu = Make("Menu").AddComponent<MainMenuScript>();
		menu.hideAll = new[] { Make("Buttons") };
		menu.exitDia = Make("ExitDialog", false);
	}

	static void Weapons()
	{
		var shop = Make("Weapons").AddComponent<WeaponSelection>();
		shop.cash = Make("NotEnoughCash");
		shop.cash1 = Make("Selected");
		shop.scoreText = MakeText("Score");
	}

	static void Levels() => Make("Levels").AddComponent<LevelSelection>().loading = Make("Loading", false);

	static void Level()
	{
		var ui = Make("Canvas", tag: "Canvas").AddComponent<UIScript>();
		ui.dia_pause = Make("PauseDialog");
		ui.dia_success = Make("SuccessDialog");
		ui.dia_failed = Make("FailedDialog");
		ui.loading = Make("Loading");
		ui.hideBeforePlay = new[] { ui.dia_pause, ui.dia_success, ui.dia_failed, ui.loading };
		ui.objective = Make("Objective", false);
		ui.timebar = Make("TimeBar");
		ui.btn_pause = Make("PauseButton");
		ui.timeText = MakeText("TimeText");
		ui.ScoreText = MakeText("ScoreText");
		ui.mainTimeText = MakeText("MainTimeText");
		ui.timeText2 = MakeText("TimeText2");
		Make("HealthSlider", tag: "HealthSlider").AddComponent<Slider>().value = 100f;
		var player = Make("Player", tag: "Player");
		var movement = player.AddComponent<PlayerMovement>();
		player.With<Animator>().With<CharacterController>().With<Collider>();
		// One joystick object is shared by the canvas script and PlayerMovement; its
		// JoystickValue, set by Run's joystick command, is not cleared between frames.
		ui.joystick = movement.JoyStick = Make("Joystick").With<EasyJoystick>();
		var punch = Make("Punch", x: 700f, y: 80f);
		var button = punch.AddComponent<PunchButtonScript>();
		button.delayAfterHit = 0.5f;
		// Physics2D.Raycast treats this as a box from 650 to 750 in x and 30 to 130 in y around
		// the punch object, so a press at (100, 100) misses it and one at (700, 80) hits.
		punch.AddComponent<Collider2D>().size = new Vector2(100f, 100f);
		button.bat = Make("Bat").With<IHitEnemy>();
		ui.hideAll = new[] { ui.joystick, punch, ui.btn_pause, ui.timebar };
		Make("Enemy1", tag: "Enemy");
		Make("Enemy2", tag: "Enemy");
		// Ten units from the player at the origin, inside maxRange 15, so in the tests the friend
		// walks in and stops about minRange 2 away.
		var friend = Make("Friend", x: 10f);
		var take = friend.AddComponent<TakeFriendOff>();
		take.minRange = 2f;
		take.maxRange = 15f;
		friend.With<Animation>().AddComponent<NavMeshAgent>().speed = 3.5f;
		var follow = Make("MainCamera", x: 3f, y: 10f, z: -10f).AddComponent<SmoothFollow>();
		// These fields are private, so they are written by reflection; a misspelt name makes
		// GetField return null, and SetValue then throws.
		Set(follow, "target", player.transform);
		Set(follow, "distance", 10f);
		Set(follow, "height", 5f);
		Set(follow, "heightDamping", 2f);
		Make("Endline").With<Collider>().AddComponent<Endline>().winDifficulty = 2;
		for (int i = 1; i <= 3; i++) Make("Horse" + i, tag: "horse").With<Collider>();
		Make("ScrollZone").With<UIScroll>().With<Collider>();
		Make("Tree").With<MeshRenderer>().With<Collider>();
		Make("Woosh").With<WooshController>().With<AudioSource>();
		Make("Woosh2").With<WooshController2>().With<AudioSource>();
		ui.deadCamera = Make("DeadCamera", false);
		ui.deadCamera.AddComponent<camoN>().CompleteCam = Make("CompleteCam", false).With<WinCamera>();
	}

	public static void Run(TextReader input, TextWriter output)
	{
		// Invariant culture makes float.Parse read '0.5' with a dot as the decimal point whatever
		// the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string line;
		// hasQuit is checked before each read, so after 'click ButtonYes' quits, that command's
		// frame still runs but a following 'show' is never read.
		while (!Application.hasQuit && (line = input.ReadLine()) != null)
		{
			var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) continue;
			try
			{
				// Commands that change state fall through to one Engine.Frame; wait, show, unknown
				// commands and failures continue without it.
				switch (a[0])
				{
					case "click":
						// Takes the first script on an active object, in creation order, that has
						// a public method of that name; 'click OpenLevel 7' passes 7 as its only
						// argument.
						var script = Engine.Scripts().FirstOrDefault(s => s.GetType().GetMethod(a[1]) != null) ?? throw new ArgumentException("no script has " + a[1]);
						script.GetType().GetMethod(a[1]).Invoke(script, a.Length > 2 ? new object[] { int.Parse(a[2]) } : null);
						break;
					case "wait":
						Wait(float.Parse(a[1]));
						continue;
					case "joystick":
						Find("Joystick").GetComponent<EasyJoystick>().JoystickValue = new Vector2(float.Parse(a[1]), float.Parse(a[2]));
						break;
					case "mousedown":
						// Input.Clear resets the button flags and touches after the frame but
						// keeps the position, so each mousedown is a press lasting one frame.
						Input.mousePosition = new Vector3(float.Parse(a[1]), float.Parse(a[2]), 0f);
						Input.mouseDown = true;
						break;
					case "mouseup":
						Input.mouseUp = true;
						break;
					case "touch":
						Input.touches = new[] { new Touch { phase = Enum.Parse<TouchPhase>(a[1]), position = new Vector2(float.Parse(a[2]), float.Parse(a[3])) } };
						break;
					case "trigger":
					case "leave":
						GameObject first = Find(a[1]), second = Find(a[2]);
						string message = a[0] == "trigger" ? "OnTriggerEnter" : "OnTriggerExit";
						first.SendMessage(message, second.GetComponent<Collider>());
						second.SendMessage(message, first.GetComponent<Collider>());
						break;
					case "collide":
						GameObject one = Find(a[1]), other = Find(a[2]);
						one.SendMessage("OnCollisionEnter", new Collision { transform = other.transform });
						other.SendMessage("OnCollisionEnter", new Collision { transform = one.transform });
						break;
					case "destroy":
						GameObject.Destroy(Find(a[1]));
						break;
					case "slider":
						Find(a[1]).GetComponent<Slider>().value = float.Parse(a[2]);
						break;
					case "show":
						Show(output);
						continue;
					default:
						output.WriteLine("unknown command " + a[0]);
						continue;
				}
			}
			catch (Exception e)
			{
				// Invoke wraps a script's exception in TargetInvocationException, so the inner
				// message is the one printed; no frame runs after a failed command.
				output.WriteLine((e.InnerException ?? e).Message);
				continue;
			}
			Engine.Frame();
		}
	}

	// Runs frames for that many real seconds.
	public static void Wait(float seconds)
	{
		// Whole frames only: 0.5 s is 30 frames and 0.004 s is none. Each frame adds timeScale /
		// 60 to game time, so at 1.2 one second of frames is 1.2 scaled seconds.
		for (int frames = (int)Math.Round(seconds * 60f); frames > 0; frames--) Engine.Frame();
	}

	static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object " + name);

	static void Show(TextWriter output)
	{
		output.WriteLine($"scene {Application.loadedLevel} {SceneManager.scenes[Application.loadedLevel].name} timeScale {Time.timeScale:F2}");
		output.WriteLine("prefs");
		foreach (var pref in PlayerPrefs.Lines) output.WriteLine(pref);
		foreach (var g in Engine.Active())
			output.WriteLine(string.Join(" ", g.components.Select(State).Where(s => s != null).Prepend(g.name + " at " + g.transform.position)));
	}

	/// <summary>
	/// Unlisted components give null and are dropped. Animator parameters come sorted by name,
	/// floats with two decimals and bools as True or False, since F2 has no effect on a bool.
	/// </summary>
	static string State(Component c) => c switch
	{
		Text t => $"Text: \"{t.text}\"",
		Slider s => $"Slider: {s.value:F2}",
		Animator a => "Animator:" + string.Concat(a.parameters.Select(p => $" {p.Key}={p.Value:F2}")),
		Animation a when a.playing != null => "Animation: " + a.playing,
		AudioSource s => "AudioSource: " + (s.isPlaying ? "playing" : "stopped"),
		MeshRenderer r => "MeshRenderer: " + (r.enabled ? "enabled" : "disabled"),
		NavMeshAgent n => n.isStopped || n.destination == null ? "NavMeshAgent: stopped" : $"NavMeshAgent: to {n.destination} moving",
		_ => null
	};
}
