/*
 * Play loads build index 1. Exit swaps the listed menu objects for a confirmation dialog, whose
 * Yes quits the application and whose No restores the menu. Start clears a saved RateUs flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour {

	public GameObject[] hideAll;
	public GameObject exitDia;
	private bool isExitCalled;

	void Start () {
		isExitCalled = false;
		if (PlayerPrefs.GetInt("RateUs")==1) {
			PlayerPrefs.SetInt("RateUs",0);
		}
	}

	void Update () {
	}
	public void ButtonPlay () {

		Application.LoadLevel(1);
	}
	public void ButtonMore () {
	}
	public void ButtonYes () {
		Application.Quit();
	}
	public void ButtonNo () {
		isExitCalled=false;
		exitDia.SetActive(false);
		foreach (GameObject hide in hideAll){
			hide.SetActive(true);
		}
	}
	public void ButtonExit () {
		// isExitCalled keeps repeated exit presses from re-running the hide loop until ButtonNo
		// clears it.
		if(!isExitCalled){
			isExitCalled=true;
			exitDia.SetActive(true);
			foreach (GameObject hide in hideAll){
				hide.SetActive(false);
			}
		}
	}
}
