// The three scenes, built as Unity's editor would have saved them, from plain placeholder objects
// (no art: empty renderers) carrying the real scripts of src/.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	// The values the scripts leave to the scene, in one place.
	static readonly float[] PlayerSpeed = { 1f, 1.3f, 1.3f, 1.5f };
	static readonly float[] PlayerReload = { 0.5f, 0.5f, 0.25f, 0.5f };
	const int PlayerWithTT = 4;
	static readonly int[] EnemyLives = { 1, 1, 3, 2 };
	static readonly float[] EnemySpeed = { 1f, 1.6f, 0.8f, 1f };
	const int EnemyWithBoat = 4;
	const int BossLives = 6;
	const float TankSize = 0.8f;

	public static void Register()
	{
		Engine.RegisterScene(0, Menu);
		Engine.RegisterScene(1, Game);
		Engine.RegisterScene(2, Editor);
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0, float z = 0, string tag = "Untagged", bool active = true)
	{
		var g = new GameObject(name) { tag = tag };
		if (parent != null) g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, 0, z);
		g.SetActive(active);
		return g;
	}

	static BoxCollider Box(GameObject g, float sx, float sz, bool trigger = false, float cx = 0, float cz = 0)
	{
		var box = g.AddComponent<BoxCollider>();
		box.center = new Vector3(cx, 0.5f, cz);
		box.size = new Vector3(sx, 1, sz);
		box.isTrigger = trigger;
		return box;
	}

	static GameObject Effect(string name) => Engine.Prefab(Obj(name));

	static Text Label(string name, Transform parent, string text = "")
	{
		var t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static GameObject[] Faces(Transform parent, int n)
	{
		var faces = new GameObject[n];
		for (int i = 0; i < n; i++)
		{
			faces[i] = Obj("Face" + i, parent);
			faces[i].AddComponent<MeshRenderer>().enabled = false;
		}
		return faces;
	}

	static void Set(object target, string field, object value) => target.GetType().GetField(field).SetValue(target, value);

	// Scene 0: the main menu.
	static void Menu()
	{
		GameObject data = Obj("DataManager");
		DataManager dataManager = data.AddComponent<DataManager>();
		dataManager.GA = data.AddComponent<GoogleAnalyticsV3>();
		dataManager.RatingButton = Obj("RatingButton");
		dataManager.RatingButton.AddComponent<Button>();
		Obj("MainMenu").AddComponent<MainMenu>();
		foreach (string level in new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" })
		{
			GameObject toggle = Obj(level);
			Set(toggle.AddComponent<GLevel>(), level, true);
			toggle.AddComponent<Toggle>();
		}
		GameObject giftiz = Obj("Giftiz");
		GPGSButton button = giftiz.AddComponent<GPGSButton>();
		button.Giftiz = true;
		button.Invisible = Obj("Invisible", giftiz.transform);
		button.Naked = Obj("Naked", giftiz.transform);
		button.Badge = Obj("Badge", giftiz.transform);
		button.Warning = Obj("Warning", giftiz.transform);
		GameObject canvas = Obj("Canvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<IsEnabled>();
	}

	// Scene 1: the game.
	static void Game()
	{
		GameObject managerObject = Obj("Manager");
		Manager manager = managerObject.AddComponent<Manager>();
		managerObject.AddComponent<AudioSource>();
		managerObject.AddComponent<QualityController>();
		for (int w = 0; w < 5; w++) manager.Worlds[w] = World(w);
		manager.Tiles = GameTiles();
		manager.Bonus = Bonuses();

		GameObject destroyer = Obj("Destroyer", null, 6.5f, 0.5f);
		var sphere = destroyer.AddComponent<SphereCollider>();
		sphere.center = new Vector3(0, 0.5f, 0);
		sphere.isTrigger = true;
		destroyer.AddComponent<Destroyer>();
		manager.Destroyer = Engine.Prefab(destroyer);

		manager.gOMenu = Obj("GameOver", null, 0, 0, "Untagged", false);
		manager.gOMenu.AddComponent<Text>().text = "GAME OVER";
		manager.YWin = WinPanel();
		manager.LoadProgress = Obj("LoadProgress");
		manager.Percent = Label("Percent", manager.LoadProgress.transform).gameObject;

		manager.MyResp = Obj("MyResp", null, 0, 0, "Untagged", false);
		MyRespown myRespown = manager.MyResp.AddComponent<MyRespown>();
		manager.MyResp.AddComponent<FireControl>();
		manager.MyResp.AddComponent<AudioSource>();
		myRespown.RespownPoint = SpawnPoint(manager.MyResp.transform, 4, 0, 180);
		myRespown.Tanks = PlayerTanks();

		manager.EResp = Obj("EResp", null, 0, 0, "Untagged", false);
		EnemyRespown enemyRespown = manager.EResp.AddComponent<EnemyRespown>();
		enemyRespown.RespownPoint = new[] { SpawnPoint(manager.EResp.transform, 0, 12, 0), SpawnPoint(manager.EResp.transform, 6, 12, 0), SpawnPoint(manager.EResp.transform, 12, 12, 0) };
		for (int t = 1; t <= 4; t++)
		{
			enemyRespown.Tanks[t - 1] = EnemyTank("EnemyTank" + t, t, EnemyLives[t - 1], EnemySpeed[t - 1], t == EnemyWithBoat);
			enemyRespown.Boss[t - 1] = Boss(t);
		}

		manager.Interface = Obj("Interface", null, 0, 0, "Untagged", false);
		Set(Label("Lives", manager.Interface.transform).gameObject.AddComponent<LabelText>(), "Live", true);
		Set(Label("Enemies", manager.Interface.transform).gameObject.AddComponent<LabelText>(), "Enemy", true);
		Obj("Pause", manager.Interface.transform).AddComponent<Pause>();
		foreach (string direction in new[] { "UP", "RIGHT", "DOWN", "LEFT", "FIRE" })
		{
			JoisticButton stick = Obj(direction, manager.Interface.transform).AddComponent<JoisticButton>();
			Set(stick, direction, true);
			stick.MyRespown = manager.MyResp;
		}

		manager.BonusAircraft = Aircraft();
		for (int y = 0; y < 13; y++)
		{
			iTweenPath path = Obj("L" + (y + 1)).AddComponent<iTweenPath>();
			path.pathName = "L" + (y + 1);
			path.nodes = new List<Vector3> { new Vector3(-2, 3, y + 0.5f), new Vector3(15, 3, y + 0.5f) };
		}

		GameObject camera = Obj("Camera");
		camera.transform.position = new Vector3(6.5f, 12, -4);
		camera.transform.eulerAngles = new Vector3(60, 0, 0);
		camera.AddComponent<CameraMove>().myRespown = myRespown;
	}

	/// <summary>The four walls round the field and the 13 x 13 ground, three kinds of ground in blocks.</summary>
	static GameObject World(int w)
	{
		GameObject world = Obj("World" + (w + 1));
		Box(Obj("Wall", world.transform, -0.5f, 6.5f), 1, 15);
		Box(Obj("Wall", world.transform, 13.5f, 6.5f), 1, 15);
		Box(Obj("Wall", world.transform, 6.5f, -0.5f), 15, 1);
		Box(Obj("Wall", world.transform, 6.5f, 13.5f), 15, 1);
		string[] kinds = { "Pesok", "Ice", "Untagged" };
		for (int i = 0; i < 13; i++)
			for (int j = 0; j < 13; j++)
			{
				GameObject ground = Obj("Ground", world.transform, i + 1, j + 1, kinds[(i / 3 + j / 3 + w) % 3]);
				ground.AddComponent<GroundTile>().S = Faces(ground.transform, 8);
			}
		return Engine.Prefab(world);
	}

	/// <summary>Tile n is built at cell (i, j) and covers x i..i+1, z j..j+1.</summary>
	static GameObject[] GameTiles()
	{
		var tiles = new GameObject[25];
		tiles[0] = Effect("Empty");
		GameObject bricksCrash = Effect("BricksCrash");
		bricksCrash.SetActive(false);
		GameObject stoneCrash = Effect("StoneCrash");
		for (int n = 1; n <= 9; n++) tiles[n] = Pieces("Bricks" + n, "Bricks", 4, typeof(Bricks), "BricksCrash", bricksCrash, 4);
		for (int n = 10; n <= 18; n++) tiles[n] = Pieces("Stones" + (n - 9), "Stone", 2, typeof(Stone), "StoneCrash", stoneCrash, 6);
		tiles[19] = Engine.Prefab(Obj("Water", null, 0, 0, "Water"));
		Box(tiles[19], 1, 1, false, 0.5f, 0.5f);
		tiles[20] = Effect("Grass");
		tiles[21] = Effect("Unused");
		tiles[22] = Effect("Ice");
		tiles[23] = Engine.Prefab(Obj("HQ", null, 0, 0, "Shtab"));
		Box(tiles[23], 1, 1, false, 0.5f, 0.5f);
		tiles[23].AddComponent<AudioSource>().playOnAwake = false;
		tiles[24] = Engine.Prefab(Obj("Trash", null, 0, 0, "Trash"));
		Box(tiles[24], 1, 1, false, 0.5f, 0.5f);
		return tiles;
	}

	/// <summary>A cell of across x across pieces, each with its script, its crash effect and its faces.</summary>
	static GameObject Pieces(string name, string tag, int across, System.Type script, string crashField, GameObject crash, int faces)
	{
		GameObject cell = Obj(name);
		float size = 1f / across;
		for (int a = 0; a < across; a++)
			for (int b = 0; b < across; b++)
			{
				GameObject piece = Obj(tag, cell.transform, size * (a + 0.5f), size * (b + 0.5f), tag);
				Box(piece, size, size);
				Component c = piece.AddComponent(script);
				Set(c, crashField, crash);
				Set(c, "S", Faces(piece.transform, faces));
			}
		return Engine.Prefab(cell);
	}

	static GameObject[] Bonuses()
	{
		var types = new[] { typeof(Star), typeof(Live), typeof(Casca), typeof(Boat), typeof(Lopata), typeof(Clock), typeof(Bomb) };
		var bonus = new GameObject[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			bonus[i] = Engine.Prefab(Obj("Bonus" + types[i].Name));
			Box(bonus[i], 0.8f, 0.8f, true);
			bonus[i].AddComponent(types[i]);
			bonus[i].AddComponent<rot>();
		}
		return bonus;
	}

	static Win WinPanel()
	{
		GameObject panel = Obj("Win", null, 0, 0, "Untagged", false);
		Win win = panel.AddComponent<Win>();
		for (int p = 1; p <= 2; p++)
			for (int t = 1; t <= 6; t++)
			{
				win.ScoreText[t - 1 + (p - 1) * 6] = Label("Kills" + p + "_" + t, panel.transform);
				win.Score1Text[t - 1 + (p - 1) * 6] = Label("Points" + p + "_" + t, panel.transform);
			}
		win.StageText = Label("Stage", panel.transform);
		win.scoreAll[0] = Label("Total1", panel.transform);
		win.scoreAll[1] = Label("Total2", panel.transform);
		GameObject next = Obj("Next", panel.transform);
		next.AddComponent<Button>();
		next.AddComponent<DesabledButton>();
		return win;
	}

	static GameObject SpawnPoint(Transform parent, int i, int j, float turn)
	{
		GameObject point = Obj("RespownPoint", parent, i + 0.5f, j + 0.5f);
		point.transform.eulerAngles = new Vector3(0, turn, 0);
		Obj("Particles", point.transform).AddComponent<ParticleSystem>();
		return point;
	}

	static GameObject Shell(string name, bool bb, bool nonStop)
	{
		GameObject shell = Obj(name, null, 0, 0, "Projectile");
		shell.AddComponent<Rigidbody>();
		BoxCollider box = shell.AddComponent<BoxCollider>();
		box.size = new Vector3(0.1f, 0.1f, 0.1f);
		Projectile projectile = shell.AddComponent<Projectile>();
		projectile.BB = bb;
		projectile.NonStop = nonStop;
		projectile.Explosion = Effect("Explosion");
		projectile.BCrasher = Obj("BCrasher", shell.transform);
		BoxCollider reach = projectile.BCrasher.AddComponent<BoxCollider>();
		reach.size = new Vector3(0.6f, 0.5f, 0.3f);
		reach.isTrigger = true;
		projectile.BCrasher.AddComponent<BCrasher>();
		return Engine.Prefab(shell);
	}

	static Gun AddGun(GameObject tank, GameObject shell, float reload, bool enemy)
	{
		GameObject gunObject = Obj("Gun", tank.transform);
		gunObject.transform.localPosition = new Vector3(0, 0.5f, -0.5f);
		gunObject.AddComponent<AudioSource>();
		Gun gun = gunObject.AddComponent<Gun>();
		gun.Projectile = shell;
		gun.time = reload;
		gun.Enemy = enemy;
		return gun;
	}

	static GameObject Track(string name)
	{
		GameObject track = Obj(name);
		track.AddComponent<SpriteRenderer>();
		track.AddComponent<Sled>();
		return Engine.Prefab(track);
	}

	static GameObject TankBody(string name, string tag)
	{
		GameObject tank = Obj(name, null, 0, 0, tag);
		tank.AddComponent<Rigidbody>();
		Box(tank, TankSize, TankSize);
		tank.AddComponent<AudioSource>();
		return tank;
	}

	static GameObject[] PlayerTanks()
	{
		GameObject[] shells = { Shell("Shell", false, false), Shell("ShellNonStop", false, true), Shell("Shell", false, false), Shell("ShellBB", true, false) };
		GameObject crash = Effect("Crash"), sled = Track("Sled"), tre = Track("Tre");
		var tanks = new GameObject[4];
		for (int t = 4; t >= 1; t--)
		{
			GameObject body = TankBody("PlayerTank" + t, "MyTank");
			Tank tank = body.AddComponent<Tank>();
			tank.Type = t;
			tank.Speed = PlayerSpeed[t - 1];
			tank.TT = t == PlayerWithTT;
			tank.LevelUpTank = t < 4 ? tanks[t] : null;
			tank.Aura = Obj("Aura", body.transform, 0, 0, "Untagged", false);
			tank.Boat = Obj("Boat", body.transform);
			tank.Boat.AddComponent<MeshRenderer>().enabled = false;
			tank.Crash = crash;
			tank.Sled = sled;
			tank.Tre = tre;
			AddGun(body, shells[t - 1], PlayerReload[t - 1], false);
			tanks[t - 1] = Engine.Prefab(body);
		}
		return tanks;
	}

	static EnemyTank EnemyScript(GameObject body, int type, int lives, float speed, bool boat)
	{
		EnemyTank enemy = body.AddComponent<EnemyTank>();
		enemy.Type = type;
		enemy.Live = lives;
		enemy.Speed = speed;
		enemy.boat = boat;
		enemy.Body = Obj("Body", body.transform);
		enemy.Body.AddComponent<MeshRenderer>();
		enemy.Crash = Effect("Crash");
		enemy.Smoke = Effect("Smoke");
		enemy.Fire = Effect("Fire");
		enemy.Sled = Track("Sled");
		enemy.Tre = Track("Tre");
		AddGun(body, Shell("EnemyShell", false, false), 1, true);
		return enemy;
	}

	static GameObject EnemyTank(string name, int type, int lives, float speed, bool boat)
	{
		GameObject body = TankBody(name, "EnemyTank");
		EnemyScript(body, type, lives, speed, boat);
		return Engine.Prefab(body);
	}

	/// <summary>Type 5: armour in front that turns shells back, a mesh that dents where it is hit.</summary>
	static GameObject Boss(int n)
	{
		GameObject body = TankBody("Boss" + n, "EnemyTank");
		EnemyTank enemy = EnemyScript(body, 5, BossLives, 0.8f, false);
		GameObject armour = Obj("Armour", body.transform, 0, -0.55f);
		Box(armour, TankSize, 0.3f, true);
		armour.AddComponent<Armore>();
		Deformate dents = body.AddComponent<Deformate>();
		dents.MeshObject = enemy.Body;
		enemy.Body.AddComponent<MeshFilter>().sharedMesh = BoxMesh(TankSize / 2, 4);
		return Engine.Prefab(body);
	}

	/// <summary>A box's surface as a grid of n x n squares a face, centred on (0, 0.5, 0).</summary>
	static Mesh BoxMesh(float half, int n)
	{
		var vertices = new List<Vector3>();
		var triangles = new List<int>();
		Vector3[] normals = { Vector3.right, -Vector3.right, Vector3.up, -Vector3.up, Vector3.forward, Vector3.back };
		foreach (Vector3 normal in normals)
		{
			Vector3 u = Mathf.Abs(normal.y) > 0 ? Vector3.right : Vector3.up, v = Vector3.Cross(normal, u);
			int first = vertices.Count;
			for (int a = 0; a <= n; a++)
				for (int b = 0; b <= n; b++)
					vertices.Add(new Vector3(0, 0.5f, 0) + (normal + u * (2f * a / n - 1) + v * (2f * b / n - 1)) * half);
			for (int a = 0; a < n; a++)
				for (int b = 0; b < n; b++)
				{
					int k = first + a * (n + 1) + b;
					triangles.AddRange(new[] { k, k + 1, k + n + 1, k + 1, k + n + 2, k + n + 1 });
				}
		}
		var mesh = new Mesh { name = "Body", vertices = vertices.ToArray(), triangles = triangles.ToArray() };
		mesh.RecalculateBounds();
		return mesh;
	}

	static Aircraft Aircraft()
	{
		GameObject start = Obj("BAStart");
		start.transform.position = new Vector3(-2, 3, -2);
		GameObject plane = Obj("BonusAircraft");
		plane.transform.position = start.transform.position;
		Aircraft aircraft = plane.AddComponent<Aircraft>();
		aircraft.BAStart = start;
		aircraft.Effect = Obj("Effect", plane.transform, 0, 0, "Untagged", false);
		plane.AddComponent<AudioSource>().playOnAwake = false;
		GameObject box = Obj("Box");
		box.AddComponent<Box>().Spurp = Effect("Spurp");
		box.AddComponent<AudioSource>();
		aircraft.Box = Engine.Prefab(box);
		return aircraft;
	}

	// Scene 2: the map editor.
	static void Editor()
	{
		GameObject creator = Obj("CreatorManager");
		CreatorManager manager = creator.AddComponent<CreatorManager>();
		for (int n = 0; n < 24; n++)
		{
			GameObject tile = Obj("Tile" + n);
			tile.AddComponent<Tile>().Type = n;
			Box(tile, 1, 1);
			manager.Tiles[n] = Engine.Prefab(tile);
		}
		manager.LoadProgress = Obj("LoadProgress", null, 0, 0, "Untagged", false);
		manager.LoadSaveMenu = Obj("SaveLoad", null, 0, 0, "Untagged", false);
		SaveLoadList list = manager.LoadSaveMenu.AddComponent<SaveLoadList>();
		list.NoneSave = new Texture2D(Screen.height / 3, Screen.height / 4) { name = "NoneSave" };
		list.NoneLoad = new Texture2D(Screen.height / 3, Screen.height / 4) { name = "NoneLoad" };
		for (int i = 0; i < 32; i++)
		{
			GameObject slot = Obj("Slot" + i, manager.LoadSaveMenu.transform);
			slot.AddComponent<Image>();
			slot.AddComponent<SaveLoadTile>().Number = i;
		}
	}
}
