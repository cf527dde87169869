/*
 * Drives enemies and moving items by returning a movement vector chosen by the enemy type in _me.
 * Walkers go along their orientation, turn at nearby platform walls and fall when no ground is
 * close below. Flyers add a sine wave to that motion, and chasers head toward the player.
 * updateShoot reports whether the type is one that shoots.
 */
using UnityEngine;

public class InputManagerAI : MonoBehaviour, IMovementCommands
{

	public enum Enemigo
	{
		eContinuo,
		eDisparador,
		eVolador,
		eVoladorDisparador,
		ePerseguidor
	}
	PlayerState _state;
	public Enemigo _me;
	Transform _playerTransform;
	/// <summary>
	/// Phase in radians for Mathf.Sin, shared by the flying and chasing motions.
	/// </summary>
	float _voladorSin = -90;
	public float _anguloSin = 15;

	bool _cambioDireccion = true;
	// Use this for initialization
	void Start ()
	{
		_state = GetComponent<PlayerState> ();
		_playerTransform = GameObject.FindWithTag ("Player").transform;
	}
	
	#region IMovementCommands implementation

	public Vector3 updateMovement ()
	{
		// Picks the player up again if it did not exist in Start or was replaced.
		if (_playerTransform == null && GameObject.FindWithTag ("Player") != null) {
			_playerTransform = GameObject.FindWithTag ("Player").transform;
		}
		switch (_me) {
		case Enemigo.eContinuo:
			return movimientoContinuo ();
		case Enemigo.eDisparador:
			return movimientoContinuo ();
		case Enemigo.eVolador:
			return movimientoVolador ();
		case Enemigo.eVoladorDisparador:
			return movimientoVolador ();
		case Enemigo.ePerseguidor:
			return movimientoPerseguidor ();
		}
		// Types not listed in the switch stand still.
		return Vector3.zero;
	}

	public bool updateShoot ()
	{
		switch (_me) {
		case Enemigo.eDisparador:
			return disparoDisparador ();
		case Enemigo.eVoladorDisparador:
			return disparoDisparador ();
		}
		return false;	
	}

	#endregion

	#region funciones privadas de los enemigos
	Vector3 movimientoContinuo ()
	{
		Vector3 movimiento = getOrientation () == PlayerState.Orientation.Left ? Vector3.left : Vector3.right;
		if (pared ()) {
			movimiento = -1 * movimiento;
		}
		// Adds a downward pull of -1.9 when there is no ground close below.
		return movimiento + gravedad ();
	}
	Vector3 movimientoVolador ()
	{
		Vector3 movimiento = movimientoContinuo ();
		// The vertical part from movimientoContinuo is replaced by the wave, so flyers ignore
		// gravity.
		movimiento.y = Mathf.Sin (_voladorSin);
		_voladorSin += _anguloSin * Time.deltaTime;
		// Keeps the phase within about -90..90 so the float does not grow without bound; it drops
		// by whole turns, so the sine goes on without a jump.
		if (_voladorSin > 90) {
			_voladorSin %= 2 * Mathf.PI;
		}
		return movimiento;
	}
	Vector3 movimientoPerseguidor ()
	{
		// Heads straight at the player, with the sine wave added on Y.
		Vector3 movimiento = (_playerTransform.position - transform.position).normalized;
		movimiento.y += Mathf.Sin (_voladorSin);
		_voladorSin += _anguloSin * Time.deltaTime;
		// Same phase wrap as in movimientoVolador.
		if (_voladorSin > 90) {
			_voladorSin %= 2 * Mathf.PI;
		}

		return movimiento;
	}
	bool pared ()
	{
		RaycastHit hit;
		Vector3 dir = getOrientation () == PlayerState.Orientation.Left ? Vector3.left : Vector3.right;
		int layerMask = 1 << LayerMask.NameToLayer ("Plataforma");
		if (Physics.Raycast (transform.position, dir, out hit, 1f, layerMask)) {
			// A wall within 0.5 along the facing direction counts. Toggling _cambioDireccion flips
			// the fallback orientation used when there is no PlayerState.
			if (hit.distance < 0.5f) {
				_cambioDireccion = !_cambioDireccion;
				return true;
			}
		}
		return false;
	}
	Vector3 gravedad ()
	{
		Vector3 gravedad = Vector3.zero;
		RaycastHit hit;
		int layerMask = 1 << LayerMask.NameToLayer ("Plataforma");
		if (Physics.Raycast (transform.position, Vector3.down, out hit, 1f, layerMask)) {
			// Ground found more than 0.5 below still pulls down, as does no ground within 1 unit.
			if (hit.distance > 0.5f) {
				gravedad.y = -1.9f;
			}
		} else {
			gravedad.y = -1.9f;
		}
		
		return gravedad;
	}
	bool disparoDisparador ()
	{
		// Shooting types always ask to shoot.
		return true;
	}

	PlayerState.Orientation getOrientation ()
	{
		if (_state != null) {
			return _state.orientation;
		} else {
			if (_cambioDireccion) {
				return PlayerState.Orientation.Right;
			} else {
				return PlayerState.Orientation.Left;
			}
		}
	}
	#endregion
}
