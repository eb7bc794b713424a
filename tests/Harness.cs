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
