/*
 * Every 0.1 s, once Parent's local y is at most 1, takes one count of this label's enemy type from
 * Manager.Schet. Each count adds to N and adds (Enemy + 1) * 100 to Score, so labels drain their
 * counts in turn.
 */
using UnityEngine;

public class NEnemyLabel : MonoBehaviour {
	public int Player = 1;
	public int Enemy; 

	DataManager dataManager;
	Manager manager;
	public GameObject Parent;
	public GameObject Child;
	int N;
	int Score;
	float Timer = 0.1f;
	void Start () {
		dataManager = FindObjectOfType<DataManager> ();
		manager = FindObjectOfType<Manager> ();
	}
	void Update () {
		Timer -= Time.deltaTime;
		if (Timer <= 0) {
			// Reset to the full interval rather than carried over, so at most one count is taken
			// per 0.1 s tick.
			Timer = 0.1f;
		} else return;
		if (Parent.transform.localPosition.y <=1) {
		
			if (Enemy > 0) {
				// A label with Enemy > 0 waits until the previous type's count for this player
				// reaches zero. For example, Enemy 2 starts after type 1 is empty and adds 300 per
				// count.
				if (manager.Schet [Player,Enemy - 1] <= 0 && manager.Schet [Player,Enemy] > 0) {
					N++;
					Score += (Enemy + 1) * 100;
					manager.Schet [Player,Enemy]-=1;
				}
			} else {
				if (manager.Schet [Player,Enemy] > 0) {
					N++;
					Score += (Enemy + 1) * 100;
					manager.Schet [Player,Enemy]-=1;
				}
				
			}
		}
	}
}
