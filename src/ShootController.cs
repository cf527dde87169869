/*
 * Fires bullets with a cooldown, reading the shoot command from InputManager for objects tagged
 * "Player" and from InputManagerAI otherwise. Player and enemy bullets come from BulletFactory,
 * and each bullet is given the PlayerState orientation.
 */
using UnityEngine;

public class ShootController : MonoBehaviour {
	
	private Transform _transform;    		
	
	private IMovementCommands _input;
	
	public GameObject _bullet;
	public AudioClip _shotAudio;
	
	public float _coldDown = 0.5f;
	private float _coldDownTimeStamp;
	
	// Use this for initialization
	void Start () {
		_transform = transform;
		if(gameObject.tag == "Player") {
			_input = gameObject.GetComponent<InputManager>();
		} else {
			_input = gameObject.GetComponent<InputManagerAI>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	    // Counts the cooldown down and clamps it at zero, so the equality test below can match.
	    if(_coldDownTimeStamp > 0) {
			_coldDownTimeStamp -= Time.deltaTime;
			if(_coldDownTimeStamp < 0) {
				_coldDownTimeStamp = 0;	
			}
		}
		
		// Because of short-circuit evaluation, updateShoot is only asked while the cooldown is
		// zero.
		if(_coldDownTimeStamp == 0 && _input.updateShoot()) {
			
			PlayerState.Orientation orientation = gameObject.GetComponent<PlayerState>().orientation;
			
			if(_shotAudio != null && audio != null) {
				// A shot sound that is still playing is not restarted.
				if(!audio.isPlaying) {
					audio.clip = _shotAudio;
					audio.loop = false;
					audio.Play();
				}
			}
			if(gameObject.GetComponent<PlayerState>().state != PlayerState.State.Dead) {
				if(gameObject.tag == "Player") {
					BulletFactory.getPTR().getPlayerBullet(_transform.position).GetComponent<BulletAI>().setDirection(orientation);
				} else {
					BulletFactory.getPTR().getEnemyBullet(_transform.position).GetComponent<BulletAI>().setDirection(orientation);
				}
			}
			
			// The cooldown restarts even when a dead shooter spawned no bullet.
			_coldDownTimeStamp = _coldDown;
		}
	}
}
