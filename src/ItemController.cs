/*
 * Handles pickups: a star, life or coin gives points and its effect once, then removes itself 0.1
 * seconds later. Items with an InputManagerAI move by it. Those without one are collected on their
 * first Update.
 */
using UnityEngine;

public class ItemController : MonoBehaviour
{
	public enum Item{
		eStar,
		eLife,
		eCoin
	}
	public Item _me;
	InputManagerAI _input;
	Vector3 _momentum;
	Transform _transform;

	public float _speedMovement = 2;
	Health _healthPlayer;
	public int _pointsPerCautch = 50;
	public float _starTimeEffect = 15f;
	public AudioClip _itemAudio;
	bool _cogido;
	// Use this for initialization
	void Start ()
	{
		_input = gameObject.GetComponent<InputManagerAI> ();
		_transform = transform;
		// Throws in Start if no object is tagged Player.
		_healthPlayer = GameObject.FindWithTag ("Player").GetComponent<Health> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		_momentum = Vector3.zero;
		// With no movement source, the item collects itself at once instead of waiting for the
		// player.
		if (_input == null) {
			cogido();
		} else {
			_momentum = _input.updateMovement ();
		}

		_transform.Translate (_momentum * _speedMovement * Time.deltaTime);
	}
	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player") {
			cogido ();
		}
	}

	void cogido ()
	{
		// Guards against double collection, for example by a trigger and Update in the same frame.
		if (_cogido)
			return;
		_cogido = true;
		// Every item type awards points before its own effect.
		GameManager.getPTR ().addCurrentHighScore (_pointsPerCautch);
		if(_itemAudio){
			audio.clip =_itemAudio;
			audio.Play();
		}
		switch (_me) {
		case Item.eCoin:
			coin ();
			Destroy (gameObject,0.1f);
			break;
		case Item.eLife:
			life ();
			Destroy (gameObject,0.1f);
			break;
		case Item.eStar:
			star ();
			Destroy (gameObject,0.1f);
			break;
		default:			
			break;
				
		}
	}

	void coin ()
	{
		GameManager.getPTR ().addCoins (1);
	}

	void life ()
	{
		_healthPlayer.addHealth ();
	}

	void star ()
	{
		_healthPlayer.starCaptched (_starTimeEffect);
	}
}
