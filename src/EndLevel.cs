/*
 * On the Player's first entry, disables this trigger and reports a victory.
 */
using UnityEngine;

public class EndLevel : MonoBehaviour
{

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player") {
			GetComponent<Collider>().enabled= false;
			GameManager.getPTR().endGame(true);
		}
	}
}
