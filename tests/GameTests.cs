using System;
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static: all tests stand in one class, so they run one at a time, each from fresh
// PlayerPrefs and a fresh player.
public class GameTests
{
	public GameTests()
	{
		// Prefs live in a file in the working directory, so each test clears them; a leftover
		// hasQuit would stop Program.Run at once. Screen size is not reset here, so the test that
		// changes it restores it itself.
		PlayerPrefs.DeleteAll();
		Application.hasQuit = false;
		Time.timeScale = 1f;
		Application.platform = RuntimePlatform.LinuxPlayer;
	}

	static GameObject Obj(string name) => GameObject.Find(name);
	static T Get<T>(string name) => Obj(name).GetComponent<T>();
	static int Pref(string key) => PlayerPrefs.GetInt(key);

	static UIScript Level(int scene, bool play = true)
	{
		Program.Load(scene);
		var ui = Get<UIScript>("Canvas");
		if (play) ui.BtnOk();
		return ui;
	}

	static void ClearEnemies()
	{
		GameObject.Destroy(Obj("Enemy1"));
		GameObject.Destroy(Obj("Enemy2"));
	}

	static void Reach(string name) => Obj("Endline").SendMessage("OnTriggerEnter", Get<Collider>(name));

	/// <summary>
	/// mouseDown is cleared at the end of the frame, so each call is one press lasting one frame.
	/// </summary>
	static void Press(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0f);
		Input.mouseDown = true;
		Engine.Frame();
	}

	/// <summary>
	/// Debug.Log writes to standard error, so swapping it captures what the action logs; finally
	/// restores the old writer even if the action throws.
	/// </summary>
	static string Log(Action act)
	{
		var log = new StringWriter();
		var old = Console.Error;
		Console.SetError(log);
		try { act(); } finally { Console.SetError(old); }
		return log.ToString();
	}

	[Fact]
	public void MainMenuThroughTheStart()
	{
		PlayerPrefs.SetInt("RateUs", 1);
		Program.Load(0);
		var output = new StringWriter();
		Program.Run(new StringReader("click ButtonExit\nclick ButtonExit\nshow\nclick ButtonNo\nshow\nclick ButtonPlay\nshow"), output);
		// The text before the first 'scene ' is empty, so shows[1] holds the first show command's
		// output.
		var shows = output.ToString().Split("scene ");
		Assert.Equal("0 MainMenu timeScale 1.00\nprefs\nRateUs=0\nMenu at (0.00, 0.00, 0.00)\nExitDialog at (0.00, 0.00, 0.00)\n", shows[1]);
		Assert.Equal("0 MainMenu timeScale 1.00\nprefs\nRateUs=0\nMenu at (0.00, 0.00, 0.00)\nButtons at (0.00, 0.00, 0.00)\n", shows[2]);
		Assert.StartsWith("1 WeaponSelection", shows[3]);
		Program.Load(0);
		output = new StringWriter();
		// ButtonYes quits and its frame runs, then the loop stops before reading show, which
		// leaves the output empty.
		Program.Run(new StringReader("click ButtonYes\nshow"), output);
		Assert.True(Application.hasQuit);
		Assert.Equal("", output.ToString());
	}

	[Fact]
	public void WeaponShopSellsSelectsAndGoesOn()
	{
		// 1500 buys b3 for 1000, leaving 500; b8 costs more than that, so it only shows
		// NotEnoughCash.
		PlayerPrefs.SetInt("totalScore", 1500);
		Assert.Contains("ads initialized", Log(() => Program.Load(1)));
		var shop = Get<WeaponSelection>("Weapons");
		Assert.Null(Obj("NotEnoughCash"));
		Assert.Null(Obj("Selected"));
		Assert.Equal("1500", Get<Text>("Score").text);
		shop.b3();
		Assert.Equal(500, Pref("totalScore"));
		Assert.Equal(3, Pref("weapons"));
		Assert.Contains("Leadbolt", Log(shop.okBtn2));
		Assert.Null(Obj("Selected"));
		shop.b8();
		Assert.NotNull(Obj("NotEnoughCash"));
		Assert.Equal(3, Pref("weapons"));
		shop.okBtn();
		Assert.Null(Obj("NotEnoughCash"));
		shop.b1();
		Assert.Equal(1, Pref("weapons"));
		shop.Go();
		Engine.Frame();
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void WeaponPriceMustBeExceededAndIsChargedOncePerRun()
	{
		// 600 is refused and 700 is charged down to 100, so b2 costs 600 and the cash must be
		// strictly above the price.
		PlayerPrefs.SetInt("totalScore", 600);
		Program.Load(1);
		var shop = Get<WeaponSelection>("Weapons");
		shop.b2();
		Assert.NotNull(Obj("NotEnoughCash"));
		Assert.Equal(1, Pref("weapons"));
		PlayerPrefs.SetInt("totalScore", 700);
		shop.b2();
		Assert.Equal(100, Pref("totalScore"));
		Assert.Equal(2, Pref("weapons"));
		PlayerPrefs.SetInt("totalScore", 700);
		// After a reload the weapons pref is back to 1, yet buying b2 again leaves 700 untouched:
		// the charge is not repeated in the same run.
		Program.Load(1);
		Assert.Equal(1, Pref("weapons"));
		Get<WeaponSelection>("Weapons").b2();
		Assert.Equal(700, Pref("totalScore"));
	}

	[Fact]
	public void LevelSelectionLogsTheLevelWonAndOpensLevels()
	{
		var ui = Level(5);
		ClearEnemies();
		Program.Wait(3f);
		ui.BtnLevels();
		Assert.Equal("5", Log(Engine.Frame).Trim());
		Get<LevelSelection>("Levels").OpenLevel(7);
		Assert.NotNull(Obj("Loading"));
		Engine.Frame();
		Assert.Equal(7, Application.loadedLevel);
	}

	[Fact]
	public void LevelRoundIsWonWhenNoEnemyIsLeft()
	{
		var ui = Level(3, false);
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Obj("Objective"));
		Assert.Null(Obj("SuccessDialog"));
		ui.BtnOk();
		Assert.Equal(1.2f, Time.timeScale);
		Assert.Null(Obj("Objective"));
		// After BtnOk the time scale is 1.2, so 60 frames advance scaled time by 1.2 s; the timer
		// text then reads 18.
		Program.Wait(1f);
		Assert.Equal("18", Get<Text>("TimeText").text);
		ClearEnemies();
		Engine.Frame();
		Assert.Null(Obj("Joystick"));
		Assert.NotNull(Obj("DeadCamera"));
		Assert.Equal(200, Pref("totalScore"));
		// 120 frames are not yet enough for the success dialog; 36 more are, and by then the total
		// has reached 700 and level 3 is unlocked.
		Program.Wait(2f);
		Assert.Null(Obj("SuccessDialog"));
		Program.Wait(0.6f);
		Assert.NotNull(Obj("SuccessDialog"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(700, Pref("totalScore"));
		Assert.Equal(3, Pref("unlockedLevels"));
	}

	[Fact]
	public void LevelFailsOnTimeOutOrLowHealthAndOnlyOneEndWins()
	{
		Level(3);
		// 990 frames at timeScale 1.2 are 19.8 scaled seconds, short of the time-out; the next 30
		// frames add 0.6, and the level fails.
		Program.Wait(16.5f);
		Assert.Null(Obj("FailedDialog"));
		Program.Wait(0.5f);
		Assert.NotNull(Obj("FailedDialog"));
		Assert.Equal(0f, Time.timeScale);

		var ui = Level(4);
		Get<Slider>("HealthSlider").value = 0.5f;
		Program.Wait(2f);
		Assert.Null(Obj("FailedDialog"));
		Program.Wait(1f);
		Assert.NotNull(Obj("FailedDialog"));
		ui.Dia_Success();
		Assert.Null(Obj("SuccessDialog"));
		Assert.Equal(0, Pref("unlockedLevels"));

		ui = Level(5);
		ui.Dia_Success();
		ui.Dia_Failed();
		Assert.Null(Obj("FailedDialog"));
		Assert.NotNull(Obj("SuccessDialog"));
	}

	[Fact]
	public void SuccessStoresProgressPerRangeAndNeverLowersIt()
	{
		// 17 comes after 18 and 4 comes last, so a lower win must not overwrite a higher value
		// already stored; the two keys hold separate ranges of levels.
		foreach (int scene in new[] { 15, 16, 18, 17, 4 }) Level(scene, false).Dia_Success();
		Assert.Equal(15, Pref("unlockedLevels"));
		Assert.Equal(3, Pref("unlockedLevels2"));
	}

	[Fact]
	public void LevelButtonsPauseRestartAndLeave()
	{
		var ui = Level(6);
		ui.Btn_Paused();
		Assert.NotNull(Obj("PauseDialog"));
		Assert.Null(Obj("Joystick"));
		Assert.Equal(0f, Time.timeScale);
		ui.Btn_Resume();
		Assert.Null(Obj("PauseDialog"));
		Assert.NotNull(Obj("Joystick"));
		Assert.Equal(1.2f, Time.timeScale);
		// Restarts alternate on LevelF: the first shows a Unity ad and sets it to 1, and the next
		// shows an AdMob interstitial and sets it back to 0.
		Assert.Contains("Unity ad shown", Log(ui.Btn_Restart));
		Assert.Equal(1, Pref("LevelF"));
		Engine.Frame();
		Assert.Equal(6, Application.loadedLevel);
		Assert.NotNull(Obj("Objective"));
		Assert.Contains("AdMob interstitial", Log(Get<UIScript>("Canvas").Btn_Restart));
		Assert.Equal(0, Pref("LevelF"));
		foreach (var (leave, scene) in new (Action<UIScript>, int)[] { (u => u.Btn_Next(), 7), (u => u.Btn_MainMenu(), 0), (u => u.BtnLevels(), 2) })
		{
			leave(Level(6));
			Engine.Frame();
			Assert.Equal(scene, Application.loadedLevel);
		}
	}

	[Fact]
	public void FinishLineWinsWithFewerHorsesAndFailsWithMore()
	{
		Level(3);
		// With winDifficulty 2, one horse over the line before the player wins; all three, sent as
		// collisions, lose.
		Reach("Horse1");
		Reach("Player");
		Assert.NotNull(Obj("SuccessDialog"));
		Level(3);
		foreach (var name in new[] { "Horse1", "Horse2", "Horse3", "Player" })
			Obj("Endline").SendMessage("OnCollisionEnter", new Collision { transform = Obj(name).transform });
		Assert.NotNull(Obj("FailedDialog"));
	}

	[Fact]
	public void FinishLineDoesNothingWithAsManyHorsesAsWinDifficulty()
	{
		Level(3);
		Reach("Horse1");
		Reach("Horse2");
		Reach("Player");
		Assert.Null(Obj("SuccessDialog"));
		Assert.Null(Obj("FailedDialog"));
	}

	[Fact]
	public void JoystickDrivesTheAnimator()
	{
		Level(3);
		var joystick = Get<EasyJoystick>("Joystick");
		var animator = Get<Animator>("Player");
		Program.Wait(1f);
		Assert.Equal(0f, animator.GetFloat("speed"));
		joystick.JoystickValue = new Vector2(50f, 0f);
		Engine.Frame();
		Assert.InRange(animator.GetFloat("speed"), 0.1f, 5f);
		Program.Wait(1f);
		Assert.Equal(5.5f, animator.GetFloat("speed"), 2);
		joystick.JoystickValue = new Vector2(0f, 0f);
		Get<PlayerMovement>("Player").attack = true;
		Engine.Frame();
		Assert.Equal(0f, animator.GetFloat("speed"));
		Assert.True(animator.GetBool("attack"));
	}

	[Fact]
	public void PunchPressAttacksAndReleaseStops()
	{
		Level(3);
		IHitEnemy.isBatHit = true;
		// (100, 100) lies outside the punch box, which spans 650 to 750 in x and 30 to 130 in y,
		// so nothing happens; (700, 80) is the box's centre.
		Press(100f, 100f);
		Assert.Equal(0, Pref("attacking"));
		Press(700f, 80f);
		Assert.Equal(1, Pref("attacking"));
		Assert.False(IHitEnemy.isBatHit);
		Input.mouseUp = true;
		Engine.Frame();
		Assert.Equal(0, Pref("attacking"));
	}

	[Fact]
	public void PunchWaitsForItsDelayAndReadsTouchesOnAndroid()
	{
		Level(3);
		Press(700f, 80f);
		Input.mouseUp = true;
		Engine.Frame();
		Press(700f, 80f);
		Assert.Equal(0, Pref("attacking"));
		// Right after a release a new press is ignored; 24 more frames, 0.48 scaled seconds, plus
		// the press frames pass the 0.5 delayAfterHit.
		Program.Wait(0.4f);
		Press(700f, 80f);
		Assert.Equal(1, Pref("attacking"));

		Application.platform = RuntimePlatform.Android;
		Level(3);
		Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(700f, 80f) } };
		Engine.Frame();
		Assert.Equal(1, Pref("attacking"));
		Input.touches = new[] { new Touch { phase = TouchPhase.Stationary, position = new Vector2(700f, 80f) } };
		Engine.Frame();
		Assert.Equal(0, Pref("attacking"));
	}

	[Fact]
	public void FriendRunsToThePlayerAndStopsNearIt()
	{
		Level(3);
		// 12 frames of 0.02 scaled seconds at speed 3.5 cover at most 0.84 units from x = 10.
		Program.Wait(0.2f);
		Assert.True(Get<Animation>("Friend").IsPlaying("run"));
		Assert.InRange(Obj("Friend").transform.position.x, 8f, 9.9f);
		Program.Wait(3f);
		Assert.True(Get<Animation>("Friend").IsPlaying("idle1"));
		Assert.True(Get<NavMeshAgent>("Friend").isStopped);
		Assert.InRange(Obj("Friend").transform.position.x, 1.9f, 2f);
	}

	[Fact]
	public void FriendBeyondMaxRangeKeepsItsLastState()
	{
		Level(3);
		Engine.Frame();
		// 30 units away is beyond maxRange 15, so the agent keeps its last destination, the
		// player's old x of 0, and the run animation.
		Obj("Player").transform.position = new Vector3(-20f, 0f, 0f);
		Program.Wait(0.5f);
		Assert.True(Get<Animation>("Friend").IsPlaying("run"));
		Assert.Equal(0f, Get<NavMeshAgent>("Friend").destination.Value.x);
	}

	[Fact]
	public void CameraFollowsBehindTheTargetOnItsHeading()
	{
		Level(3);
		var camera = Obj("MainCamera").transform;
		Obj("Player").transform.position = new Vector3(5f, 0f, 0f);
		// A heading of 90° turns forward (0, 0, 1) into (1, 0, 0), so 10 units behind the player
		// at x = 5 is x = -5; the height is still damping down from 10 toward 5.
		camera.eulerAngles = new Vector3(0f, 90f, 0f);
		Program.Wait(1f);
		Assert.Equal(-5f, camera.position.x, 2);
		Assert.Equal(0f, camera.position.z, 2);
		Assert.InRange(camera.position.y, 5.1f, 6f);
		Assert.Equal(90f, camera.eulerAngles.y, 2);
		// LookAt pitches down by atan2 of the camera's height above the player at y = 0 over the
		// 10-unit horizontal gap.
		Assert.Equal(MathF.Atan2(camera.position.y, 10f) * 180f / MathF.PI, camera.eulerAngles.x, 2);
	}

	[Fact]
	public void ScrollZoneHidesWhatIsInside()
	{
		Level(3);
		Obj("ScrollZone").SendMessage("OnTriggerEnter", Get<Collider>("Tree"));
		Assert.False(Get<MeshRenderer>("Tree").enabled);
		Obj("ScrollZone").SendMessage("OnTriggerExit", Get<Collider>("Tree"));
		Assert.True(Get<MeshRenderer>("Tree").enabled);
	}

	[Fact]
	public void WooshSoundsPlayLateAndGoAtOneSecond()
	{
		Level(3);
		// Cumulative scaled time is 0.36 s, then 0.6 s, then 1.08 s, not counting the load frame.
		Program.Wait(0.3f);
		Assert.False(Get<AudioSource>("Woosh").isPlaying);
		Assert.True(Get<AudioSource>("Woosh2").isPlaying);
		Program.Wait(0.2f);
		Assert.True(Get<AudioSource>("Woosh").isPlaying);
		Program.Wait(0.4f);
		Assert.Null(Obj("Woosh"));
		Assert.Null(Obj("Woosh2"));
	}

	[Fact]
	public void WinCameraTurnsOnWithItsObject()
	{
		Level(3).deadCamera.SetActive(true);
		Assert.NotNull(Obj("CompleteCam"));
	}

	[Fact]
	public void ScreenMappingScalesTheLayout()
	{
		Screen.width = 1600;
		Screen.height = 960;
		Assert.Equal(800f, Utils.getX(400f));
		Assert.Equal(480f, Utils.getY(240f));
		Screen.width = 800;
		Screen.height = 480;
	}
}
