/*
 * Makes this object follow the Player with a NavMeshAgent. Between minRange and maxRange it runs
 * toward the player's current position, and within minRange it stops and plays idle1. At or beyond
 * maxRange neither branch runs, so it keeps its last state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class TakeFriendOff:MonoBehaviour
{
	private NavMeshAgent nav;
	private Animation anim;
	private Transform player;
	public bool followPlayer;
	public float maxRange;
	public float minRange;
	public float hitOffset;
	private bool myCheck;
	public bool check;

    void Start(){ 
		check = false;
		myCheck = false;
		anim = GetComponent<Animation>();
		nav= GetComponent<NavMeshAgent>();
	}
	

	void Update(){
		// The Player is looked up by tag every frame rather than cached in Start.
		player=GameObject.FindGameObjectWithTag("Player").transform;

		if (Vector3.Distance(transform.position,player.position) < maxRange && Vector3.Distance(transform.position,player.position) > minRange){
			anim.Play("run");
			followPlayer = true;
			nav.Resume();
			nav.SetDestination(player.position);
		}
		if (Vector3.Distance(transform.position,player.position) <= minRange) {
			nav.Stop();
			followPlayer = false;
			anim.Play("idle1");
		}
	}
}
