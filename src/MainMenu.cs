using UnityEngine;

public class MainMenu : MonoBehaviour {

	public void Play (int stage) {
		DataManager dataManager = FindObjectOfType<DataManager>();
		if (stage > dataManager.PlayerLevel)
			return;
		dataManager.Stage = stage;
		dataManager.BackLevel = 0;
		string mapText = ((TextAsset) Resources.Load ("" + stage, typeof(TextAsset))).text;
		int pos = 0;
		for (int j=0; j<13; j++) {
			for (int i=0; i<13; i++) {
				string Temp = string.Empty;
				while ((pos < mapText.Length) && (!mapText[pos].Equals(' ')) && (!mapText[pos].Equals('\n'))) {
					Temp += mapText[pos];
					pos++;
				}
				pos++;
				dataManager.Map[i, j] = (byte)int.Parse(Temp);
			}
			pos++;
			pos++;
		}
		Application.LoadLevel (1);
	}

	public void Editor () {
		Application.LoadLevel (2);
	}
}
