/*
 * A spreading blast. Its sphere trigger grows each physics step and destroys every player or enemy
 * tank it touches.
 */
using UnityEngine;

[RequireComponent (typeof(SphereCollider))]
public class Destroyer : MonoBehaviour {
	int b;
	int s;
	GameObject Restart;
	void FixedUpdate () {
	
		// Grows at 5 units per second, so going from 0 to 20 takes about 4 s. The last step can
		// pass 20 slightly, because the check happens before the add.
		if (GetComponent<SphereCollider> ().radius < 20) 
			GetComponent<SphereCollider> ().radius = GetComponent<SphereCollider> ().radius + 5 * Time.fixedDeltaTime;
		
	}

	void OnTriggerEnter (Collider other) {
		
		GameObject Colider = other.gameObject;
		// Tags are compared by string. The player's tank and enemy tanks have separate destroy
		// methods.
		if (Colider.tag == "MyTank") Colider.GetComponent<Tank> ().destroy ();
		if (Colider.tag == "EnemyTank") Colider.GetComponent<EnemyTank> ().destroy (false);
		
		
	}
	
}
