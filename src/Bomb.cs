/*
 * A pickup that, when touched by the player's tank, reports a score and calls destroy(true) on
 * every object tagged EnemyTank, then destroys itself.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

	bool s = true;
	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnTriggerEnter(Collider other){
		// Set false on the first touch so overlapping triggers cannot repeat the wipe or the
		// score.
		if (!s)return;
		GameObject Colider = other.gameObject;
		
		if (Colider.CompareTag("MyTank")) {
			s = false;
			Manager manager = FindObjectOfType<Manager>();
			
			manager.SetScore (1, 6);
			for (int i = 0; i < GameObject.FindGameObjectsWithTag ("EnemyTank").Length; i++) {
				GameObject T=GameObject.FindGameObjectsWithTag ("EnemyTank")[i];
				T.GetComponent<EnemyTank>().destroy(true);
			
	}
				Destroy(gameObject);
}
	}
}
