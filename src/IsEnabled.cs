/*
 * Shows or hides the Canvas component without deactivating the GameObject, so its scripts keep
 * running.
 */
using UnityEngine;

public class IsEnabled : MonoBehaviour {

	public void Enabled () {
		GetComponent<Canvas> ().enabled = true;
	}
	public void Disabled () {
		GetComponent<Canvas> ().enabled = false;
	}
}
