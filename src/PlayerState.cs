using UnityEngine;

/// <summary>
/// Facing and animation state of the player and of each enemy, fed each frame with the movement.
/// </summary>
public class PlayerState : MonoBehaviour
{
	public enum Orientation
	{
		Left,
		Right
	}

	public enum State
	{
		Idle,
		Running,
		Jumping,
		Falling,
		Dead,
		StartItem
	}

	public Orientation orientation = Orientation.Right;
	public State state;

	/// <summary>
	/// Takes the frame's movement: x picks the facing (0 keeps it); rising is Jumping, dropping is
	/// Falling, else Running while x moves, else Idle. Dead stays.
	/// </summary>
	public Vector3 Momentum
	{
		set
		{
			if (state == State.Dead) {
				return;
			}
			if (value.x < 0) {
				orientation = Orientation.Left;
			} else if (value.x > 0) {
				orientation = Orientation.Right;
			}
			if (value.y > 0) {
				state = State.Jumping;
			} else if (value.y < 0) {
				state = State.Falling;
			} else {
				state = value.x != 0 ? State.Running : State.Idle;
			}
		}
	}

	public void dead ()
	{
		state = State.Dead;
	}
}
