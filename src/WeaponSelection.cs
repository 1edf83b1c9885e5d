/*
 * Weapon shop screen. Each bN button selects weapon N by storing N under the weapons key, charging
 * its price from totalScore the first time it is bought while the application runs. A purchase
 * shows the cash1 panel and a shortfall shows the cash panel, and each okBtn requests an
 * interstitial and closes its panel. Awake initializes ads, and Go opens the LevelSelection scene.
 */
using UnityEngine;
using UnityEngine.UI;


public class WeaponSelection:MonoBehaviour
{
public GameObject cash;
		public GameObject cash1;
		/// <summary>
		/// These owned flags are static and never saved, so after the application restarts,
		/// choosing a weapon charges its price again.
		/// </summary>
		private static bool w1;
		private static bool w2;
		private static bool w3;
		private static bool w4;
		private static bool w5;
		private static bool w6;
		private static bool w7;
		private static bool w8;
		public Text scoreText;

		void Awake ()
{

				AdsTest.InitializAds ();

		}

		void Start ()
		{

		// Every visit to this screen resets the selection to weapon 1, which b1 also grants
		// without a price.
		PlayerPrefs.SetInt ("weapons", 1);
				cash.SetActive (false);
				cash1.SetActive (false);
		}

		void Update ()
		{
				// Refreshed every frame so a purchase shows in the score text at once.
				scoreText.text = PlayerPrefs.GetInt ("totalScore").ToString ();

		}

		public void b1 ()
		{
				PlayerPrefs.SetInt ("weapons", 1);
				cash1.SetActive (true);
		}

		public void b2 ()
		{

				// The comparison is strictly greater, so with exactly 600 points the purchase is
				// refused and cash opens. With 700 points it costs 600, leaving 100.
				if (PlayerPrefs.GetInt ("totalScore") > 600) {
						if (!w2) {
								w2 = true;
								PlayerPrefs.SetInt ("totalScore", PlayerPrefs.GetInt ("totalScore") - 600);
						}

						PlayerPrefs.SetInt ("weapons", 2);
						cash1.SetActive (true);
				} else {
						cash.SetActive (true);
				}
		}

		public void b3 ()
		{


				// Same pattern as b2 at a price of 1000. The later buttons charge 2000, 2500,
				// 3200, 4000 and 5000.
				if (PlayerPrefs.GetInt ("totalScore") > 1000) {
						if (!w3) {
								w3 = true;
								PlayerPrefs.SetInt ("totalScore", PlayerPrefs.GetInt ("totalScore") - 1000);
						}

						cash1.SetActive (true);
						PlayerPrefs.SetInt ("weapons", 3);
				} else {
						cash.SetActive (true);
				}
		}

		public void b4 ()
		{

				if (PlayerPrefs.GetInt ("totalScore") > 2000) {
						if (!w4) {
								w4 = true;
								PlayerPrefs.SetInt ("totalScore", PlayerPrefs.GetInt ("totalScore") - 2000);
						}

						cash1.SetActive (true);
						PlayerPrefs.SetInt ("weapons", 4);
				} else {
						cash.SetActive (true);
				}
		}

		public void b5 ()
		{

				if (PlayerPrefs.GetInt ("totalScore") > 2500) {
						if (!w5) {
								w5 = true;
								PlayerPrefs.SetInt ("totalScore", PlayerPrefs.GetInt ("totalScore") - 2500);
						}

						PlayerPrefs.SetInt ("weapons", 5);
						cash1.SetActive (true);
				} else {
						cash.SetActive (true);
				}
		}

		public void b6 ()
		{

				if (PlayerPrefs.GetInt ("totalScore") > 3200) {
						if (!w6) {
								w6 = true;
								PlayerPrefs.SetInt ("totalScore", PlayerPrefs.GetInt ("totalScore") - 3200);
						}

						PlayerPrefs.SetInt ("weapons", 6);
						cash1.SetActive (true);
				} else {
						cash.SetActive (true);
				}
		}

		public void b7 ()
		{

				if (PlayerPrefs.GetInt ("totalScore") > 4000) {
						if (!w7) {
								w7 = true;
								PlayerPrefs.SetInt ("totalScore", PlayerPrefs.GetInt ("totalScore") - 4000);
						}

						cash1.SetActive (true);
						PlayerPrefs.SetInt ("weapons", 7);
				} else {
						cash.SetActive (true);
				}
		}

		public void b8 ()
		{

				if (PlayerPrefs.GetInt ("totalScore") > 5000) {
						if (!w8) {
								w8 = true;
								PlayerPrefs.SetInt ("totalScore", PlayerPrefs.GetInt ("totalScore") - 5000);
						}

						PlayerPrefs.SetInt ("weapons", 8);
						cash1.SetActive (true);
				} else {
						cash.SetActive (true);
				}
		}

		public void Go ()
		{
				Application.LoadLevel ("LevelSelection");
		}

		public void okBtn ()
		{
				AdsTest._ShowLeadboltIntertestial ();
				cash.SetActive (false);
		}

		public void okBtn2 ()
		{
				AdsTest._ShowLeadboltIntertestial ();
				cash1.SetActive (false);

		}



}
