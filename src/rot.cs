/*
 * Spins this object a full turn per second around its local up axis.
 */
using UnityEngine;

public class rot : MonoBehaviour {

	void Update () {
		gameObject.transform.Rotate (Vector3.up, 360f*Time.deltaTime);
	}
}
