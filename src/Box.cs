/*
 * A falling bonus crate. go tweens it down to the target over 2 s; Bonus then plays a Spurp
 * effect, schedules the crate's removal and, after a short delay, asks the Manager to place a
 * bonus one unit above the target.
 */
using UnityEngine;
using System.Collections;

public class Box : MonoBehaviour {
	public GameObject Spurp;
	Vector3 position;

	public void go(Vector3 pos){
		// Kept 1 unit above the landing point; the coroutine later passes it to NBonus.
		position = pos + new Vector3 (0, 1f, 0);
		iTween.MoveTo (gameObject, iTween.Hash ("x", pos.x, "y", pos.y, "z", pos.z, "time", 2f,"oncomplete","Bonus","easetype",iTween.EaseType.easeInQuad));
	}

	void Bonus(){
		// The 0.6 s delay outlives the 0.5 s wait in Create. If the object were destroyed first,
		// the coroutine would stop and no bonus would appear.
		Destroy (gameObject, 0.6f);
		GameObject spurp = Instantiate (Spurp, transform.position, Spurp.transform.rotation);
		Destroy (spurp, 1f);
		StartCoroutine (Create ());
	}
	IEnumerator Create(){
		yield return new WaitForSeconds (0.5f);
		
		Manager manager = FindObjectOfType<Manager>();
		manager.NBonus (position);
	}
}
