/*
 * Feeds an EasyJoystick stick or an EasyButton into the player's InputManager every frame,
 * according to `_iAm`. The stick's horizontal sign sets left or right. Jump follows any button
 * state other than None, while shoot follows only the Down state. Start needs an object tagged
 * "Player".
 */
using UnityEngine;

public class JoystickController : MonoBehaviour
{
    public enum Pad
    {
        Joystick,
        Jump,
        Shoot
    }

    public Pad _iAm;

    InputManager _input;

    EasyJoystick _joystick;
    EasyButton _button;

    // Use this for initialization
    void Start ()
    {
        switch (_iAm)
        {
            case Pad.Joystick:
                _joystick = GetComponent<EasyJoystick>();
                break;

            // Jump and Shoot both read an EasyButton.
            default:
                _button = GetComponent<EasyButton>();
                break;
        }

        _input = GameObject.FindWithTag("Player").GetComponent<InputManager>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        switch (_iAm)
        {
            case Pad.Joystick:

                // Any non-zero x counts, so the smallest tilt moves at full speed. Exactly zero
                // clears both directions.
                if (_joystick.JoystickTouch.x > 0)
                {
                    _input.setRight(true);
                    _input.setLeft(false);
                }
                else if (_joystick.JoystickTouch.x < 0)
                {
                    _input.setRight(false);
                    _input.setLeft(true);
                }
                else
                    _input.resetAxis();

                break;

            case Pad.Jump:

                if (_button.buttonState != EasyButton.ButtonState.None)
                {
                    _input.setJump(true);
                }
                else
                {
                    _input.setJump(false);
                }
                break;

            case Pad.Shoot:

                // Only Down sets shoot, while jump is set by any state other than None.
                if (_button.buttonState == EasyButton.ButtonState.Down)
                {
                    _input.setShoot(true);
                }
                else
                {
                    _input.setShoot(false);
                }
                break;
        }
	}
}
