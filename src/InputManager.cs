/*
 * Holds the current left, right, jump and shoot flags, written by HUD buttons or
 * JoystickController. It turns them into a movement vector and a shoot flag when polled through
 * IMovementCommands.
 */
using UnityEngine;

public class InputManager : MonoBehaviour, IMovementCommands
{
    PlayerState state;

    bool _left;
    bool _right;
    bool _jump;
    bool _shoot;
    public bool _virtualInput = false;

    Vector3 displ;

	// Use this for initialization
	void Start ()
    {
	    state = GetComponent<PlayerState>();
        if (state == null)
        {
            state = gameObject.AddComponent<PlayerState>();
        }
    }
	
    public Vector3 updateMovement()
    {
        displ = Vector3.zero;

        // Left wins if both directions are held. Jump sets y to 1, so left plus jump gives (-1, 1,
        // 0).
        if (_left)
        {
            displ += Vector3.left;
        }
        else if (_right)
        {
            displ += Vector3.right;
        }
        if (_jump)
        {
            displ.y = 1;
        }

        return displ;
    }

    public bool updateShoot()
    {
        return _shoot;
    }

    

    /// <summary>
    /// Clears only the horizontal flags; jump and shoot keep their last values.
    /// </summary>
    public void resetAxis ()
    {
        _left = false;
        _right = false;
    }


    public void setLeft(bool pushed)
    {
        _left = pushed;
    }

    public void setRight(bool pushed)
    {
        _right = pushed;
    }

    public void setJump(bool pushed)
    {
        _jump = pushed;
    }

    public void setShoot(bool pushed)
    {
        _shoot = pushed;
    }
}
