/*
 * Counts objects tagged horse that reach this trigger or collider. When the Player arrives, it
 * opens the success dialog if fewer than winDifficulty horses got there first, or the failed
 * dialog if more.
 */
using UnityEngine;

public class Endline : MonoBehaviour {

	bool check;
	public int winDifficulty;
	public static int horseCounter;
	private UIScript uiScript;
	
	// Use this for initialization
	void Start () {
		uiScript = GameObject.FindGameObjectWithTag("Canvas").GetComponent<UIScript>();
		// horseCounter is static, so this reset in Start clears the count shared by every Endline
		// instance.
		horseCounter = 0;
	}
	
	void OnTriggerEnter(Collider other){
		if (other.transform.tag == "horse"){
			horseCounter ++;
		}
		if (other.transform.tag == "Player"){
			// When the count equals winDifficulty, neither dialog opens.
			if (horseCounter < winDifficulty){
				uiScript.Dia_Success();
				}else if (horseCounter > winDifficulty){
				uiScript.Dia_Failed();
			}
		}
	}

	void OnCollisionEnter(Collision other){
		if (other.transform.tag =="horse"){
			horseCounter ++;
		}
		if (other.transform.tag == "Player"){
			if (horseCounter < winDifficulty){
				uiScript.Dia_Success();
			}else if (horseCounter > winDifficulty) {
				uiScript.Dia_Failed();
			}
		}
	}
}
