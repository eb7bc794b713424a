/*
 * Pauses and resumes the game by setting Time.timeScale. It remembers whether the respawn object's
 * audio was playing, so resuming restarts it only in that case. The pause object hides itself once
 * the Manager reports game over.
 */
using UnityEngine;

public class Pause : MonoBehaviour {
	GameObject manager;
	bool play;

	void Start () {
		manager= FindObjectOfType<Manager>().gameObject;
	}
	void Update () {
		if (manager.GetComponent<Manager>().IsGameOver()) {
			gameObject.SetActive(false);
		}
	}
	public void SetPause(){
		// A running game pauses here. A second call, made while timeScale is 0, resumes and hides
		// this object.
		if (Time.timeScale > 0) {
						manager = FindObjectOfType<Manager>().gameObject;
						// Recorded before pausing, because Pause sets isPlaying to false and
						// NoPause would otherwise not know whether to resume.
						play = manager.GetComponent<Manager>().MyResp.GetComponent<AudioSource> ().isPlaying;
						manager.GetComponent<Manager>().MyResp.GetComponent<AudioSource> ().Pause ();
						Time.timeScale = 0;
		}else {
			NoPause();
			gameObject.SetActive(false);
		}
	}
	public void NoPause(){
		if (play) {
			GameObject manager = FindObjectOfType<Manager>().gameObject;
			manager.GetComponent<Manager>().MyResp.GetComponent<AudioSource> ().Play ();
		}
		Time.timeScale = 1;
	}
}
