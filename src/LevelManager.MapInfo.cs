using UnityEngine;
using System.Collections.Generic;

public partial class LevelManager : ScriptableObject
{
	/// <summary>
	/// Goal kinds of NewLevelInfo.TargetInfo.Type. The numbers are the target codes that
	/// GetLevelInfo(int) reports back for the matching mission sprites.
	/// </summary>
	public enum TargetType
	{
		None = 0,
		Yellow = 1,
		Blue = 2,
		Orange = 3,
		Green = 4,
		Pink = 5,
		Purple = 6,
		Box = 7,
		Web = 8,
		Dust = 9,
		Treasure1 = 11,
		Treasure2 = 12,
		Water = 13,
		Stone = 14,
		Bomb = 15,
		MousePanel = 16,
		DungsPanel = 17,
		GhostPanel = 18,
		Choco = 20,
		SpiderCave = 21,
		honey = 22,
		FengPanel = 23,
		Oak = 24,
		mayorSmall = 25,
		mayorLarge = 26,
		BlueJam = 27,
		OrangeJam = 28,
		GreenJam = 29,
		PinkJam = 30,
		PurpleJam = 31,
		YellowJam = 32,
		BeeUP = 33,
		HeatherSmall = 34,
		HeatherLarge = 35,
		Ice = 36,
	}

	// The map as the map server sends it and MapInfo.txt keeps it.
	[System.Serializable]
	class MapInfo
	{
		public int version;
		public NewLevelInfo[] levels;
	}

	/// <summary>
	/// Loads the levels from the downloaded map (persistentDataPath/MapInfo.txt) when there is one,
	/// otherwise from the map bundled in Resources.
	/// </summary>
	public void LoadLevelInfoFromClient()
	{
		string path = Application.persistentDataPath + "/MapInfo.txt";
		string text = System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : ((TextAsset)Resources.Load("MapInfo")).text;
		MapInfo map = JsonUtility.FromJson<MapInfo>(text);

		// Filled aside, so a map that fails to parse leaves the loaded levels as they were.
		Dictionary<int, NewLevelInfo> levelInfoList = new Dictionary<int, NewLevelInfo>();
		foreach (NewLevelInfo info in map.levels)
			levelInfoList[info.Level] = info;

		_levelInfoList = levelInfoList;
		MapVersion = map.version;
		_initialized = true;
	}

	/// <summary>
	/// Colours (piece slotNum) of the current colour goals, for spawns biased towards the goals.
	/// </summary>
	void makeEnableSpawnSprites()
	{
		m_enableSpawnSprites.Clear();
		for (int i = 0; i < MissionMatchSprite.Length; i++)
		{
			int colour = MissionMatchSprite[i] - (int)S_TYPE.NORMAL;
			if (colour >= (int)C_TYPE.Y && colour <= (int)C_TYPE.R && !m_enableSpawnSprites.Contains(colour))
				m_enableSpawnSprites.Add(colour);
		}
	}

	public int getRandMatchEnableMissionObject()
	{
		if (m_enableSpawnSprites.Count == 0)
			return 0;
		return m_enableSpawnSprites[Random.Range(0, m_enableSpawnSprites.Count)];
	}
}
