using UnityEngine;

[RequireComponent (typeof(SphereCollider))]
public class Destroyer : MonoBehaviour {
	int b;
	int s;
	GameObject Restart;
	void FixedUpdate () {
	
		if (GetComponent<SphereCollider> ().radius < 20) 
			GetComponent<SphereCollider> ().radius = GetComponent<SphereCollider> ().radius + 5 * Time.fixedDeltaTime;
		
	}

	void OnTriggerEnter (Collider other) {
		
		GameObject Collider = other.gameObject;
		if (Collider.tag == "MyTank") Collider.GetComponent<Tank> ().destroy ();
		if (Collider.tag == "EnemyTank") Collider.GetComponent<EnemyTank> ().destroy (false);
		
		
	}
	
}
