/*
 * Keeps firing the player's tank gun on every physics step while StartFire has been called and
 * EndFire has not.
 */
using UnityEngine;

public class FireControl : MonoBehaviour {
	bool fire;
	void FixedUpdate () {
		// Skips the call when MyRespown has no tank assigned, so firing while no tank exists does
		// nothing.
		if (fire && gameObject.GetComponent<MyRespown> ().MyTank != null) {
			gameObject.GetComponent<MyRespown> ().MyTank.GetComponentInChildren<Gun> ().Fire ();
		}
	}
	public void StartFire() {
		fire=true;
	}
	public void EndFire() {
		fire=false;
	}
}
