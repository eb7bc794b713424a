/*
 * Opens the level editor from the main menu and places tiles with clicks. It plays the edited map,
 * then saves and loads it through the numbered slots, checking Data.Map, the tiles in the scene
 * and the slot files against exact values.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests : GameTest
{
	static void OpenEditor()
	{
		Step(1);
		Send("MainMenu", "Editor");
		Step(3);
	}

	static Tile TileAt(int x, int z) =>
		Object.FindObjectsOfType<Tile>().Single(t => t.transform.position.x == x && t.transform.position.z == z);

	[Fact]
	public void ClicksPutTheCurrentTileExceptOnTheHQItsBricksAndTheSpawnCells()
	{
		OpenEditor();
		Assert.Equal((23, 5, 0), (Data.Map[6, 0], Data.Map[5, 0], Data.Map[3, 3]));
		Send("CreatorManager", "SetCurentTile", "19");
		// The list covers the cells the test name marks as protected, plus (3, 3). Every click
		// must return an empty string, and the values checked next show that only (3, 3) took tile
		// 19.
		foreach ((int x, int z) in new[] { (6, 0), (5, 0), (7, 0), (5, 1), (6, 1), (7, 1), (4, 0), (8, 0), (0, 12), (6, 12), (12, 12), (3, 3) })
			Assert.Equal("", Commands.Click(x, z));
		Step(2);
		Assert.Equal((23, 5, 6, 0, 19), (Data.Map[6, 0], Data.Map[5, 0], Data.Map[5, 1], Data.Map[4, 0], Data.Map[3, 3]));
		Assert.Equal(19, TileAt(3, 3).Type);
		Send("CreatorManager", "Clear");
		Step(2);
		Assert.Equal((0, 23), (Data.Map[3, 3], TileAt(6, 0).Type));
		Send("CreatorManager", "SetCurentTile", "1");
		Commands.Click(2, 2);
		Step(2);
		Send("CreatorManager", "Go");
		Step(200);
		Assert.Equal((2, 1), (Data.BackLevel, Data.Stage));
		// One brick tile (1) at (2, 2) gives 16 brick pieces once the map is played.
		Assert.Equal(16, GameObject.FindGameObjectsWithTag("Bricks").Count(b => (int)b.transform.position.x == 2 && (int)b.transform.position.z == 2));
		Object.FindObjectOfType<Manager>().YouWin();
		Step(60);
		Assert.Contains("Next: not interactable", Commands.Show());
		Send("Manager", "ExitGame");
		Step(3);
		Assert.Equal(1, TileAt(2, 2).Type);
		Send("CreatorManager", "Back");
		Step(1);
		Assert.NotNull(Object.FindObjectOfType<MainMenu>());
	}

	[Fact]
	public void SlotsSaveTheMapWithAThumbnailAndLoadItBackAnEmptySlotLoadsNothing()
	{
		OpenEditor();
		Send("CreatorManager", "SetCurentTile", "22");
		Commands.Click(10, 4);
		Step(1);
		Send("SaveLoad", "OpenDialog", "true");
		Step(1);
		Assert.Equal("NoneSave", Named("Slot3").GetComponent<UnityEngine.UI.Image>().sprite.texture.name);
		Send("SaveLoad", "SaveMap", "3");
		Step(2);
		Assert.False(Named("SaveLoad").activeSelf);
		// This is row 0 of the slot file, one number per x, each followed by a space: 5 and 23 sit
		// at positions 5 and 6, matching Data.Map[5, 0] and Data.Map[6, 0].
		Assert.Equal("0 0 0 0 0 5 23 4 0 0 0 0 0 ", File.ReadAllLines(Path.Combine(DataFolder, "Map", "3.map"))[0]);
		Send("CreatorManager", "Clear");
		Step(2);
		Send("SaveLoad", "OpenDialog", "false");
		Step(1);
		Texture2D thumbnail = Named("Slot3").GetComponent<UnityEngine.UI.Image>().sprite.texture;
		Assert.Equal((80, 60), (thumbnail.width, thumbnail.height));
		Assert.Equal("NoneLoad", Named("Slot4").GetComponent<UnityEngine.UI.Image>().sprite.texture.name);
		// The dialog was opened with false, so this message now loads. The empty slot 4 leaves the
		// cleared map as it is, while slot 3 below brings tile 22 back.
		Send("SaveLoad", "SaveMap", "4");
		Step(2);
		Assert.Equal(0, Data.Map[10, 4]);
		Send("SaveLoad", "SaveMap", "3");
		Step(2);
		Assert.Equal((22, 23), (Data.Map[10, 4], TileAt(6, 0).Type));
		Assert.Equal(22, TileAt(10, 4).Type);
	}
}
