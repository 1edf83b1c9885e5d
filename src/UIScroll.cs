/*
 * Hides the mesh of any collider that enters this trigger and shows it again when the collider
 * leaves.
 */
using UnityEngine;

public class UIScroll : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		other.GetComponent<MeshRenderer>().enabled=false;
	}

	void OnTriggerExit(Collider other) {
		other.GetComponent<MeshRenderer>().enabled=true;
	}
}
