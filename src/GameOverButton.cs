/*
 * On OnClick, loads scene 2 when Re is set or scene 0 when Cancel is set; Re wins if both are set.
 */
using UnityEngine;

public class GameOverButton : MonoBehaviour {
	public bool Re;
	public bool Cancel;

	void Start () {
	
	}
	
	void Update () {
	
	}
	void OnClick () {
		if (Re) {
			Application.LoadLevel(2);
		} else if (Cancel) {
			Application.LoadLevel(0);
		}
		
	}
}
