/*
 * Plays this object's AudioSource half a second after start and destroys the object one second
 * after start.
 */
using UnityEngine;

public class WooshController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Invoke("Delay",.5f);
		Destroy(gameObject,1.0f);
	}
	void Delay(){		
		GetComponent<AudioSource>().Play();

	}
	void des(){
	}


}
