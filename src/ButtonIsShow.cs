/*
 * Hides the assigned Button again on every frame.
 */
using UnityEngine;

public class ButtonIsShow : MonoBehaviour {
	public GameObject Button;
	public Manager manager;

	void Update () {
		Button.SetActive (false);
	}
}
