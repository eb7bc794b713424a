/*
 * A pickup that, when touched by the player's tank, calls SetBoat on that tank, reports a score to
 * the Manager and destroys itself.
 */
using UnityEngine;

public class Boat : MonoBehaviour {

	/// <summary>
	/// Stops a second trigger in the same frame, before Destroy takes effect, from applying the
	/// bonus twice.
	/// </summary>
	bool s = true;
	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnTriggerEnter(Collider other){
		if (!s)return;
		GameObject Colider = other.gameObject;
		
		if (Colider.CompareTag("MyTank")) {
			s = false;
			Colider.GetComponentInParent<Tank>().SetBoat();
			Manager manager = FindObjectOfType<Manager>();
			
			manager.SetScore (1, 6);
			Destroy(gameObject);
		}
	}
}
