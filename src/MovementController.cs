using UnityEngine;

/// <summary>
/// Moves the player from its InputManager: walks, stops at walls, jumps only while standing and
/// falls when there is no ground below, as the enemies do in InputManagerAI.
/// </summary>
public class MovementController : MonoBehaviour
{
	public float _speed = 3;
	public float _jumpTime = 0.6f;
	InputManager _input;
	PlayerState _state;
	Transform _transform;
	float _jumpTimeStamp;
	bool _jumping;

	void Start ()
	{
		_input = GetComponent<InputManager> ();
		_state = GetComponent<PlayerState> ();
		_transform = transform;
	}

	void Update ()
	{
		Vector3 momentum = _input.updateMovement ();
		// Ground closer than 0.5 units means standing, as InputManagerAI.gravedad.
		bool standing = distance (Vector3.down) <= 0.5f;
		// A wall closer than 0.5 units stops the walk, as InputManagerAI.pared.
		if (momentum.x != 0 && distance (momentum.x < 0 ? Vector3.left : Vector3.right) < 0.5f) {
			momentum.x = 0;
		}
		if (_jumping) {
			// The rise lasts _jumpTime, or ends on a platform above.
			_jumpTimeStamp -= Time.deltaTime;
			_jumping = _jumpTimeStamp > 0 && distance (Vector3.up) >= 0.5f;
		} else if (momentum.y > 0 && standing) {
			_jumping = true;
			_jumpTimeStamp = _jumpTime;
		}
		// Without ground the player falls at -1.9, as the enemies do.
		momentum.y = _jumping ? 1 : (standing ? 0 : -1.9f);
		_state.Momentum = momentum;
		_transform.Translate (momentum * _speed * Time.deltaTime);
	}

	/// <summary>
	/// True while rising, so an item block hit from below releases its item.
	/// </summary>
	public bool isJumping ()
	{
		return _jumping;
	}

	float distance (Vector3 direction)
	{
		RaycastHit hit;
		int layerMask = 1 << LayerMask.NameToLayer ("Plataforma");
		return Physics.Raycast (_transform.position, direction, out hit, 1f, layerMask) ? hit.distance : float.MaxValue;
	}
}
