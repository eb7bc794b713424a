using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the end-of-stage results. YouWin runs once: it displays the stage, records the win and
/// stage achievements, then starts coroutines that count up each player's per-type tallies, their
/// points and each player's total. A final coroutine shows an ad after one second.
/// </summary>
public class Win : MonoBehaviour {
	/// <summary>
	/// Slots 0 to 5 hold player 1's types 1 to 6, and slots 6 to 11 hold player 2's.
	/// </summary>
	public UnityEngine.UI.Text[] ScoreText = new UnityEngine.UI.Text[12];
	public UnityEngine.UI.Text[] Score1Text = new UnityEngine.UI.Text[12];
	public UnityEngine.UI.Text StageText;
	public UnityEngine.UI.Text[] scoreAll = new UnityEngine.UI.Text[2];
	bool win=false;
	DataManager dataManager;
	Manager manager;

	public void YouWin () {
		if (win)
			return;
		// Set before the game-over check, so a call rejected by that check still blocks every
		// later call.
		win = true;
		manager= FindObjectOfType<Manager>();
		if (manager.IsGameOver ()&&!manager.IsWin())return;
		gameObject.SetActive (true);

		dataManager = FindObjectOfType<DataManager>();
		
		StageText.text = "STAGE "+dataManager.Stage.ToString();
		dataManager.GAPlayerWin("Win",dataManager.Stage);
		// Achievements 1 to 5 are granted only on stages 7, 14, 21, 28 and 34.
		if (dataManager.Stage==7)dataManager.SetAchivment(1);
		if (dataManager.Stage==14)dataManager.SetAchivment(2);
		if (dataManager.Stage==21)dataManager.SetAchivment(3);
		if (dataManager.Stage==28)dataManager.SetAchivment(4);
		if (dataManager.Stage==34)dataManager.SetAchivment(5);
		
		StartCoroutine (Score (1, 1));
		StartCoroutine (Score (1, 2));
		StartCoroutine (Score (1, 3));
		StartCoroutine (Score (1, 4));
		StartCoroutine (Score (1, 5));
		StartCoroutine (Score (1, 6));
		StartCoroutine (Score (2, 1));
		StartCoroutine (Score (2, 2));
		StartCoroutine (Score (2, 3));
		StartCoroutine (Score (2, 4));
		StartCoroutine (Score (2, 5));
		StartCoroutine (Score (2, 6));
		StartCoroutine (ScoreAll (1));
		StartCoroutine (ScoreAll (2));
		StartCoroutine(SA());
	}
	IEnumerator SA(){
		yield return new WaitForSeconds (1);
		dataManager.ShowAd();
	}
		/// <summary>
		/// Counts k from 0 up to the tally, one step every 0.03 s. Types 1 to 4 are worth Type *
		/// 100, type 5 is worth 1000 and type 6 is worth 500. For example, player 2, type 3 writes
		/// to slot 8, showing 300 points per count.
		/// </summary>
		IEnumerator Score(int Player, int Type){
		int k;
			
		
		for (k=0;k <= manager.GetScore (Player, Type);){
		ScoreText [Type - 1 + (Player - 1) * 6].text = k.ToString ();
			int Sc=k * (Type * 100);
			if (Type == 6)Sc=k * 500;
			if (Type == 5)Sc=k * 1000;
		Score1Text [Type - 1 + (Player - 1) * 6].text = Sc.ToString();
			yield return new WaitForSeconds (0.03f);
			
			k++;
		}
	}

	IEnumerator ScoreAll(int Player){
		// Uses the same weights as Score. Every weight is a multiple of 100, so counting up in
		// steps of 100 lands exactly on Sc. For example, 2 type-1 plus 1 type-5 gives 1200 in 13
		// steps.
		int Sc = manager.GetScore (Player, 1) * 100 + manager.GetScore (Player, 2) * 200 + manager.GetScore (Player, 3) * 300 + manager.GetScore (Player, 4) * 400 + manager.GetScore (Player, 5) * 1000 + manager.GetScore (Player, 6) * 500;
		int k;
		for (k=0;k <=Sc;){
			scoreAll [Player - 1].text = k.ToString ();
			yield return new WaitForSeconds (0.03f);
			k += 100;
		}
		// Only player 1's total reaches the leaderboard, and only after the count-up finishes.
		if (Player==1)dataManager.SetLiderBoard(Sc);
	}
		

}
