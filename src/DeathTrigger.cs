/*
 * Deals 10 damage to any collider with Health that enters, first freezing time for the Player.
 */
using UnityEngine;

public class DeathTrigger : MonoBehaviour {

	void OnTriggerEnter (Collider other)
	{
		Health hp = other.gameObject.GetComponent<Health> ();
		if (hp != null) {
			if(other.tag== "Player"){
				Time.timeScale= 0f;
			}
			hp.hit (10);
		}
	}
}
