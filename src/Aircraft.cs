/*
 * Flies this object along an iTween path chosen by the target row and drops one Box when it passes
 * over the target cell. Move starts the flight and arms the drop; Update watches the ground
 * distance to the cell; BAP runs when the tween completes and parks the object back at BAStart.
 */
using UnityEngine;

public class Aircraft : MonoBehaviour {

	public GameObject BAStart;
	public GameObject Box;
	public GameObject Effect;
	Vector3 Point;
	/// <summary>
	/// Cleared after the first drop, so one flight releases at most one Box; Move sets it again.
	/// </summary>
	bool redy = true;
	bool fly = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (!fly) return;
		if (!redy) return;
		// Height is ignored, since the comparison uses the position with y set to 0. The Box is
		// released once the horizontal distance is within 1 unit.
		if (Vector3.Distance (Point, new Vector3 (transform.position.x, 0, transform.position.z)) <= 1f) {
			GameObject Spawn = Instantiate (Box, transform.position, Box.transform.rotation);
			Spawn.GetComponent<Box>().go(Point);
			redy = false;
		}
	}

	public void Move(int X, int Y){
		fly = true;
		redy = true;
		Effect.SetActive (true);
		// Aims at the cell centre. For example, Move(3, 4) gives Point (3.5, 0, 4.5) and flies the
		// path named "L5".
		Point = new Vector3 (X + 0.5f, 0, Y + 0.5f);
		iTween.MoveTo (gameObject, iTween.Hash ("path", iTweenPath.GetPath ("L"+(Y+1)), "time", 5f,
		                                        "oncomplete", "BAP", "axis", "y", "orienttopath", true,"easetype", iTween.EaseType.easeOutCubic));
		GetComponent<AudioSource> ().Play ();
	}
	/// <summary>
	/// iTween calls this by name through the "oncomplete" key, so renaming it stops the reset.
	/// </summary>
	void BAP(){
		Effect.SetActive (false);
		transform.position = BAStart.transform.position;
		GetComponent<AudioSource> ().Stop ();
		fly = false;
	}
}
