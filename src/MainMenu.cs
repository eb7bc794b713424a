using UnityEngine;

public class MainMenu : MonoBehaviour {

	public void Play (int stage) {
		DataManager dataManager = FindObjectOfType<DataManager>();
		if (stage > dataManager.PlayerLevel)
			return;
		dataManager.Stage = stage;
		dataManager.BackLevel = 0;
		Manager.ReadMap(dataManager, stage);
		Application.LoadLevel (1);
	}

	public void Editor () {
		Application.LoadLevel (2);
	}
}
