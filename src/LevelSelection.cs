/*
 * Reads the saved unlockedLevels count at start. When a level button calls OpenLevel, it shows the
 * loading object and loads the scene with that build index.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelSelection : MonoBehaviour
{
		public Sprite newImage;
		public int totalLevels;
		public AudioClip clicked;
		public Button[] levelButton;

		private int openModes;
		private int unlockedLevels;

		public GameObject loading;


		void Start ()
		{
		unlockedLevels = PlayerPrefs.GetInt("unlockedLevels");
		Debug.Log(unlockedLevels);
	
		}


		void Update ()
		{
		
		}

		public void OpenLevel (int a)
		{
			
		loading.SetActive(true);
		Application.LoadLevel(a);
	
	}

	



}
