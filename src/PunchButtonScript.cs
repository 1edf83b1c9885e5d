/*
 * Turns presses on a 2D collider named Punch into an attacking flag in PlayerPrefs. A press sets
 * the flag to 1, clears the static IHitEnemy.isBatHit and starts a cooldown of delayAfterHit
 * seconds, and a release sets it back to 0. Android reads every touch; other platforms read the
 * mouse.
 */
using UnityEngine;

public class PunchButtonScript : MonoBehaviour {

	private bool isTouchStart;
	public bool onMobile;
	RaycastHit2D hit;
	public float tdelay;
    public GameObject bat;
	void Start () {
	
		isTouchStart = false;
		tdelay = 0.0f;
	}

    public float delayAfterHit;
	// Update is called once per frame
	void Update () {

		if (Application.platform == RuntimePlatform.Android)
		{
			// tdelay counts down every frame on both paths, and a new punch is accepted only once
			// it falls below 0.1.
			tdelay -=Time.deltaTime;
			MobileTouchesController();
		}
		else {
			tdelay -=Time.deltaTime;
			EditorInputController();
		}
}

	void EditorInputController(){
		// A raycast with zero direction checks for a 2D collider at the given screen point.
		hit = Physics2D.Raycast (Input.mousePosition, Vector2.zero);
		if (Input.GetMouseButtonDown(0) && tdelay < 0.1f && hit && hit.collider.name == "Punch" ){
			IHitEnemy.isBatHit = false;
			tdelay = delayAfterHit;
		    

            PlayerPrefs.SetInt("attacking", 1);
        }
		if (Input.GetMouseButtonUp(0) ) {
            PlayerPrefs.SetInt("attacking", 0);

        }
		}

	void MobileTouchesController(){
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				hit = Physics2D.Raycast (touch.position, Vector2.zero);

					// The same tdelay cooldown applies to each touch, so two touches beginning in
					// one frame register only one punch.
					if (touch.phase == TouchPhase.Began && hit && hit.collider.name == "Punch" && tdelay < .1f) {
					IHitEnemy.isBatHit = false;
					tdelay = delayAfterHit;
                        PlayerPrefs.SetInt("attacking", 1);
                    Debug.Log("touched");
                }

				// A touch held still on the button clears the flag, so a held press keeps
				// attacking at 1 only until its first stationary frame.
				if (touch.phase == TouchPhase.Stationary && hit && hit.collider.name == "Punch") {

                    PlayerPrefs.SetInt("attacking", 0);
                    }
				if (touch.phase == TouchPhase.Ended) {
                    PlayerPrefs.SetInt("attacking", 0);
                }
			}
		}
	}
	}
