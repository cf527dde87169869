// Stand-in for EasyTouch's EasyJoystick: the host sets the touch the pad reports.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public Vector2 JoystickTouch;
}
