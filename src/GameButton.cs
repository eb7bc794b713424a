/*
 * Returns to scene 0 on OnClick when Exit is set.
 */
using UnityEngine;

public class GameButton : MonoBehaviour {

	public bool Exit;

	void Start () {
	
	}
	
	void Update () {
	
	}
	void OnClick () {
		if (Exit ) {
			Application.LoadLevel(0);
		}

	}
}
