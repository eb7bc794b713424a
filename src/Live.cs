/*
 * A pickup that, when touched by the player's tank, reports a score, adds one life to the Manager
 * and destroys itself.
 */
using UnityEngine;

public class Live : MonoBehaviour {

	bool s = true;
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other){
		// Prevents a second trigger from adding an extra life before Destroy takes effect.
		if (!s)return;
		GameObject Colider = other.gameObject;
		
		if (Colider.CompareTag("MyTank")) {
			s = false;
			Manager manager = FindObjectOfType<Manager>();
			
			manager.SetScore (1, 6);
			manager.Live++;
			Destroy(gameObject);
		}
	}
}
