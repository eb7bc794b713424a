/*
 * Shows slot Number's preview in this UI Image, rebuilding a sprite from SaveLoadList's texture on
 * every frame so changes after OpenDialog appear.
 */
using UnityEngine;

public class SaveLoadTile : MonoBehaviour {

	public int Number;
	SaveLoadList SLList;

	void Start () {
		SLList = FindObjectOfType<SaveLoadList> ();
	}
	
	void Update () {
		// Number must be within 0 to 31, the size of the preview array.
		GetComponent<UnityEngine.UI.Image> ().sprite = Sprite.Create (SLList.GetTexture(Number), new Rect (0, 0, SLList.GetTexture (Number).width, SLList.GetTexture (Number).height), new Vector2 (0.5f, 0.5f));
	}
}
