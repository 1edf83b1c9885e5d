/*
 * Plays this object's AudioSource 0.1 seconds after start and destroys the object one second after
 * start.
 */
using UnityEngine;

public class WooshController2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Invoke("Delay",.1f);
		Destroy(gameObject,1.0f);
	}
	void Delay(){		
		GetComponent<AudioSource>().Play();
		
	}
	void des(){
	}
	
	
}
