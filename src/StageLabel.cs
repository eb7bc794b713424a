/*
 * Finds the DataManager when the scene starts.
 */
using UnityEngine;

public class StageLabel : MonoBehaviour {
	DataManager dataManager;
	
	void Start () {
		dataManager = FindObjectOfType<DataManager>();
		
	}
	
	void Update () {
		
	}
}
