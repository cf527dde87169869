// Stand-in for EasyTouch's EasyButton: the host sets the state the button reports.
using UnityEngine;

public class EasyButton : MonoBehaviour
{
	public enum ButtonState { Down, Press, Up, None }

	public ButtonState buttonState = ButtonState.None;
}
