/*
 * Moves a pooled bullet along a fixed direction each frame and hands it back to the BulletFactory
 * pool when its lifetime runs out or it enters a trigger on the Plataforma layer. setDirection
 * sets both the heading and the lifetime.
 */
using UnityEngine;

public class BulletAI : MonoBehaviour
{

	public float _speed = 0.5f;
	public float _timeToAutodestruction = 5;
	Vector3 _direction;
	float _timeToAutodestructionTimeStamp;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.Translate (_direction * _speed * Time.deltaTime);
		// If setDirection was never called, the countdown starts at 0, and the bullet returns to
		// the pool on its first Update.
		if (_timeToAutodestructionTimeStamp > 0) {
			_timeToAutodestructionTimeStamp -= Time.deltaTime;
		}
		if (_timeToAutodestructionTimeStamp <= 0) {
			_timeToAutodestructionTimeStamp = 0;
			BulletFactory.getPTR ().destroy (gameObject);
		}
	}

	public void setDirection (PlayerState.Orientation orientation)
	{
		_timeToAutodestructionTimeStamp = _timeToAutodestruction;
		if (orientation == PlayerState.Orientation.Left) {
			_direction = Vector3.left;
			// A negative X scale mirrors the sprite so it faces left.
			transform.localScale = new Vector3 (-1, 1, 1);
		} else {
			_direction = Vector3.right;
			transform.localScale = Vector3.one;
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer ("Plataforma")) {
			BulletFactory.getPTR ().destroy (gameObject);
		}
	}
}
