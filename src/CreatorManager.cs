/*
 * Drives the map editor. A 13 by 13 grid of numbers held in DataManager.Map picks, for each cell,
 * a prefab from Tiles. Start, and later Clear, reset the grid to an empty layout with six fixed
 * cells. NewGame then builds one tile object per cell, and Go starts play on the edited map by
 * loading scene 1.
 */
using UnityEngine;

public class CreatorManager : MonoBehaviour {
	DataManager dataManager;
	public GameObject LoadSaveMenu;
	public GameObject LoadProgress;
	/// <summary>
	/// An index into Tiles that selects the prefab handed out by GetCurentTile. It must stay within
	/// 0 to 23.
	/// </summary>
	int CurentTile;

	public GameObject[] Tiles = new GameObject[24] ;
	void Start () {
		
		dataManager = FindObjectOfType<DataManager>();
		// Any non-zero BackLevel keeps the map already in DataManager instead of resetting it.
		if (dataManager.BackLevel == 0) {
			for (int j=0; j<13; j++) {
				for (int i=0; i< 13; i++) {
					
					dataManager.Map [i, j] = 0;
				}
			}
			// The fixed layout occupies x 5 to 7 and rows 0 to 1. Clear writes the same values.
			dataManager.Map[6,0]=23;
			dataManager.Map[5,0]=5;
			dataManager.Map[5,1]=6;
			dataManager.Map[6,1]=3;
			dataManager.Map[7,1]=7;
			dataManager.Map[7,0]=4;
		}
		NewGame ();
	}
	public bool IsLoadSave() {
		return LoadSaveMenu.activeSelf;
		}
	public void Back() {
		Application.LoadLevel (0);
	}
	public void Go() {
		LoadProgress.SetActive(true);
		dataManager.BackLevel=2;
		// Marks the scene change as coming from the editor (BackLevel 2) and takes the stage
		// number from PlayerLevel.
		dataManager.Stage=dataManager.PlayerLevel;
		Application.LoadLevel(1);
		}
	public void Clear () {
		// Every existing tile is removed before the rebuild. Without this step NewGame would stack
		// a second set of tiles on the old ones.
		Tile[] Tiles=FindObjectsOfType<Tile>();
		for (int i=0; i<Tiles.Length;i++) {
			Destroy (Tiles[i].gameObject);
		}
		for (int j=0; j<13; j++) {
			for (int i=0; i< 13; i++) {
				
				dataManager.Map [i, j] = 0;
			}
		}
		dataManager.Map[6,0]=23;
		dataManager.Map[5,0]=5;
		dataManager.Map[5,1]=6;
		dataManager.Map[6,1]=3;
		dataManager.Map[7,1]=7;
		dataManager.Map[7,0]=4;
		NewGame ();
}

	public void SetCurentTile (int i) {
		CurentTile = i;
	}
	public GameObject GetCurentTile(){
		// An index outside 0 to 23 throws IndexOutOfRangeException.
		return Tiles [CurentTile];
	}

	public void NewGame(){

		// Cell 0 is instantiated too, so every one of the 169 cells gets an object.
		for (int j=0; j<13; j++) {
			for (int i=0; i< 13; i++) {
				NewTile (i, j,dataManager.Map[i,j]);
			}
		}
	}
	public void NewTile (int i,int j,int TileType){
		// Each cell is one world unit, so cell (i, j) sits at (i, 0, j).
		Vector3 position = new Vector3 (i,0, j);
		
		Instantiate (Tiles[TileType], position, Tiles[TileType].transform.rotation);
	}

	void Update () {
	
	}

	
}
