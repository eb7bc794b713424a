/*
 * Plays stages frame by frame through the StageTest helpers and checks the game's rules against
 * exact frame counts, positions and piece counts. Play takes a stage, optionally the player's tank
 * type, and cells to override as (x, z, tile); Hold keeps keys down for a number of frames and
 * Step advances frames. Count gives how many pieces of a tag lie in a cell. Each frame is 0.02 s
 * in the stubbed Time, so 50 frames make one second and 500 make ten. Tests that play more than
 * once call Commands.Start between rounds.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Obj = UnityEngine.Object;

public class GameTests : StageTest
{
	[Fact]
	public void LevelStartBuildsTheFieldOneTilePerFrameThenStartsThePlayers()
	{
		Step(1);
		Data.PlayerLevel = 3;
		Send("MainMenu", "Play", "3");
		Step(11);
		Transform world = GameObject.Find("World1(Clone)").transform;
		// Counts the clones parented to the world object, which are the placed tiles.
		int Tiles() => Engine.AllObjects().Count(g => g.transform.parent == world && g.name.EndsWith("(Clone)"));
		// Ten tiles after eleven frames and eleven after twelve: one tile per frame, so the 13 ×
		// 13 field of 169 is complete by frame 200.
		Assert.Equal(10, Tiles());
		Step(1);
		Assert.Equal(11, Tiles());
		Assert.False(Named("Interface").activeSelf);
		Step(188);
		Manager manager = Find<Manager>();
		Assert.Equal(169, Tiles());
		Assert.Equal(2, manager.Live);
		Assert.Equal(20, manager.Enemy); // 20 + 3 / 2, one of them on the field
		Assert.Equal("2", Text("Lives"));
		Assert.Equal("20", Text("Enemies"));
		// The player starts at the centre of cell (4, 0); cell centres sit at whole numbers plus
		// 0.5.
		Assert.Equal(new Vector3(4.5f, 0, 0.5f), PlayerAt);
		Assert.True(Player.Aura.activeSelf);
		Vector3 camera = Named("Camera").transform.position;
		Hold(50, KeyCode.UpArrow);
		Assert.True(Named("Camera").transform.position.z > camera.z);
		Step(500);
		// The spawn shield is gone 500 frames, ten seconds, later.
		Assert.False(Player.Aura.activeSelf);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void TheWorldComesFromTheStage()
	{
		foreach ((int stage, string world) in new[] { (7, "World1"), (8, "World2"), (15, "World3"), (28, "World4"), (34, "World5") })
		{
			Commands.Start(DataFolder, 1);
			Step(1);
			Data.PlayerLevel = 35;
			Send("MainMenu", "Play", stage.ToString());
			Step(3);
			Assert.NotNull(GameObject.Find(world + "(Clone)"));
		}
	}

	[Fact]
	public void DriveTurnsMovesAndStopsAtWallsAndWater()
	{
		// Water (19, as the restart test's Count("Water") shows) at (4, 2) lies straight ahead of
		// the starting cell.
		Play(1, (4, 2, 19));
		Quiet();
		Hold(100, KeyCode.UpArrow);
		// Facing +z reads as a yaw of 180°; the third argument makes xUnit compare both values
		// rounded to one decimal place.
		Assert.Equal(180, Player.transform.eulerAngles.y, 1);
		// The tank stops at z 1.55–1.61, short of the water cell that begins at z = 2.
		Assert.InRange(PlayerAt.z, 1.55f, 1.61f);
		Hold(100, KeyCode.DownArrow);
		Assert.InRange(PlayerAt.z, 0.39f, 0.45f);
		// The on-screen LEFT button, pressed and released through OnPress, steers like the arrow
		// key.
		Send("LEFT", "OnPress", "true");
		Step(50);
		Send("LEFT", "OnPress", "false");
		float x = PlayerAt.x;
		Step(10);
		Assert.InRange(x, 3.4f, 3.5f);
		// No drift on plain ground: ten frames after release x is unchanged, unlike on grass
		// below.
		Assert.Equal(x, PlayerAt.x);
		Assert.Equal(90, Player.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void IceHalvesTheSpeedAndGrassKeepsMomentumBothLeaveTracks()
	{
		// Ice (22) fills the two cells ahead, and tile 20, grass by the test's name, fills the
		// three cells to the left of the start.
		Play(1, (4, 1, 22), (4, 2, 22), (3, 0, 20), (2, 0, 20), (1, 0, 20));
		Quiet();
		Hold(40, KeyCode.UpArrow);
		float start = PlayerAt.z;
		Hold(40, KeyCode.UpArrow);
		// Measured over the second 40 frames only; on ice they cover 0.38–0.44.
		Assert.InRange(PlayerAt.z - start, 0.38f, 0.44f);
		Assert.Contains(Obj.FindObjectsOfType<Sled>(), s => s.name == "Sled(Clone)");
		Hold(80, KeyCode.DownArrow);
		Hold(60, KeyCode.LeftArrow);
		float x = PlayerAt.x;
		Step(10);
		// Momentum: ten frames after the key is released the tank has still moved more than 0.1 to
		// the left.
		Assert.True(PlayerAt.x < x - 0.1f);
		// Ice leaves Sled(Clone) tracks and grass leaves Tre(Clone) ones.
		Assert.Contains(Obj.FindObjectsOfType<Sled>(), s => s.name == "Tre(Clone)");
	}

	[Fact]
	public void ShellBreaksTheBricksItHitsAndThoseBesideIt()
	{
		Play(1, (4, 3, 1));
		Quiet();
		Hold(1, KeyCode.Space);
		Assert.Single(Obj.FindObjectsOfType<Projectile>());
		Step(40);
		// A brick cell starts with 16 pieces and each shell takes 4. The Space key, MyResp's
		// StartFire/EndFire and the FIRE button each fire once, giving 12, 8, then 4.
		Assert.Equal(12, Count("Bricks", 4, 3));
		Assert.Empty(Obj.FindObjectsOfType<Projectile>());
		Send("MyResp", "StartFire");
		Step(1);
		Send("MyResp", "EndFire");
		Step(40);
		Assert.Equal(8, Count("Bricks", 4, 3));
		Send("FIRE", "OnPress", "true");
		Step(1);
		Send("FIRE", "OnPress", "false");
		Step(40);
		Assert.Equal(4, Count("Bricks", 4, 3));
	}

	[Fact]
	public void ShellsAtATimeDependOnTheTankType()
	{
		// Each pair is a tank type and the most shells seen in flight together during 60 frames of
		// holding Space; only type 3 gets four.
		foreach ((int tank, int most) in new[] { (1, 1), (2, 1), (3, 4), (4, 1) })
		{
			Commands.Start(DataFolder, 1);
			Play(1, tank);
			Quiet();
			int seen = 0;
			Input.SetKeys(new[] { KeyCode.Space });
			for (int i = 0; i < 60; i++)
			{
				Step(1);
				seen = System.Math.Max(seen, Obj.FindObjectsOfType<Projectile>().Length);
			}
			Assert.Equal(most, seen);
		}
	}

	[Fact]
	public void StoneBreaksOnlyWithBBAndNonStopShellsGoOnThroughBricks()
	{
		// Stone (10) has 4 pieces in a cell: a type 1 shell leaves them whole, and a type 4 shell
		// breaks some.
		Play(1, 1, (4, 3, 10));
		Quiet();
		Hold(1, KeyCode.Space);
		Step(40);
		Assert.Equal(4, Count("Stone", 4, 3));
		Commands.Start(DataFolder, 1);
		Play(1, 4, (4, 3, 10));
		Quiet();
		Hold(1, KeyCode.Space);
		Step(40);
		Assert.True(Count("Stone", 4, 3) < 4);
		Commands.Start(DataFolder, 1);
		// Type 2 fires over water at (4, 2) and tile 21 at (4, 3). Both brick cells, three apart,
		// must lose pieces from the one shell.
		Play(1, 2, (4, 2, 19), (4, 3, 21), (4, 4, 1), (4, 7, 1));
		Quiet();
		Hold(1, KeyCode.Space);
		Step(60);
		Assert.True(Count("Bricks", 4, 4) < 16 && Count("Bricks", 4, 7) < 16);
	}

	[Fact]
	public void ShellsOfOppositeSidesCancelOut()
	{
		Play(1);
		Quiet();
		// An enemy shell made from the first enemy prefab's gun and marked with SetEnemy sits in
		// the player's column x = 4.5, so the two shells meet head on.
		GameObject enemyShell = Obj.Instantiate(Find<EnemyRespown>().Tanks[0].GetComponentInChildren<Gun>().Projectile, new Vector3(4.5f, 0.5f, 8), Quaternion.identity);
		enemyShell.GetComponent<Projectile>().SetEnemy();
		Hold(1, KeyCode.Space);
		Step(40);
		Assert.Empty(Obj.FindObjectsOfType<Projectile>());
		// The stone at (4, 11), beyond the meeting point, keeps its 4 pieces, so neither shell
		// went on.
		Assert.Equal(4, Count("Stone", 4, 11));
	}
}

public class EnemyTests : StageTest
{
	static EnemyTank[] Enemies => Obj.FindObjectsOfType<EnemyTank>();

	[Fact]
	public void EnemiesComeFromTheThreePointsAtTheStagesPaceAtMostFourAtOnce()
	{
		Manager manager = Play(1);
		var frames = new System.Collections.Generic.List<int>();
		int left = manager.Enemy;
		// 900 frames, 18 s. Enemy falls by one at each appearance, and the frame and place of each
		// one are recorded.
		for (int i = 0; i < 900; i++)
		{
			Step(1);
			if (manager.Enemy == left) continue;
			left = manager.Enemy;
			frames.Add(Engine.Frame);
			Vector3 p = Enemies.Last().transform.position;
			// Spawns are only on the top row, z = 12.5, at the left, centre or right cell.
			Assert.Contains(p.x, new[] { 0.5f, 6.5f, 12.5f });
			Assert.Equal(12.5f, p.z);
		}
		Assert.Equal(3, frames.Count);
		// The gap between appearances is 158–159 frames, about 3.2 s.
		Assert.InRange(frames[1] - frames[0], 158, 159);
		Assert.Equal(4, Enemies.Length);
		Step(1);
		Assert.Equal("16", Text("Enemies"));
	}

	[Fact]
	public void LateStagesSendTheHeaviestTanksAtTheShortestIntervalEveryFourthThenSeventhFlashing()
	{
		Step(1);
		Send("MainMenu", "Play", "1");
		// Data.Stage is overwritten right after the Play message, so the level plays with stage 45
		// in Data.
		Data.Stage = 45;
		Step(180);
		Manager manager = Find<Manager>();
		// Stop keeps the enemies still, so eleven gather in the next 280 frames.
		manager.Stop();
		Find<EnemyRespown>().NumberTanks = 20;
		Step(280);
		EnemyTank[] enemies = Enemies;
		Assert.Equal(11, enemies.Length);
		Assert.All(enemies, e => Assert.Equal(4, e.Type));
		bool[] flashing = enemies.Select(e => e.Body.GetComponent<Renderer>().material.color != Color.white).ToArray();
		// Flashing is a body colour other than white; indices 3 and 10 are the 4th and 11th tanks,
		// seven apart.
		Assert.Equal(new[] { 3, 10 }, Enumerable.Range(0, 11).Where(i => flashing[i]));
	}

	[Fact]
	public void OnStage35EveryTwentiethAppearanceIsABoss()
	{
		Manager manager = Play(35);
		Find<EnemyRespown>().NumberTanks = 30;
		for (int i = 0; i < 2; i++)
		{
			manager.Stop();
			Step(460);
		}
		// After two rounds of Stop and 460 frames, the counter shows ~ and only the 20th tank,
		// index 19, is type 5.
		Assert.Equal("~", Text("Enemies"));
		Assert.Equal(new[] { 19 }, Enumerable.Range(0, Enemies.Length).Where(i => Enemies[i].Type == 5));
	}

	[Fact]
	public void AHitTakesALifeSmokeThenFireThenTheKillCountsForItsType()
	{
		Manager manager = Play(1);
		Quiet();
		EnemyTank enemy = Enemy(2, 4, 6);
		manager.Stop();
		string[] after = { "Smoke(Clone)", "Fire(Clone)" };
		// The two shots drop Live to 2 and then 1, adding smoke and then fire as children. The
		// third destroys the tank, leaving a Crash object and one kill in score slot (1, 3).
		for (int shot = 0; shot < 2; shot++)
		{
			Hold(1, KeyCode.Space);
			Step(50);
			Assert.Equal(2 - shot, enemy.Live);
			Assert.Contains(enemy.GetComponentsInChildren<Transform>(), t => t.name == after[shot]);
		}
		Hold(1, KeyCode.Space);
		Step(50);
		Assert.True(enemy == null);
		Assert.Equal(1, manager.GetScore(1, 3));
		Assert.Contains(Engine.AllObjects(), g => g.name == "Crash(Clone)");
	}

	[Fact]
	public void KillingAFlashingTankSendsTheAircraftWhoseBoxBecomesABonus()
	{
		Manager manager = Play(1);
		Quiet();
		EnemyTank enemy = Enemy(0, 4, 6);
		// SetBonus marks this tank as the flashing one. Killing it brings the aircraft, and its
		// box is on the field 120 frames later.
		enemy.SetBonus();
		manager.Stop();
		Hold(1, KeyCode.Space);
		Step(50);
		Aircraft aircraft = Find<Aircraft>();
		Assert.True(aircraft.Effect.activeSelf);
		Step(120);
		Assert.NotNull(Find<Box>());
		Step(200);
		Assert.False(aircraft.Effect.activeSelf);
		// After 320 more frames the aircraft is back at (-2, 3, -2) with its effect off, and the
		// text view of the field holds a '+'.
		Assert.Equal(new Vector3(-2, 3, -2), aircraft.transform.position);
		Assert.Contains('+', Commands.Show());
	}
}

public class BonusTests : StageTest
{
	static void Pick(Manager manager, System.Type bonus)
	{
		// Puts a copy of the manager's bonus prefab with the given component on the player's cell,
		// then allows two frames for it to be taken.
		GameObject original = manager.Bonus.First(b => b.GetComponent(bonus) != null);
		Obj.Instantiate(original, new Vector3(PlayerAt.x, 0, PlayerAt.z), Quaternion.identity);
		Step(2);
	}

	[Fact]
	public void StarLiveCascaAndClockEachCount500()
	{
		Manager manager = Play(1);
		Quiet();
		Pick(manager, typeof(Star));
		// Star raises the tank from type 1 to 2, and Live raises the lives from 2 to 3.
		Assert.Equal(2, Player.Type);
		Pick(manager, typeof(Live));
		Assert.Equal(3, manager.Live);
		// 510 frames takes the test past the ten-second spawn shield, so Casca's shield can be
		// seen to come back.
		Step(510);
		Assert.False(Player.Aura.activeSelf);
		Pick(manager, typeof(Casca));
		Assert.True(Player.Aura.activeSelf);
		EnemyTank enemy = Enemy(0, 6, 8);
		Pick(manager, typeof(Clock));
		Vector3 stopped = enemy.transform.position;
		// The Clock holds the enemy for at least 490 frames and ends by 510, about ten seconds.
		// Casca's shield, taken two frames earlier, is gone by then too, and slot (1, 6) has
		// counted all four bonuses.
		Step(490);
		Assert.Equal(stopped, enemy.transform.position);
		Assert.True(manager.IsStop());
		Step(20);
		Assert.False(manager.IsStop());
		Assert.False(Player.Aura.activeSelf);
		Assert.Equal(4, manager.GetScore(1, 6));
	}

	[Fact]
	public void BoatCrossesWaterAndIsKeptWhileOnIt()
	{
		Manager manager = Play(1, (4, 2, 19), (4, 3, 19));
		Quiet();
		Pick(manager, typeof(Boat));
		Assert.True(Player.Boat.GetComponent<MeshRenderer>().enabled);
		Hold(130, KeyCode.UpArrow);
		// With the boat the tank drives onto the water as far as cell z = 3. The boat stays shown
		// for 600 more frames while the tank is there, and is hidden a frame after the tank
		// leaves.
		Assert.Equal(3, (int)PlayerAt.z);
		Step(600);
		Assert.True(Player.Boat.GetComponent<MeshRenderer>().enabled);
		Hold(100, KeyCode.UpArrow);
		Step(1);
		Assert.False(Player.Boat.GetComponent<MeshRenderer>().enabled);
		Hold(150, KeyCode.DownArrow);
		// Back down without the boat, the tank stops at 4.4–4.45, short of the water cell that
		// ends at z = 4.
		Assert.InRange(PlayerAt.z, 4.4f, 4.45f);
	}

	[Fact]
	public void LopataTurnsTheHQsBricksToStoneForTenSeconds()
	{
		Manager manager = Play(1);
		Quiet();
		Pick(manager, typeof(Lopata));
		Step(1);
		foreach ((int x, int z) in new[] { (5, 0), (5, 1), (6, 1), (7, 1), (7, 0) })
			Assert.Equal((4, 0), (Count("Stone", x, z), Count("Bricks", x, z)));
		Step(500);
		Assert.Equal((0, 16), (Count("Stone", 6, 1), Count("Bricks", 6, 1)));
	}

	[Fact]
	public void BombExplodesEveryEnemyUncounted()
	{
		Manager manager = Play(1);
		Quiet();
		Enemy(0, 2, 8);
		Enemy(2, 9, 10);
		Pick(manager, typeof(Bomb));
		Step(1);
		Assert.Empty(Obj.FindObjectsOfType<EnemyTank>());
		// Both enemies vanish at once, and neither kill slot (1, 1) nor (1, 3) counts; slot (1, 6)
		// counts the bonus.
		Assert.Equal((0, 0, 1), (manager.GetScore(1, 1), manager.GetScore(1, 3), manager.GetScore(1, 6)));
	}
}

public class EndTests : StageTest
{
	static void Shoot(int x, int z)
	{
		// Makes an enemy shell from the first enemy prefab's gun and places it at the centre of
		// cell (x, z), half a unit up.
		GameObject shell = Obj.Instantiate(Find<EnemyRespown>().Tanks[0].GetComponentInChildren<Gun>().Projectile, new Vector3(x + 0.5f, 0.5f, z + 0.5f), Quaternion.identity);
		shell.GetComponent<Projectile>().SetEnemy();
	}

	[Fact]
	public void AnEnemyShellDestroysTheUnshieldedPlayerWhoComesBackAsAShieldedTypeOne()
	{
		Manager manager = Play(1, 3);
		Quiet();
		Shoot(4, 4);
		// The first shell arrives while the spawn shield is up, so the type 3 tank survives. After
		// 500 frames the shield is gone and the second shell costs a life; 30 frames later the
		// tank is back as type 1 with a new shield.
		Step(40);
		Assert.Equal(3, Player.Type);
		Step(500);
		Shoot(4, 4);
		Step(40);
		Assert.Equal(1, manager.Live);
		Assert.Equal("1", Text("Lives"));
		Step(30);
		Assert.Equal((1, true), (Player.Type, Player.Aura.activeSelf));
	}

	[Fact]
	public void AShellInTheHQEndsTheGameTheSphereDestroysEveryTank()
	{
		// Clearing (6, 1) and (6, 2) opens a straight line from the shell at (6, 3) down to the
		// HQ.
		Manager manager = Play(1, (6, 1, 0), (6, 2, 0));
		Quiet();
		EnemyTank enemy = Enemy(0, 9, 3);
		manager.Stop();
		Shoot(6, 3);
		Step(30);
		// Game over is set within 30 frames and a Destroyer appears. The GameOver panel waits
		// until both tanks are gone 30 frames on, and the text view shows GAME OVER 20 frames
		// after that.
		Assert.True(manager.IsGameOver());
		Assert.NotNull(Find<Destroyer>());
		Assert.False(Named("GameOver").activeSelf);
		Step(30);
		Assert.True(enemy == null && Find<MyRespown>().MyTank == null);
		Step(20);
		Assert.Contains("GAME OVER", Commands.Show());
	}

	[Fact]
	public void ShellsOnTheHQsBricksSoundTheAlarmForThreeSeconds()
	{
		Play(1);
		Quiet();
		Shoot(7, 3);
		Step(30);
		// The object tagged Shtab carries the alarm. A shell at (7, 3) sets it off, and 150
		// frames, three seconds, later it has stopped.
		AudioSource alarm = GameObject.FindGameObjectWithTag("Shtab").GetComponent<AudioSource>();
		Assert.True(alarm.isPlaying);
		Step(150);
		Assert.False(alarm.isPlaying);
	}

	[Fact]
	public void NoLivesLeftIsGameOverButOnStage35ItIsAWin()
	{
		Manager manager = Play(1);
		Quiet();
		manager.Live = 1;
		// The spawn shield is gone after 500 frames, so with one life left a single shell ends the
		// game. On stage 35 the same GameOver counts as a win, with no next stage.
		Step(500);
		Shoot(4, 4);
		Step(100);
		Assert.True(manager.IsGameOver());
		Assert.True(Named("GameOver").activeSelf);
		Commands.Start(DataFolder, 1);
		manager = Play(35);
		manager.GameOver();
		Step(60);
		Assert.True(manager.IsWin());
		Assert.Equal("STAGE 35", Text("Stage"));
		Assert.Contains("Next: not interactable", Commands.Show());
	}
}

public class WinTests : StageTest
{
	[Fact]
	public void WinCountsKillsAndPointsUpReportsTheTotalUnlocksTheAchievementThenAnAd()
	{
		PlayerPrefs.SetFloat("AdPeriod", 1);
		Manager manager = Play(34);
		Quiet();
		Enemy(0, 4, 6);
		manager.Stop();
		Hold(1, KeyCode.Space);
		Step(50);
		// Setting Enemy to 0 after the one kill brings the win; 51 frames later the win screen
		// shows the stage.
		manager.Enemy = 0;
		Step(51);
		Assert.Equal("STAGE 34", Text("Stage"));
		// The win's one-second wait was started once, and it is over.
		var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance;
		// Both flag sets are needed, because routines is a static field of Engine and routine is
		// an instance field of each entry.
		var routines = (System.Collections.IList)typeof(Engine).GetField("routines", flags).GetValue(null);
		Assert.DoesNotContain(routines.Cast<object>(), c => c.GetType().GetField("routine", flags).GetValue(c).GetType().Name.Contains("YW"));
		// AdPeriod was saved as 1 before play. The ad is not shown as the win screen opens, only
		// once the tally ends 60 frames later.
		Assert.False(Data.AdIsShow());
		Step(60);
		// One kill of 100 points gives kills 1, points 100 and total 100. The same 100 goes to the
		// leaderboard, and achievement_complete reaches 100.
		Assert.Equal(("1", "100", "100"), (Text("Kills1_1"), Text("Points1_1"), Text("Total1")));
		var games = GooglePlayGames.PlayGamesPlatform.Instance;
		Assert.Equal(new long[] { 100 }, games.Scores[GPGSIds.leaderboard_ochki]);
		Assert.Equal(100, games.Progress[GPGSIds.achievement_complete]);
		Assert.True(Data.AdIsShow());
	}

	[Fact]
	public void OnBossStagesTheBossComesLastItsArmourTurnsShellsBackCrushesBricksAndItsKillWins()
	{
		Manager manager = Play(7, (5, 2, 0), (6, 2, 0), (7, 2, 0), (8, 2, 0));
		Quiet();
		// On boss stage 7, setting Enemy to 0 brings the boss, type 5, within 30 frames.
		manager.Enemy = 0;
		Step(30);
		EnemyTank boss = Find<EnemyTank>();
		Assert.Equal(5, boss.Type);
		manager.Stop();
		// The boss faces yaw 0 at (4.5, 4.5), in the player's column. The player's shell comes
		// back as an enemy one with negative Speed.
		boss.transform.eulerAngles = Vector3.zero;
		boss.transform.position = new Vector3(4.5f, 0, 4.5f);
		Hold(1, KeyCode.Space);
		Step(30);
		Projectile shell = Find<Projectile>();
		Assert.True(shell.isEnemy() && shell.Speed < 0);
		// Placed just above a new brick cell at (9, 7), the boss crushes 4 of its 16 pieces within
		// three frames.
		boss.transform.position = new Vector3(9.5f, 0, 8.6f);
		manager.NewTile(9, 7, 1);
		Step(3);
		Assert.Equal(12, Count("Bricks", 9, 7));
		Hold(90, KeyCode.UpArrow);
		// The boss is lined up at x 7.5 on the player's row. Six shots turning right destroy it
		// and change its body's mesh vertices; slot (1, 5) counts the kill, and the stage 7 win
		// gives achievement_bronze.
		boss.transform.position = new Vector3(7.5f, 0, PlayerAt.z);
		Vector3[] before = boss.Body.GetComponent<MeshFilter>().sharedMesh.vertices;
		for (int shot = 0; shot < 6; shot++)
		{
			Hold(1, KeyCode.RightArrow, KeyCode.Space);
			Step(30);
		}
		Assert.True(boss == null);
		Assert.NotEqual(before, boss.Body.GetComponent<MeshFilter>().mesh.vertices);
		Assert.Equal(1, manager.GetScore(1, 5));
		Step(60);
		Assert.Equal("STAGE 7", Text("Stage"));
		Assert.Equal(100, GooglePlayGames.PlayGamesPlatform.Instance.Progress[GPGSIds.achievement_bronze]);
	}
}

public class SessionTests : StageTest
{
	static int[,] MapFile(int stage)
	{
		// Stage maps are 13 lines of 13 space-separated numbers; line z, position x goes to map[x,
		// z].
		string[] lines = System.IO.File.ReadAllLines(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", stage + ".txt"));
		var map = new int[13, 13];
		for (int z = 0; z < 13; z++)
			for (int x = 0; x < 13; x++) map[x, z] = int.Parse(lines[z].Split(' ')[x]);
		return map;
	}

	[Fact]
	public void NextStageIsSavedWithTheMenuWhenNewlyReachedElseItsMapPlays()
	{
		Play(1, 2);
		Quiet();
		Send("Manager", "NextLevel");
		// Tank type 2 on stage 1: NextLevel shows LoadProgress at once. Since stage 2 is newly
		// reached, the game returns to the menu with PlayerLevel, TankLevel and StartLive saved as
		// 2.
		Assert.True(Named("LoadProgress").activeSelf);
		Step(2);
		Assert.NotNull(Find<MainMenu>());
		Assert.Equal((2, 2, 2), (PlayerPrefs.GetInt("PlayerLevel"), PlayerPrefs.GetInt("TankLevel"), PlayerPrefs.GetInt("StartLive")));
		Send("MainMenu", "Play", "1");
		Step(200);
		// Cell (4, 4) is altered so the check below shows that replaying NextLevel loads stage 2's
		// file into Data.Map and a new Manager, rather than the menu.
		Data.Map[4, 4] = 19;
		Manager first = Find<Manager>();
		Send("Manager", "NextLevel");
		Step(3);
		Assert.Equal(2, Data.Stage);
		Assert.Equal(MapFile(2), Data.Map);
		Assert.NotSame(first, Find<Manager>());
	}

	[Fact]
	public void RestartReplaysTheMapSaveKeepsTankAndLivesExitGoesToTheMenu()
	{
		Manager manager = Play(1, (4, 3, 19));
		Quiet();
		Send("Manager", "Restart");
		// Restart shows 9% at once. 200 frames later a new Manager plays the same map, water at
		// (4, 3) included.
		Assert.Equal("9%", Text("Percent"));
		Step(200);
		Assert.NotSame(manager, Find<Manager>());
		Assert.Equal(1, Count("Water", 4, 3));
		manager = Find<Manager>();
		manager.Live = 4;
		Send("Manager", "SaveGame");
		// SaveGame stores stage 2 and TankLevel 1, and stores the Live set just above, 4, as
		// StartLive.
		Assert.Equal((2, 2, 1, 4), (Data.Stage, PlayerPrefs.GetInt("PlayerLevel"), PlayerPrefs.GetInt("TankLevel"), PlayerPrefs.GetInt("StartLive")));
		Send("Manager", "ExitGame");
		Step(2);
		Assert.NotNull(Find<MainMenu>());
		Assert.Null(Find<Manager>());
	}

	[Fact]
	public void PauseFreezesTheGameAndItsMusicTheSameAgainResumesBoth()
	{
		Play(1);
		Quiet();
		AudioSource music = Named("MyResp").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Send("Pause", "SetPause");
		Vector3 at = PlayerAt;
		Hold(20, KeyCode.UpArrow);
		// Pause sets timeScale to 0. The stubbed deltaTime, 0.02 × timeScale, is then 0, so the
		// held key moves nothing, and the music stops; a second SetPause restores both.
		Assert.Equal((0f, false, at), (Time.timeScale, music.isPlaying, PlayerAt));
		Send("Pause", "SetPause");
		Hold(20, KeyCode.UpArrow);
		Assert.Equal((1f, true), (Time.timeScale, music.isPlaying));
		Assert.NotEqual(at, PlayerAt);
	}

	[Fact]
	public void ShareOpensTheAddressWithTheScore()
	{
		Manager manager = Play(1);
		manager.SetScore(1, 2);
		Send("Manager", "ShareFB");
		// SetScore(1, 2) shows as 200 points in both texts, with spaces as '+' and '#' as %23.
		Assert.StartsWith("http://www.facebook.com/dialog/feed?app_id=", Application.lastOpenedURL);
		Assert.Contains("&description=My+result+is+200+points", Application.lastOpenedURL);
		Send("Manager", "ShareTW");
		Assert.StartsWith("http://twitter.com/intent/tweet?text=My+result+is+200+points+in+%23TankDestroyerGame", Application.lastOpenedURL);
	}

	[Fact]
	public void WeightsSpreadFromACellLessOverBricksNotIntoStoneOrWaterNorOffTheField()
	{
		Manager manager = Play(1, (5, 3, 19));
		manager.SetVes(20, 4, 2);
		// From 20 at (4, 2) the weight spreads as 15 into (4, 3) and (5, 2) and 12 into (3, 2). It
		// gives 0 into (6, 2) and into the water at (5, 3).
		Assert.Equal((20, 15, 12, 15, 0, 0), (manager.GetVes(4, 2), manager.GetVes(4, 3), manager.GetVes(3, 2), manager.GetVes(5, 2), manager.GetVes(6, 2), manager.GetVes(5, 3)));
		// Reads outside the 13 × 13 field give 0 rather than failing.
		Assert.Equal((0, 0, 0, 0), (manager.GetVes(-1, 2), manager.GetVes(13, 2), manager.GetVes(4, -1), manager.GetVes(4, 13)));
	}

	[Fact]
	public void FacesShowTowardEmptyCellsAndFollowWhenANeighbourGoes()
	{
		Play(1, (4, 2, 1), (3, 2, 0), (8, 2, 10), (8, 3, 0));
		Quiet();
		bool Shown(GameObject g, int face) => (g.GetComponent<Bricks>()?.S ?? g.GetComponent<Stone>().S)[face].GetComponent<MeshRenderer>().enabled;
		GameObject At(string tag, float x, float z) => GameObject.FindGameObjectsWithTag(tag).First(g => g.transform.position.x == x && g.transform.position.z == z);
		// Brick pieces sit at quarter offsets, .125 to .875, 16 to a cell; stone pieces sit at .25
		// and .75, 4 to a cell. Face 0 shows once the piece on its +x side is destroyed.
		GameObject corner = At("Bricks", 4.125f, 2.125f), stone = At("Stone", 8.25f, 2.75f);
		Assert.Equal((true, false, true, false), (Shown(corner, 2), Shown(corner, 0), Shown(corner, 1), Shown(corner, 3)));
		Assert.Equal((true, false, false, true), (Shown(stone, 2), Shown(stone, 0), Shown(stone, 1), Shown(stone, 3)));
		Obj.Destroy(At("Bricks", 4.375f, 2.125f));
		Obj.Destroy(At("Stone", 8.75f, 2.75f));
		Step(2);
		Assert.True(Shown(corner, 0) && Shown(stone, 0));
		GameObject[] ground = Engine.AllObjects().Where(g => g.GetComponent<GroundTile>() != null).ToArray();
		// The ground tile for cell (x, z) is found at (x + 1, z + 1).
		bool Edge(int x, int z, int s) => ground.First(g => g.transform.position.x == x + 1 && g.transform.position.z == z + 1).GetComponent<GroundTile>().S[s].GetComponent<MeshRenderer>().enabled;
		Assert.Equal((true, false, true, false), (Edge(2, 0, 4), Edge(2, 0, 0), Edge(2, 2, 3), Edge(2, 0, 3)));
		Assert.Equal((true, false, true), (Edge(6, 0, 0), Edge(6, 0, 4), Edge(6, 1, 7)));
	}

	[Fact]
	public void HoldingSSavesScreenshotsAtFourTimesTheScreen()
	{
		Step(1);
		Hold(2, KeyCode.S);
		var shot = new Texture2D(1, 1);
		shot.LoadImage(System.IO.File.ReadAllBytes(System.IO.Path.Combine(DataFolder, "screen2.png")));
		// Holding S for two frames writes screen2.png, and 1280 × 960 is the stub screen's 320 ×
		// 240 times four.
		Assert.Equal((1280, 960), (shot.width, shot.height));
	}
}
