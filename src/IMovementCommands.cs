using UnityEngine;

public interface IMovementCommands
{
	//mueve al personaje y devuelve la nueva posición para
	//que el script que ejecuta el comando pueda actualizar sus componentes
	Vector3 updateMovement ();
	bool updateShoot ();
}
