/*
 * Handles the win screen's buttons. Exit loads scene 0 and ReGame loads scene 2. Next advances the
 * stage, fills DataManager.Map from the text asset named after the new stage number, then loads
 * scene 2.
 */
using UnityEngine;

public class WinButton : MonoBehaviour {
	public bool ReGame;
	public bool Next;
	public bool Exit;

	void Start () {
	
	}
	
	void Update () {
	
	}
	void OnClick () {
		if (Exit ) {
			Application.LoadLevel(0);
		} else 
		if (ReGame) {
			Application.LoadLevel(2);
		} else if (Next) {
			DataManager dataManager=FindObjectOfType<DataManager>();

			
			// The stage is incremented before loading, so its number picks the new map. If no
			// resource has that name, the cast yields null and reading .text throws.
			dataManager.Stage ++;
			int stage = dataManager.Stage;
			//Загрузка
			string sMap=((TextAsset)Resources.Load(stage.ToString(),typeof(TextAsset))).text; //..карта уровня
			int i=0;
			//проходим по всем символам подстроки
			//заполняем двумерный массив по х и По у
			for (int y=0; y<13; y++) {
				for(int x=0; x<13; x++) {
					string s=string.Empty;
					// Tokens end at a space or a newline, and the i++ below skips that separator.
					while(i<sMap.Length && !(sMap[i].Equals(' ')||sMap[i].Equals('\n'))){
						s=s+sMap[i];
						i++;
					}
					i++;
					
					dataManager.Map[x,y]=(byte)int.Parse(s);
				}
				// Two more characters are skipped after each row, so each row must have exactly
				// two characters after the separator that follows its 13th number; otherwise later
				// tokens shift.
				i++;
				i++;
			}
			Application.LoadLevel(2);
		}

	}
}
