using System;

/// <summary>
/// One level record of the map (MapInfo): board size, moves, colours, up to four goals and the
/// strings that LevelManager.TileConverter parses.
/// </summary>
[Serializable]
public class NewLevelInfo
{
	[Serializable]
	public class TargetInfo
	{
		public int Type;	// LevelManager.TargetType
		public int Count;	// used by colour and treasure goals; obstacle goals count the board
	}

	public int Level;
	public int BoardSize = 8;
	public int MoveCount;
	public int ColorCount = 5;
	public int GravityType = 1;
	public bool IsMouseOn;
	public bool IsSpiderOn;

	public string TileInfo = string.Empty;			// one character per cell, BoardSize * BoardSize
	public string WarpInfo = string.Empty;			// 4 digits per pair: x1 y1 x2 y2
	public string GravityInfo = string.Empty;		// one digit per cell, top row first
	public string GearInfo = string.Empty;			// 2-digit id, x, y
	public string StartInfo = string.Empty;			// 2-digit id, 2-digit x, 2-digit y
	public string RoadInfo = string.Empty;			// 2-digit id, 2-digit x, 2-digit y
	public string StarScoreInfo = string.Empty;		// 3 x (2-digit star, 6-digit score)
	public string ColorPercentInfo = string.Empty;	// 6 x 2-digit weight
	public string GoalInfo = string.Empty;			// 2-digit type, 2-digit x, 2-digit y

	public TargetInfo[] Targets = new TargetInfo[0];
	public int[] SpecialColors = new int[0];		// colours 1..6 whose goal counts special pieces ("S")

	public TargetInfo GetTargetInfo(int i)
	{
		return i < Targets.Length ? Targets[i] : new TargetInfo();
	}

	public bool GetSpecialState(int colour)
	{
		return Array.IndexOf(SpecialColors, colour) >= 0;
	}
}
