/*
 * Writes the Manager's life count or enemy count into a UI Text on every frame.
 */
using UnityEngine;

public class LabelText : MonoBehaviour {
	public bool Live;
	public bool Enemy;
	Manager manager;
	void Start () {
		manager = FindObjectOfType<Manager> ();
	}
	void Update () {
		if (Live) {
			GetComponent<UnityEngine.UI.Text>().text = manager.Live.ToString();
		} if (Enemy) {
			// Counts above 100 are shown as "~" instead of the number.
			if (manager.Enemy > 100){GetComponent<UnityEngine.UI.Text>().text = "~";} else
			{GetComponent<UnityEngine.UI.Text>().text = manager.Enemy.ToString();	}
		}
	}
}
