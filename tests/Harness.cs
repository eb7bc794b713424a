using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host afresh (scene 0 loaded, a new data folder) and drives it with its commands.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "tankdestroyer-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest() => Commands.Start(DataFolder, 1);

	public void Dispose()
	{
		Input.SetKeys(new KeyCode[0]);
		if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
	}

	protected static void Step(int frames) => Engine.Step(frames);
	protected static void Send(string name, string method, string argument = null) => Assert.Equal("", Commands.Send(name, method, argument));
	protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
	protected static GameObject Named(string name) => Engine.AllObjects().First(g => g.name == name);
	protected static DataManager Data => Find<DataManager>();
}

public abstract class StageTest : GameTest
{
	/// <summary>Plays a stage from the menu, with these cells of its map changed, until the player's tank stands.</summary>
	protected static Manager Play(int stage, params (int x, int z, int tile)[] cells) => Play(stage, 1, cells);

	protected static Manager Play(int stage, int tank, params (int x, int z, int tile)[] cells)
	{
		Step(1);
		Data.TankLevel = tank;
		Data.PlayerLevel = System.Math.Max(Data.PlayerLevel, stage);
		Send("MainMenu", "Play", stage.ToString());
		foreach (var c in cells) Data.Map[c.x, c.z] = c.tile;
		Step(200);
		return Find<Manager>();
	}

	/// <summary>No more enemies come, and the one on the field goes without being counted.</summary>
	protected static void Quiet()
	{
		Find<EnemyRespown>().NumberTanks = 0;
		foreach (EnemyTank e in UnityEngine.Object.FindObjectsOfType<EnemyTank>()) UnityEngine.Object.Destroy(e.gameObject);
		Step(1);
	}

	/// <summary>An enemy of this prefab (0-3 the tanks, 4-7 the bosses) at a cell, facing down the field.</summary>
	protected static EnemyTank Enemy(int prefab, int x, int z)
	{
		EnemyRespown spawner = Find<EnemyRespown>();
		GameObject original = prefab < 4 ? spawner.Tanks[prefab] : spawner.Boss[prefab - 4];
		return UnityEngine.Object.Instantiate(original, new Vector3(x + 0.5f, 0, z + 0.5f), Quaternion.identity).GetComponent<EnemyTank>();
	}

	protected static int Count(string tag, int x, int z) =>
		GameObject.FindGameObjectsWithTag(tag).Count(g => (int)g.transform.position.x == x && (int)g.transform.position.z == z);

	protected static Tank Player => Find<MyRespown>().MyTank.GetComponent<Tank>();
	protected static Vector3 PlayerAt => Find<MyRespown>().MyTank.transform.position;

	protected static void Hold(int frames, params KeyCode[] keys)
	{
		Input.SetKeys(keys);
		Step(frames);
		Input.SetKeys(new KeyCode[0]);
	}

	protected static string Text(string name) => Named(name).GetComponent<UnityEngine.UI.Text>().text;
}
