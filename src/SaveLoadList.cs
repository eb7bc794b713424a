/*
 * Backs the editor's 32-slot save/load dialog in persistentDataPath/Map/. Slot n is stored as
 * n.png, a thumbnail, and n.map, a text grid. OpenDialog builds a preview texture for each slot,
 * and SaveMap then either captures the screen and writes both files, or reads n.map back into
 * DataManager.Map and rebuilds the tiles through CreatorManager.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;

public class SaveLoadList : MonoBehaviour {

	public Texture2D NoneSave;
	public Texture2D NoneLoad;
	
	/// <summary>
	/// Full paths of every .png found in the map folder when the dialog opened.
	/// </summary>
	string[] Files;
	/// <summary>
	/// One preview per slot. Each entry is either a texture loaded and owned by this component or
	/// one of the shared placeholder assets.
	/// </summary>
	Texture2D[] Textures =new Texture2D[32];
	/// <summary>
	/// Save and Load are always opposites and decide both the placeholder image and which action
	/// SaveMap takes.
	/// </summary>
	bool Save;
	bool Load;
	DataManager dataManager;
	CreatorManager manager;

	public void OpenDialog(bool save) {
		Save = save;
		Load = !save;
		dataManager = FindObjectOfType<DataManager> ();
		manager = FindObjectOfType<CreatorManager> ();

		gameObject.SetActive (true);
		string MainPath = Application.persistentDataPath + "/Map/";
		if (!Directory.Exists (MainPath)) {
			Directory.CreateDirectory(MainPath);
		}
		Files = Directory.GetFiles (MainPath,"*.png");
		int k = 0;
		
		for (int i=0; i<32; i++) {
			// Frees textures loaded on a previous opening. The placeholders are excluded because
			// destroying them would break them for later dialogs.
			if (Textures [i] != null && Textures [i] != NoneSave && Textures [i] != NoneLoad) Destroy (Textures [i]);
			// Slot 3, for example, looks for ".../Map/3.png" by exact string match against the
			// directory listing.
			string f = MainPath + i + ".png";
			bool b = false;
			// The loop stops right after a match, so k ends on the matching index. When nothing
			// matches, k is not used.
			for (int j=0; j<Files.Length && !b; j++) {
				b=f.Equals(Files[j]);
				k=j;
			}
			
			if (b) {
				Texture2D Texture = new Texture2D (Screen.width/4,Screen.height/4);
				// LoadImage resizes the texture to the PNG's own size, so the screen-based size
				// above is only a starting value.
				Texture.LoadImage (File.ReadAllBytes (Files [k]));
				
				Textures [i] = Texture; 
			}else {
				if (Save)Textures [i] = NoneSave;
				if (Load)Textures [i] = NoneLoad;
					
			}

			
		}

	}
	public Texture2D GetTexture (int i) {
		return Textures [i];
	}
	/// <summary>
	/// Loads rather than saves when the dialog was opened in load mode.
	/// </summary>
	public void SaveMap (int n) {
		if (Save) {
			StartCoroutine(UpLoadPNG (n));
		}
		if (Load) {
			LoadMap (n);
		}
		
		
	}
	void LoadMap(int numb){
		string MainPath = Application.persistentDataPath + "/Map/";
		if (!Directory.Exists (MainPath)) {
			Directory.CreateDirectory(MainPath);
		}
		string f1 = MainPath + numb + ".map";
		
		// Without a .map file nothing changes: current tiles stay and the dialog stays open.
		if (!File.Exists (f1))return; 
		Tile[] Tiles=FindObjectsOfType<Tile>();
		for (int i=0; i<Tiles.Length;i++) {
			Destroy (Tiles[i].gameObject);
		}
	
		// Reads 13 lines, one per row j. Each line gives 13 space-separated numbers for columns k,
		// and i steps over each space. For example, "0 0 23 ..." yields 0, 0, 23. A short line
		// produces an empty token and int.Parse throws FormatException; a missing line makes
		// strModel null.
		StreamReader sr = new StreamReader(f1,Encoding.Default);
		for (int j=0; j<13; j++) {
			string strModel = sr.ReadLine ();
			int i = 0;
			for (int k=0; k<13; k++) {
				string s = string.Empty;
				while (i< strModel.Length && !(strModel [i].Equals (' '))) {
					s = s + strModel [i];
					i++;
				}
				i++;
				// The byte cast keeps only the low 8 bits, so a value like 256 becomes 0.
				dataManager.Map [k, j] = (byte)int.Parse (s);
			
			}
		}
		sr.Close ();
		manager.NewGame();
		gameObject.SetActive (false);
	}

	IEnumerator UpLoadPNG (int n) {

		// Hides all UI so the thumbnail shows only the scene. Waiting for end of frame lets
		// ReadPixels read the fully rendered frame.
		Canvas[] Canv = FindObjectsOfType<Canvas> ();
		for (int i=0; i < Canv.Length; i++) {
			Canv[i].enabled =false;
		}
		yield return new WaitForEndOfFrame();
		
		// Crops a centred 4:3 area. At 1920x1080 this gives width 1440 starting at x = 240.
		int adjustedWidth =  Screen.height * 4 / 3;

		Texture2D tex1 = new Texture2D(adjustedWidth,Screen.height);
		tex1.ReadPixels(new Rect((Screen.width - adjustedWidth)/2, 0,adjustedWidth, Screen.height), 0, 0, true);
		tex1.Apply();

		Texture2D tex = new Texture2D(Screen.height/3,Screen.height/4, TextureFormat.RGB24, true);		
		
		// Mip level 2 is a quarter of each side: 1440x1080 becomes 360x270, which matches the
		// Screen.height/3 by Screen.height/4 target.
		tex.SetPixels (tex1.GetPixels (2));
		Destroy (tex1);
		
		tex.Apply();
		
		string MainPath = Application.persistentDataPath + "/Map/";
		string f = MainPath+n+".png";
		string f1 = MainPath+n+".map";
		
		// FileMode.Create overwrites any existing thumbnail for this slot.
		FileStream fs = File.Open(f, FileMode.Create);
		BinaryWriter binary = new BinaryWriter(fs);
		binary.Write(tex.EncodeToPNG());
		fs.Close();
		Destroy (tex);
		
		// Writes 13 lines of 13 numbers, each followed by a space, in the layout LoadMap reads
		// back.
		StreamWriter sw = new StreamWriter(f1,false,Encoding.Default);
		for (int j=0; j<13; j++) {
			string s = string.Empty;
			for (int i=0; i<13; i++) {
				s = s + dataManager.Map[i,j] + " ";
			}
			sw.WriteLine(s);
		}
		sw.Close();
		// Canvases are turned back on only after both files are written.
		for (int i=0; i < Canv.Length; i++) {
			Canv[i].enabled =true;
		}
		gameObject.SetActive (false);
	}
}
