using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// Level data (J07) and the map update from the map server (J03, J04, J06).
public class LevelDataTests
{
	static string FreshData()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Engine.Init(dir);
		return dir;
	}

	// Initialize makes the mission arrays once; the map is read again for each test.
	static void LoadLevels()
	{
		LevelManager.inst.Initialize();
		LevelManager.inst.LoadLevelInfoFromClient();
	}

	static string BundledMap()
	{
		return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "MapInfo.json"));
	}

	// The bundled map with another version and level 1 on a 9x9 board with 11 moves.
	static string ChangedMap(int version)
	{
		return BundledMap().Replace("\"version\":1", "\"version\":" + version)
			.Replace("{\"Level\":1,\"MoveCount\":26,", "{\"Level\":1,\"BoardSize\":9,\"MoveCount\":11,");
	}

	// Back to the bundled map, as LevelManager.inst outlives a test.
	static void ForgetDownloadedMap()
	{
		File.Delete(Application.persistentDataPath + "/MapInfo.txt");
		LevelManager.inst.LoadLevelInfoFromClient();
	}

	[Fact]
	public void Bundled_map_gives_board_moves_and_goals()
	{
		FreshData();
		LoadLevels();
		Assert.Equal(1, LevelManager.inst.MapVersion);

		Hashtable info = LevelManager.inst.GetLevelInfo(3);
		Assert.Equal(8, info["size"]);
		Assert.Equal(26, info["count"]);
		Assert.Equal("OOOOO", info["GameType"]);
		Assert.Equal(2, LevelManager.inst.MissionObjectNum);
		Assert.Contains(LevelManager.inst.getRandMatchEnableMissionObject(), new[] { (int)C_TYPE.O, (int)C_TYPE.G });

		// Four goals: blue, the 8 boxes, the 4 ice tiles and the bomb on the board; the summary
		// reports the map's target codes back.
		info = LevelManager.inst.GetLevelInfo(50);
		Assert.Equal("OBIMOOOO", info["GameType"]);
		Assert.Equal(new[] { 20, 8, 4, 1 }, LevelManager.inst.MissionMatchCount);
		ArrayList targets = (ArrayList)info["targets"];
		int[] types = new int[targets.Count];
		for (int i = 0; i < types.Length; i++)
			types[i] = (int)((Hashtable)targets[i])["type"];
		Assert.Equal(new[] { (int)LevelManager.TargetType.Blue, (int)LevelManager.TargetType.Box,
			(int)LevelManager.TargetType.Oak, (int)LevelManager.TargetType.Bomb }, types);

		info = LevelManager.inst.GetLevelInfo(51);
		Assert.Equal(9, info["size"]);
		Assert.Equal(35, info["count"]);

		LevelManager.inst.SetLevel(2, 6);
		Assert.Equal(27, LevelManager.inst.Level());
		Assert.Equal(8, LevelManager.inst.GetBoardSize());
		Assert.Equal(30, LevelManager.inst.GetMoveCount());
		Assert.Equal("MOOOOO", LevelManager.inst.GameType);
		Assert.Equal(0, LevelManager.inst.getRandMatchEnableMissionObject());
		Assert.Equal(4, LevelManager.inst.GetBombCount());
	}

	[Fact]
	public void Downloaded_map_is_read_over_the_bundled_one()
	{
		FreshData();
		File.WriteAllText(Application.persistentDataPath + "/MapInfo.txt", ChangedMap(5));
		try
		{
			LoadLevels();
			Assert.Equal(5, LevelManager.inst.MapVersion);
			Hashtable info = LevelManager.inst.GetLevelInfo(1);
			Assert.Equal(9, info["size"]);
			Assert.Equal(11, info["count"]);
		}
		finally { ForgetDownloadedMap(); }
		Assert.Equal(26, LevelManager.inst.GetLevelInfo(1)["count"]);
	}

	// Each obstacle goal's mission sprite shows the sprite that its panel reports to DesEventCount.
	[Theory]
	[InlineData("M", (int)ITEM_TYPE.BOMB_1, 80)]
	[InlineData("q", (int)UNCOVERED_ITEM_TYPE.BEE, 98)]
	public void Goal_sprite_agrees_with_the_panel(string letter, int missionSprite, int spriteId)
	{
		FreshData();
		LoadLevels();
		GameObject hud = new GameObject("mission");
		hud.SetActive(false);
		int[] spriteNum = (int[])typeof(MissionTest).GetField("SpriteNum", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(hud.AddComponent<MissionTest>());
		Assert.Equal(spriteId, spriteNum[missionSprite]);

		// The map has a level with that goal, and its slot holds that mission sprite.
		int slot = -1;
		for (int level = 21; slot < 0; level++)
		{
			Assert.True(level < 60, "no level with goal " + letter);
			LevelManager.inst.GetLevelInfo(level);
			slot = LevelManager.inst.GameType.Substring(0, LevelManager.inst.MissionObjectNum).IndexOf(letter);
		}
		Assert.Equal(missionSprite, LevelManager.inst.MissionMatchSprite[slot]);
	}

	// The splash scene's objects that the map check uses, then frames until done() or 10 s.
	static splash RunSplash(Func<splash, bool> done)
	{
		GameObject popup = new GameObject("MapErrorPopup");
		new GameObject("TEXT").AddComponent<tk2dTextMesh>().transform.parent = popup.transform;
		GameObject button = new GameObject("Button");
		button.transform.parent = popup.transform;
		new GameObject("TEXT").AddComponent<tk2dTextMesh>().transform.parent = button.transform;
		popup.SetActive(false);

		splash s = new GameObject("Main Camera").AddComponent<splash>();
		s.MapErrorPopup = popup;
		s.MyLogo = new GameObject("MyLogo");
		s.STILL_CUT = new GameObject("STILL_CUT");
		s.STILL_CUT.SetActive(false);
		for (DateTime end = DateTime.Now.AddSeconds(10); !done(s) && DateTime.Now < end; )
		{
			Engine.Step();
			Thread.Sleep(5);
		}
		return s;
	}

	static bool MapInitComplete(splash s)
	{
		return (bool)typeof(splash).GetField("_mapInitComplete", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s);
	}

	[Fact]
	public void Splash_opens_the_map_error_popup_when_the_version_is_not_json()
	{
		Play.Start(load: false);
		LoadLevels();
		string version = Path.Combine(Play.MapFolder, "version.txt");
		File.WriteAllText(version, "not json");
		try
		{
			splash s = RunSplash(x => x.MapErrorPopup.activeSelf);
			Assert.True(s.MapErrorPopup.activeSelf);
			Engine.Run(1f);
			Assert.False(MapInitComplete(s));
			Assert.False(s.STILL_CUT.activeSelf);
			Assert.Equal(1, LevelManager.inst.MapVersion);
		}
		finally { File.Delete(version); }
	}
}
