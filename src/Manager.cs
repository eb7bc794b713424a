/*
 * Runs one stage. Start picks a world prefab, sets lives and the enemy quota, and NewGame builds
 * the 13×13 map from dataManager.Map one tile per frame, then enables the respawners and the
 * interface. Update watches for the quota to be spent, then spawns the boss or starts the win
 * screen. The class also keeps a flood-filled weight grid (Ves), per-player kill counts, tile
 * lookup grids at three resolutions, and timed effects. Level changes write progress to the
 * DataManager before loading a scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Manager : MonoBehaviour
{
	private GameObject World;
	public GameObject[] Worlds = new GameObject[5];
	public GameObject[] Tiles = new GameObject[25];
	public int Live = 2;
	public int Enemy = 20;
	public int[,] Schet = new int[2, 6];
	public GameObject[] Bonus = new GameObject[7];
	private int[,] Ves = new int[13, 13];
	private GameObject[,] GroundMap = new GameObject[13, 13];
	/// <summary>
	/// Bricks are indexed at four cells per map tile and stones at two, while ground and map
	/// objects use one cell per tile.
	/// </summary>
	private GameObject[,] BricksMap = new GameObject[52, 52];
	private GameObject[,] StoneMap = new GameObject[26, 26];
	private GameObject[,] MapObject = new GameObject[13, 13];
	private int[,] TanksDestroy = new int[2, 6];
	public bool f = true;
	private bool BossResp;
	private bool gameOver;
	private DataManager dataManager;
	private bool stop;
	private GameObject ActiveBonus;
	public GameObject Destroyer;
	public GameObject gOMenu;
	public GameObject PlusButton;
	private bool youwin;
	private bool youWinStarted;
	public Win YWin;
	public GameObject LoadProgress;
	public GameObject MyResp;
	public GameObject EResp;
	public bool ShawRewardsButton;
	public GameObject Percent;
	public GameObject Interface;
	private GameObject shtab;
	public Aircraft BonusAircraft;

	private void Start()
	{
		dataManager = FindObjectOfType<DataManager>();
		dataManager.StartScreen("Game");
		// With BackLevel 0, the stage picks the world: up to 7, 8–14, 15–21, 22–28 and 29–34 use
		// Worlds 0 to 4. Later stages, or a nonzero BackLevel, pick one of the five at random,
		// since the upper bound of Random.Range is exclusive.
		if (dataManager.BackLevel == 0)
		{
			if (dataManager.Stage <= 7)
			{
				World = Instantiate(Worlds[0], Worlds[0].transform.position, Worlds[0].transform.rotation);
			}
			else
			{
				if (dataManager.Stage <= 14)
				{
					World = Instantiate(Worlds[1], Worlds[1].transform.position, Worlds[1].transform.rotation);
				}
				else
				{
					if (dataManager.Stage <= 21)
					{
						World = Instantiate(Worlds[2], Worlds[2].transform.position, Worlds[2].transform.rotation);
					}
					else
					{
						if (dataManager.Stage <= 28)
						{
							World = Instantiate(Worlds[3], Worlds[3].transform.position, Worlds[3].transform.rotation);
						}
						else
						{
							if (dataManager.Stage <= 34)
							{
								World = Instantiate(Worlds[4], Worlds[4].transform.position, Worlds[4].transform.rotation);
							}
							else
							{
								int i = Random.Range(0, 5);
								World = Instantiate(Worlds[i], Worlds[i].transform.position, Worlds[i].transform.rotation);
							}
						}
					}
				}
			}
		}
		else
		{
			int i = Random.Range(0, 5);
			World = Instantiate(Worlds[i], Worlds[i].transform.position, Worlds[i].transform.rotation);
		}

		Live = dataManager.StartLive;
		// The quota grows by half the stage number, truncated; for example, stage 7 with Enemy at
		// 20 gives 20+3=23.
		Enemy = Enemy+((int)(dataManager.Stage / 2.0f));
		if (dataManager.Stage == 35)
		{
			Enemy = 9999;
		}
		StartCoroutine(NewGame());
		if (dataManager.AdIsShow())
		{
			dataManager.StopToAd(GetComponent<AudioSource>());
		}
		else
		{
			Time.timeScale = 1;
		}
	}

	IEnumerator ELTest()
	{
		yield return new WaitForSeconds(3);
		YouWin();
	}

	/// <summary>
	/// Any cell outside 0..12 on either axis reads as 0, so callers can probe the neighbours of
	/// edge cells.
	/// </summary>
	public int GetVes(int x, int y)
	{
		if (x > 12)
		{
			return 0;
		}

		if (x < 0)
		{
			return 0;
		}

		if (y > 12)
		{
			return 0;
		}

		if (y < 0)
		{
			return 0;
		}

		return Ves[x, y];
	}

	/// <summary>
	/// Spreads a weight outward, losing 5 per step. Out-of-range cells and map codes 10–19 are
	/// skipped, and a cell already holding more is left alone. Codes 1–9 take a further 3 off after
	/// that check. Starting from zeros, 20 on open cells gives 20, 15, 10, 5 and 0 outward, and the
	/// recursion stops once the passed value drops below what a cell already holds.
	/// </summary>
	public void SetVes(int v, int x, int y)
	{
		if (x > 12)
		{
			return;
		}

		if (x < 0)
		{
			return;
		}

		if (y > 12)
		{
			return;
		}

		if (y < 0)
		{
			return;
		}

		if ((dataManager.Map[x, y] >= 10) && (dataManager.Map[x, y] <= 19))
		{
			return;
		}

		if (v < Ves[x, y])
		{
			return;
		}

		if ((dataManager.Map[x, y] >= 1) && (dataManager.Map[x, y] <= 9))
		{
			v -= 3;
		}

		Ves[x, y] = v;

		SetVes(v - 5, x - 1, y);
		SetVes(v - 5, x + 1, y);
		SetVes(v - 5, x, y - 1);
		SetVes(v - 5, x, y + 1);
	}

	public void SetScore(int Player, int Type)
	{
		// Player and Type are 1-based, so player 1..2 and type 1..6 fill the 2×6 array.
		TanksDestroy[Player - 1, Type - 1]++;
	}

	public int GetScore(int Player, int Type)
	{
		return TanksDestroy[Player - 1, Type - 1];
	}

	private void Update()
	{
		if (Enemy <= 0)
		{
			// Once the quota is spent and no EnemyTank remains, a boss stage spawns its boss once;
			// otherwise the win sequence starts once. BossResp and youWinStarted stop either from
			// repeating every frame.
			if (FindObjectsOfType<EnemyTank>().Length <= 0)
			{
				if (dataManager.BossNumber() != 0)
				{
					if (!BossResp)
					{
						FindObjectOfType<EnemyRespown>().BossRespown();
						BossResp = true;
					}
				}
				else if (!youWinStarted)
				{
					YouWin();
					youWinStarted = true;
				}
			}
		}
	}

	public void ShareFB()
	{
		// Kill types 1–6 are worth 100, 200, 300, 400, 1000 and 500; three type-1 kills and one
		// type-5 kill give 1300.
		int Score = GetScore(1, 1) * 100 + GetScore(1, 2) * 200 + GetScore(1, 3) * 300 + GetScore(1, 4) * 400 + GetScore(1, 5) * 1000 + GetScore(1, 6) * 500;
		dataManager.FaceBook(Score);
	}

	public void ShareTW()
	{
		int Score = GetScore(1, 1) * 100 + GetScore(1, 2) * 200 + GetScore(1, 3) * 300 + GetScore(1, 4) * 400 + GetScore(1, 5) * 1000 + GetScore(1, 6) * 500;
		dataManager.Twitter(Score);
	}
	public void ShawRev()
	{
		dataManager.ShawRewAds();
	}
	/// <summary>
	/// Adds a life and resumes from the frozen state that FirstDieGameOver set up.
	/// </summary>
	public void Revard()
	{
		Live += 1;
		Time.timeScale = 1;
		gOMenu.SetActive(false);
		gameOver = false;
	}

	/// <summary>
	/// Advances the stage (capped at 35), stores the tank type, carries lives over with a floor of
	/// 2, raises PlayerLevel if it was passed, and saves.
	/// </summary>
	public void SaveGame()
	{
		if (dataManager.Stage < 35)
		{
			dataManager.Stage += 1;
		}

		MyRespown MR = FindObjectOfType<MyRespown>();

		dataManager.TankLevel = MR.MyTank.GetComponent<Tank>().Type;

		if (Live > 2)
		{
			dataManager.StartLive = Live;
		}
		else
		{
			dataManager.StartLive = 2;
		}

		if (dataManager.Stage > dataManager.PlayerLevel)
		{
			dataManager.PlayerLevel = dataManager.Stage;
		}
		
		dataManager.SaveGame();
	}

	public void NextLevel()
	{
		LoadProgress.SetActive(true);

		if (dataManager.Stage < 35)
		{
			dataManager.Stage += 1;
		}

		MyRespown MR=FindObjectOfType<MyRespown>();

		dataManager.TankLevel = MR.MyTank.GetComponent<Tank>().Type;

		if (Live > 2)
		{
			dataManager.StartLive = Live;
		}
		else
		{
			dataManager.StartLive = 2;
		}
		
		// A stage beyond PlayerLevel saves and returns to scene 0 marked as a new level. An
		// already unlocked stage reads its map and reloads scene 1 directly.
		if (dataManager.Stage>dataManager.PlayerLevel)
		{
			dataManager.PlayerLevel = dataManager.Stage;
			dataManager.isNewLevel = true;
      			dataManager.SaveGame();
      			StartCoroutine(ToMenu());
		}
		else
		{
			ReadMap(dataManager, dataManager.Stage);
			StartCoroutine(StartLevel());
		}
	}

	/// <summary>Reads stage's map (Resources/stage.txt) into dataManager.Map.</summary>
	public static void ReadMap(DataManager dataManager, int stage)
	{
		// The stage number is the resource name; stage 3 loads the text asset named 3.
		string mapText = ((TextAsset) Resources.Load("" + stage, typeof(TextAsset))).text;
		int pos = 0;
		for (int j = 0; j < 13; j++)
		{
			for (int i = 0; i < 13; i++)
			{
				string Temp = string.Empty;
				// Reads one token up to a space, a newline or the end of the text. Each token is
				// parsed as an int, stored as a byte in column i of row j, and followed by one
				// separator skip.
				while ((pos < mapText.Length) && (!mapText[pos].Equals(' ')) && (!mapText[pos].Equals('\n')))
				{
					Temp += mapText[pos];
					pos++;
				}

				pos++;
				dataManager.Map[i, j] = (byte)int.Parse(Temp);
			}

			// Two more characters are skipped at the end of each row, so the file's row endings
			// must match this fixed layout.
			pos++;
			pos++;
		}
	}

	IEnumerator StartLevel()
	{
		AsyncOperation async = Application.LoadLevelAsync(1);
		yield return async;
	}

	IEnumerator ToMenu()
	{
		AsyncOperation async=Application.LoadLevelAsync(0);
		yield return async;
	}

	public void YouWin()
	{
		StartCoroutine(YW());
	}

	IEnumerator YW()
	{
		yield return new WaitForSeconds(1);
		YWin.YouWin();
	}

	/// <summary>
	/// For 10 seconds, swaps the five map objects at (5,0), (5,1), (6,1), (7,1) and (7,0) for other
	/// tile types; LopataEnd then rebuilds them as types 5, 6, 3, 7 and 4.
	/// </summary>
	public void LopataBonus()
	{
		Destroy(MapObject[5, 0]);
		Destroy(MapObject[5, 1]);
		Destroy(MapObject[6, 1]);
		Destroy(MapObject[7, 1]);
		Destroy(MapObject[7, 0]);
		NewTile(5, 0, 14);
		NewTile(5, 1, 15);
		NewTile(6, 1, 12);
		NewTile(7, 1, 16);
		NewTile(7, 0, 13);
		StartCoroutine(LopataEnd());
	}

	IEnumerator LopataEnd()
	{
		yield return new WaitForSeconds(10);
		Destroy(MapObject[5, 0]);
		Destroy(MapObject[5, 1]);
		Destroy(MapObject[6, 1]);
		Destroy(MapObject[7, 1]);
		Destroy(MapObject[7, 0]);
		NewTile(5, 0, 5);
		NewTile(5, 1, 6);
		NewTile(6, 1, 3);
		NewTile(7, 1, 7);
		NewTile(7, 0, 4);
	}

	public bool IsGameOver()
	{
		return gameOver;
	}

	public bool IsWin()
	{
		return youwin;
	}

	/// <summary>
	/// Freezes time and shows the menu with the rewards flag set. GOMenu waits a single frame here,
	/// because WaitForSeconds uses scaled time and would not finish while timeScale is 0.
	/// </summary>
	public void FirstDieGameOver()
	{
		Time.timeScale = 0;
		gameOver = true;
		StartCoroutine(GOMenu(true));
	}

	/// <summary>
	/// Stages up to 34 show the game-over menu after one second; stage 35 counts as a win instead.
	/// </summary>
	public void GameOver()
	{
		Instantiate(Destroyer, Destroyer.transform.position, Destroyer.transform.rotation);
		gameOver = true;
		if (dataManager.Stage <= 34)
			{
				StartCoroutine(GOMenu(false));
			}
		else
			{
				youwin = true;
				YouWin();
			}
		
	}

	private IEnumerator GOMenu(bool FDGO)
	{
		if (FDGO)
		{
			yield return null;
		}
		else
		{
			yield return new WaitForSeconds(1);
		}

		gOMenu.SetActive(true);

		if (FDGO)
		{
			ShawRewardsButton=true;
		}
		else
		{
			ShawRewardsButton = false;
		}
	}

	public bool IsStop()
	{
		return stop;
	}

	/// <summary>
	/// Raises the IsStop flag for 10 seconds. Each call starts its own timer, and the first timer
	/// to finish clears the flag.
	/// </summary>
	public void Stop()
	{
		stop = true;
		StartCoroutine(EndStop());
	}

	IEnumerator EndStop()
	{
		yield return new WaitForSeconds(10);
		stop = false;
	}

	/// <summary>
	/// Tiles are built in row order, one per frame. shtab is found only after the build, so Alarm
	/// depends on this having finished.
	/// </summary>
	IEnumerator NewGame()
	{
		for (int j = 0; j < 13; j++)
		{
			for (int i = 0; i < 13; i++)
			{
				NewTile(i, j, dataManager.Map[i, j]);
				yield return null;
			}
		}

		LoadProgress.SetActive(false);
		MyResp.SetActive(true);
		EResp.SetActive(true);
		gameObject.GetComponent<QualityController>().start = true;
		shtab = GameObject.FindGameObjectWithTag("Shtab");
		Interface.SetActive(true);
	}

	public void Alarm()
	{
		shtab.GetComponent<AudioSource>().Play();
		StartCoroutine(EndAlarm());
	}

	IEnumerator EndAlarm()
	{
		yield return new WaitForSeconds(3);
		shtab.GetComponent<AudioSource>().Stop();
	}

	public void NewTile(int i, int j, int TileType)
	{
		Vector3 newPosition = new Vector3(i, 0, j);

		GameObject plosk;

		// Type 21 uses the prefab at index 24 but takes the rotation of index 21.
		if (TileType == 21)
		{
			plosk = Instantiate(Tiles[24], newPosition, Tiles[TileType].transform.rotation);
		}
		else
		{
			plosk = Instantiate(Tiles[TileType], newPosition, Tiles[TileType].transform.rotation);
		}
		plosk.transform.parent = World.transform;

		// The new tile overwrites the cell's entry, so callers destroy the old object first, as
		// LopataBonus does.
		MapObject[i, j] = plosk;
	}

	public void NewBonus()
	{
		if (ActiveBonus != null)
		{
			Destroy(ActiveBonus);
		}

		bool niceget = false;
		float x = 0;
		float y = 0;
		// Retries random cells until the map code is 0, 20, 21 or 22; the map needs at least one
		// such cell or the loop keeps going.
		while (!niceget)
		{
			x = (Random.value * 12);
			y = (Random.value * 12);

			int i = (int) (x);
			int j = (int) (y);

			if ((dataManager.Map[i, j] == 0) || (dataManager.Map[i, j] == 20) || (dataManager.Map[i, j] == 22)||(dataManager.Map[i, j] == 21))
			{
				niceget = true;
			}
		}

		BonusAircraft.Move((int) x, (int) y);
	}

	public void NBonus(Vector3 pos)
	{
		// Seeding from whole seconds of play time means calls in the same second pick the same
		// bonus type.
		Random.seed = (int) Time.time;
		int bonusType = Random.Range(0, 7);

		Vector3 NewPos = new Vector3(pos.x, Bonus[bonusType].transform.position.y, pos.z);

		ActiveBonus = Instantiate(Bonus[bonusType], NewPos, Bonus[bonusType].transform.rotation);
	}

	public void ExitGame()
	{
		LoadProgress.SetActive(true);
		dataManager.isNewLevel = false;
		// Loads the scene stored in BackLevel, then sets BackLevel to 1.
		Application.LoadLevel(dataManager.BackLevel);
		dataManager.BackLevel = 1;
	}


	public void Restart()
	{
		LoadProgress.SetActive(true);
		dataManager.ShowAd();
		StartCoroutine(Loader(1));
	}

	private IEnumerator Loader(int Level)
	{
		AsyncOperation async = Application.LoadLevelAsync(Level);
		while (!async.isDone)
		{
			// Shows load progress plus 9; for example, 0.5 shows 59% and 0.9 shows 99%.
			int pg = (int) (async.progress * 100)+9;
			Percent.GetComponent<Text>().text = string.Format("{0}%", pg);
			yield return null;
		}

		yield return async;
	}

	/// <summary>
	/// These accessors do no bounds checks; Stone registers itself through SetStoneTile.
	/// </summary>
	public GameObject GetGroundTile(int i, int j)
	{
		return GroundMap[i, j];
	}

	public void SetGroundTile(int i, int j, GameObject Tile)
	{
		GroundMap[i, j] = Tile;
	}

	public GameObject GetBrickTile(int i, int j)
	{
		return BricksMap[i, j];
	}

	public void SetBrickTile(int i, int j, GameObject Tile)
	{
		BricksMap[i, j] = Tile;
	}

	public GameObject GetStoneTile(int i, int j)
	{
		return StoneMap[i, j];
	}

	public void SetStoneTile(int i, int j, GameObject Tile)
	{
		StoneMap[i, j] = Tile;
	}
}
