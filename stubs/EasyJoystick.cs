// Stand-in for the Easy Touch joystick control: the host sets JoystickValue from the player's drag.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public Vector2 JoystickValue;
}
