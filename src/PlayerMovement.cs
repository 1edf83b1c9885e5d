/*
 * Each physics step, drives the player's Animator from an EasyJoystick on the JoyStick object. The
 * joystick value is scaled into vertical and horizontal inputs. Input beyond a small dead zone
 * eases the speed parameter toward a run value, and no input sets it to zero.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	public GameObject JoyStick ;
	public float turnSmoothing = 15f;
	public float speedDampTime = 0.1F;
    private EasyJoystick joystick;
	Animator anim;
	public bool attack;
	CharacterController cc;
	Vector3 forward;
	
	void Start () { 
		
		cc = GetComponent<CharacterController>();
		anim = GetComponent<Animator>();
		joystick = JoyStick.GetComponent<EasyJoystick>();
	}

	public void AttckButton () {
	}

	void FixedUpdate () {
		// The axes are scaled differently: a joystick x of 50 gives horizontal 0.5, while a y of
		// 50 gives vertical 10.
		float vertical = joystick.JoystickValue.y / 5f; 
		float horizontal = joystick.JoystickValue.x / 100f;
		Debug.Log(vertical + "Vertical");
		Debug.Log(horizontal + "Horizontal");
		MovementManagement (vertical, horizontal, attack);
	}
	void Flip () {
		transform.localScale = new Vector3(transform.localScale.x,transform.localScale.y, -2.5f);
	}

	void NotFlip ()
	{
		transform.localScale = new Vector3(transform.localScale.x,transform.localScale.y, 2.5f);
	}

	void MovementManagement (float vertical, float horizontal, bool attack)
	{
		anim.SetBool ("attack", attack);
		// With damping, speed moves toward 5.5 over roughly speedDampTime seconds instead of
		// jumping, whereas the idle branch sets it to 0 at once.
		if (Mathf.Abs (vertical) > 0.1f || Mathf.Abs (horizontal) > 0.1f) {
			Rotating (horizontal, vertical);
			anim.SetFloat ("speed", 5.5f, speedDampTime, Time.deltaTime);

		} else {
			anim.SetFloat ("speed", 0);

		}
	}

	void Rotating (float horizontal, float vertical)
	{

		
	}



}
