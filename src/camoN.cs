/*
 * Activates CompleteCam each time this object becomes enabled.
 */
using UnityEngine;

public class camoN : MonoBehaviour {
	public GameObject CompleteCam;

	void OnEnable ()
	{

		CompleteCam.SetActive(true);
	}

	void Update ()
	{
	
	}

	
}
