/*
 * Runs a level's round and its dialogs. Start freezes time behind the objective panel until BtnOk
 * resumes play. Update watches the health slider, the count of Enemy-tagged objects and a
 * countdown, and ends the round through Dia_Success or Dia_Failed. The static flags isGameStart,
 * isGamePaused and isGameOver gate the pause and end dialogs, so once one end dialog has opened,
 * later end calls do nothing. Each of these dialogs sets timeScale to 0 and hides the hideAll
 * objects. Score and unlocked levels persist in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UIScript : MonoBehaviour
{

		public GameObject[] hideBeforePlay;
		public GameObject joystick;
		public GameObject deadCamera;
		public Slider slider;
		public GameObject sliderobj;
		public GameObject[] enemies;
		public int citizenCount;
		public Text citizenKillText;
		public float gametime = 20f;
		public int xTruck;
		public GameObject[] activeVehicle;
		private int score;
		private int shownTime;

		public Text timeText;
		public Text ScoreText;
		public Text mainTimeText;
		public Text timeText2;
		public GameObject objective;
		private bool scoreCheck;

		public GameObject dia_pause;
		public GameObject dia_success;
		public GameObject dia_failed;
		public GameObject loading;
		public GameObject timebar;
		public GameObject btn_pause;
		public GameObject[] hideAll;

		public static bool isGameStart;
		public static bool isGameOver;
		public static bool isGamePaused;
		public bool checktotalscore;
		// Use this for initialization
		void Start ()
		{
		AdsTest._HideAdMobBanner (true);
			
			foreach (GameObject hide in hideBeforePlay) {
				hide.SetActive (false);
			}
				
			// Time stays frozen until BtnOk sets timeScale to 1.2 and closes the objective panel.
			Time.timeScale = 0f;
			deadCamera.SetActive (false);
			scoreCheck = false;
			sliderobj = GameObject.FindGameObjectWithTag ("HealthSlider");
			slider = GameObject.FindGameObjectWithTag ("HealthSlider").GetComponent<Slider> ();
			isGamePaused = false;
			isGameOver = false;
			isGameStart = true;
			objective.SetActive (true);
		checktotalscore=false;
				

		}

		// Update is called once per frame
		void Update ()
		{
				
				// This Invoke is scheduled again every frame while health is below 1, and
				// Dia_Failed's isGameOver guard makes every call after the first do nothing.
				if (slider.value < 1f) {
						Invoke ("deadPlayer", 3f);
				}
				enemies = GameObject.FindGameObjectsWithTag ("Enemy");
				if (enemies.Length == 0) {
						joystick.SetActive (false);
						deadCamera.SetActive (true);
						// scoreCheck makes the 200-point bonus and the delayed success dialog
						// happen once after the last Enemy-tagged object is gone.
						if (!scoreCheck) {
								PlayerPrefs.SetInt ("totalScore", PlayerPrefs.GetInt ("totalScore") + 200);
								Invoke ("Dia_Success", 3f);
								scoreCheck = true;
						}
				}
				mainTimeText.text = shownTime.ToString ();
				timeText.text = shownTime.ToString ();
				ScoreText.text = PlayerPrefs.GetInt ("totalScore").ToString ();
				timeText2.text = shownTime.ToString ();

				// The cast truncates, so 19.7 seconds left shows as 19. The texts above use the
				// previous frame's value because they are set before this line.
				shownTime = (int)gametime;
		if (!isGamePaused && !isGameOver && isGameStart) {
			// Once gametime drops below zero, Dia_Failed is called each frame, but only the first
			// call acts.
			if (gametime >= 0f) {
				gametime -= Time.deltaTime;
			} else {
				Debug.Log(Time.timeScale.ToString());
				Dia_Failed ();
					}
				}
		}

		public void Dia_Success ()
		{
			
		
		if (!isGamePaused && !isGameOver && isGameStart) {
			// Build indices below 16 raise unlockedLevels to the current index. Higher indices
			// raise unlockedLevels2 to the index minus 15, so index 18 stores 3. Neither key is
			// lowered.
			if (Application.loadedLevel<16 && PlayerPrefs.GetInt ("unlockedLevels")<(Application.loadedLevel))
				PlayerPrefs.SetInt ("unlockedLevels", Application.loadedLevel);
			
			if (Application.loadedLevel>15 && PlayerPrefs.GetInt ("unlockedLevels2")<(Application.loadedLevel-15))
				PlayerPrefs.SetInt ("unlockedLevels2", (Application.loadedLevel-15));
			Time.timeScale = 0;
		
				dia_success.SetActive (true);
			AdsTest._ShowAdmobIntertitial();
			isGameOver = true;

		DeactiveActiveAll (false);


		
			// Every success adds 500 to totalScore, on top of the 200 given when all enemies were
			// cleared.
			score = 500;
			 PlayerPrefs.SetInt("totalScore",PlayerPrefs.GetInt("totalScore")+score);
		




						}
		}

		public void Dia_Failed ()
		{
				

		if (!isGamePaused && !isGameOver && isGameStart) {
						
			Time.timeScale = 0;
						isGameOver = true;

			AdsTest._ShowAdmobIntertitial();
						dia_failed.SetActive (true);
						DeactiveActiveAll (false);
				

				}
		}

		public void Dia_Paused ()
		{
		AdsTest._HideAdMobBanner(false);
		if (!isGamePaused && !isGameOver && isGameStart) {
			isGamePaused = true;
			Time.timeScale = 0;
			dia_pause.SetActive (true);

			DeactiveActiveAll (false);
				}
		}

		public void Btn_MainMenu ()
		{

		loading.SetActive(true);



				Application.LoadLevel (0);
				
		}

		public void Btn_Paused ()
		{
				Dia_Paused ();
		}

		public void Btn_Restart ()
		{
		// LevelF alternates restarts between a Unity ad and an AdMob interstitial, flipping
		// between 0 and 1 each time.
		if(PlayerPrefs.GetInt("LevelF") == 0){
			StartCoroutine(ShowUnityAdWhenReady());
			  
			PlayerPrefs.SetInt("LevelF",1);
		}else{
			AdsTest._ShowAdmobIntertitial();
			PlayerPrefs.SetInt("LevelF",0);
		}
			
				// timeScale is global and the end dialogs left it at 0, so it is reset before the
				// scene reloads.
				Time.timeScale = 1;
		loading.SetActive(true);
				Application.LoadLevel (Application.loadedLevel);
		}

		public void Btn_Resume ()
		{
				isGamePaused = false;
				// Play resumes at 1.2 times normal speed, the same rate BtnOk sets.
				Time.timeScale = 1.2f;
				dia_pause.SetActive (false);
				DeactiveActiveAll (true);
		}

		public void Btn_Next ()
		{
		loading.SetActive(true);
		Time.timeScale=1;
		Application.LoadLevel (Application.loadedLevel + 1);
		}

		void DeactiveActiveAll (bool a)
		{
				foreach (GameObject hide in hideAll) {
						hide.SetActive (a);
				}
		}

		public void BtnOk ()
		{
				Time.timeScale = 1.2f;
				objective.SetActive (false);
				isGameStart = true;
				DeactiveActiveAll (true);
		}

		public void BtnLevels ()
{
	loading.SetActive(true);
				Application.LoadLevel (2);
		}
	/// <summary>
	/// Called by name through Invoke in Update, so renaming it breaks that call.
	/// </summary>
	void deadPlayer (){
		Dia_Failed ();
	}

	
	private  IEnumerator ShowUnityAdWhenReady()
	{
		// Polls every half second until Advertisement reports an ad ready, then shows it.
		while (!Advertisement.IsReady())
			yield return new WaitForSeconds(.5f);
		
		Advertisement.Show();

	
	}
}
