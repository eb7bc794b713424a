/*
 * Turns the attached button off when BackLevel is 2 or Stage is 35, and on otherwise.
 */
using UnityEngine;

public class DesabledButton : MonoBehaviour {

	void Start () {
		DataManager dataManager = FindObjectOfType<DataManager>();
		if (dataManager.BackLevel == 2)GetComponent<UnityEngine.UI.Button>().interactable=false;
		else GetComponent<UnityEngine.UI.Button>().interactable=true;
		// Runs after the BackLevel check, so Stage 35 disables the button even when the first
		// check enabled it.
		if (dataManager.Stage==35)GetComponent<UnityEngine.UI.Button>().interactable=false;
	}

}
