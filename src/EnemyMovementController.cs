/*
 * Moves an enemy with the vector from its InputManagerAI once the player is within perception
 * distance on X. Shooting stays disabled until then. The player is looked up by tag lazily, and
 * nothing happens while no player exists.
 */
using UnityEngine;

public class EnemyMovementController : MonoBehaviour
{

	public float _speed = 2;
	public float _perceptionDistance = 15;
	Vector3 _momentum = Vector3.zero;
	Transform _transform;
	InputManagerAI _input;
	Transform _playerTransform;
	ShootController _shootComponent;
	PlayerState state;
	bool _activate = false;

	// Use this for initialization
	void Start ()
	{
		_input = gameObject.GetComponent<InputManagerAI> ();
		_transform = transform;
		state = GetComponent<PlayerState> ();
		_shootComponent = gameObject.GetComponent<ShootController> ();
		if (_shootComponent != null) {
			_shootComponent.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The player is cached on first sight, so an enemy spawned before the player still finds
		// it later.
		if (_playerTransform == null) {
			GameObject player = GameObject.FindWithTag ("Player");
			if (player == null) {
				return;
			}
			_playerTransform = player.transform;
		}
		if (!_activate) {
			// Only horizontal distance counts. Once activated, the enemy never deactivates.
			if (Mathf.Abs (_playerTransform.position.x - _transform.position.x) < _perceptionDistance) {
				_activate = true;
				if (_shootComponent != null) {
					_shootComponent.enabled = true;
				}
			}
		}
		if (!_activate) {
			return;
		}

		// The momentum is also written to PlayerState, so other components see the enemy's current
		// movement.
		_momentum = _input.updateMovement ();
		state.Momentum = _momentum;
		_transform.Translate (_momentum * _speed * Time.deltaTime);
	}
}
