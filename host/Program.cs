// The host does Unity's part: it builds the scenes, runs the frames and takes the player's
// commands from standard input, one a line (see the README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Commands
{
	/// <summary>A fresh engine with the scenes registered and scene 0 loaded.</summary>
	public static void Start(string dataPath, int seed)
	{
		Engine.Reset(dataPath, seed);
		Scenes.Register();
		Engine.LoadScene(0);
	}

	public static string Execute(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		switch (words[0])
		{
			case "key": return Key(words.Skip(1).ToArray());
			case "step" when words.Length == 2: Engine.Step(int.Parse(words[1])); return "";
			case "send" when words.Length >= 3: return Send(words[1], words[2], words.Length > 3 ? words[3] : null);
			case "click" when words.Length == 3: return Click(Number(words[1]), Number(words[2]));
			case "show": return Show();
			default: return "Unknown command: " + line + "\n";
		}
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>Holds these keys until the next call; none lets go.</summary>
	public static string Key(params string[] names)
	{
		var keys = new KeyCode[names.Length];
		for (int i = 0; i < names.Length; i++)
			if (!Enum.TryParse(names[i], out keys[i])) return "Unknown key: " + names[i] + "\n";
		Input.SetKeys(keys);
		return "";
	}

	/// <summary>Calls the method on the scene object, active or not, as a UI button or a touch control does.</summary>
	public static string Send(string name, string method, string argument = null)
	{
		GameObject target = Engine.AllObjects().FirstOrDefault(g => g.name == name);
		if (target == null) return "No object " + name + "\n";
		int count = argument == null ? 0 : 1;
		foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
			if (m == null) continue;
			object[] args = count == 0 ? null : new[] { Convert.ChangeType(argument, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
			Engine.Run(script, m, args);
			return "";
		}
		return name + " has no " + method + "\n";
	}

	/// <summary>The mouse: OnMouseDown on the object whose collider holds the point (x, z).</summary>
	public static string Click(float x, float z)
	{
		foreach (GameObject g in Engine.AllObjects().Where(g => g.activeInHierarchy))
			foreach (Collider c in g.GetComponents<Collider>())
				if (c.enabled && c.bounds.Contains(new Vector3(x, c.bounds.center.y, z)))
				{
					g.SendMessage("OnMouseDown");
					return "";
				}
		return "Nothing at " + x + " " + z + "\n";
	}

	// Cells in the order they cover each other: a later kind wins.
	const string Kinds = ".\"-x~S#H+EP";
	static readonly Type[] BonusTypes = { typeof(Star), typeof(Live), typeof(Casca), typeof(Boat), typeof(Lopata), typeof(Clock), typeof(Bomb) };

	static char MapCell(int type) =>
		type >= 1 && type <= 9 ? '#' : type >= 10 && type <= 18 ? 'S' : type >= 19 && type <= 23 ? "~\"x-H"[type - 19] : '.';

	static char Cell(GameObject g)
	{
		Tile tile = g.GetComponent<Tile>();
		if (tile != null) return MapCell(tile.Type);
		switch (g.tag)
		{
			case "MyTank": return 'P';
			case "EnemyTank": return 'E';
			case "Shtab": return 'H';
			case "Bricks": return '#';
			case "Stone": return 'S';
			case "Water": return '~';
			case "Trash": return 'x';
		}
		if (g.name.StartsWith("Ice")) return '-';
		if (g.name.StartsWith("Grass")) return '"';
		return BonusTypes.Any(t => g.GetComponent(t) != null) ? '+' : '.';
	}

	static string Picture(Texture2D texture) =>
		string.IsNullOrEmpty(texture.name) ? texture.width + " x " + texture.height : texture.name;

	/// <summary>The field (row z = 12 on top), then the texts, buttons, toggles, hidden canvases and pictures on screen.</summary>
	public static string Show()
	{
		var field = new char[13, 13];
		for (int i = 0; i < 13; i++)
			for (int j = 0; j < 13; j++) field[i, j] = '.';
		GameObject[] shown = Engine.AllObjects().Where(g => g.activeInHierarchy).ToArray();
		foreach (GameObject g in shown)
		{
			char c = Cell(g);
			int x = (int)Math.Floor(g.transform.position.x), z = (int)Math.Floor(g.transform.position.z);
			if (c != '.' && x >= 0 && x < 13 && z >= 0 && z < 13 && Kinds.IndexOf(c) >= Kinds.IndexOf(field[x, z])) field[x, z] = c;
		}
		var text = new StringBuilder();
		for (int z = 12; z >= 0; z--)
		{
			for (int x = 0; x < 13; x++) text.Append(field[x, z]);
			text.Append('\n');
		}
		foreach (GameObject g in shown)
		{
			foreach (UnityEngine.UI.Text label in g.GetComponents<UnityEngine.UI.Text>())
				if (label.enabled) text.Append(g.name + ": " + label.text + "\n");
			foreach (UnityEngine.UI.Button button in g.GetComponents<UnityEngine.UI.Button>())
				text.Append(g.name + (button.interactable ? ": button\n" : ": not interactable\n"));
			foreach (UnityEngine.UI.Toggle toggle in g.GetComponents<UnityEngine.UI.Toggle>())
				text.Append(g.name + (toggle.isOn ? ": on\n" : ": off\n"));
			foreach (Canvas canvas in g.GetComponents<Canvas>())
				if (!canvas.enabled) text.Append(g.name + ": hidden\n");
			foreach (UnityEngine.UI.Image image in g.GetComponents<UnityEngine.UI.Image>())
				if (image.sprite != null) text.Append(g.name + ": " + Picture(image.sprite.texture) + "\n");
		}
		return text.ToString();
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		Commands.Start(args.Length > 0 ? args[0] : null, Environment.TickCount);
		Engine.Step(1);
		string line;
		while ((line = Console.ReadLine()) != null) Console.Write(Commands.Execute(line));
	}
}
