/*
 * Spawns the player's tank at RespownPoint. Start builds the first tank from the saved TankLevel.
 * While the game is not over and no spawn is pending, FixedUpdate respawns a tank when MyTank is
 * gone and lives remain, and calls Manager.GameOver when lives run out. The start flag blocks a
 * second spawn during the half-second delay in CreateNewTank.
 */
using System.Collections;
using UnityEngine;

public class MyRespown : MonoBehaviour
{
	private bool FirstDie = true;
	public GameObject RespownPoint;
	public GameObject MyTank;
	public GameObject[] Tanks = new GameObject[4];
	bool start;
	private int Q;
	private Manager manager;
	private DataManager dataManager;

	void Start()
	{
		FirstDie = true;
		manager = FindObjectOfType<Manager>();
		dataManager = FindObjectOfType<DataManager>();
		ParticleSystem ps = RespownPoint.GetComponentInChildren<ParticleSystem>();
		if (QualitySettings.GetQualityLevel() > 0)
		{
			ps.Play();
		}

		start = true;
		// TankLevel is 1-based, so level 1 selects Tanks[0].
		StartCoroutine(CreateNewTank(Tanks[dataManager.TankLevel - 1], RespownPoint.transform.position,
			RespownPoint.transform.rotation));
	}

	void FixedUpdate()
	{
		if (manager.IsGameOver())
		{
			return;
		}


		if (start)
		{
			return;
		}
    
		if (manager.Live > 0)
		{
			if (MyTank == null)
			{
				start = true;
				ParticleSystem ps = RespownPoint.GetComponentInChildren<ParticleSystem>();
				ps.Play();
				// Respawns use Tanks[0] whatever the saved level.
				StartCoroutine(
					CreateNewTank(Tanks[0], RespownPoint.transform.position, RespownPoint.transform.rotation));
			}
		}
		else
		{
			// GameOver sets the flag checked first in this method, so later steps return early.
			manager.GameOver();
		}
	}

	IEnumerator CreateNewTank(GameObject Tank, Vector3 position, Quaternion rotation)
	{
		yield return new WaitForSeconds(0.5f);
		MyTank = Instantiate(Tank, position, rotation);
		MyTank.GetComponent<Tank>().SetGood();
		start = false;
	}
}
