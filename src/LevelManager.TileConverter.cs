/*
 * Turns a level's encoded text fields into board data. It resets the per-type object counters and
 * rebuilds the position lists and lookup tables held in fields of this class from fixed-width
 * digit strings. It then reads the tile string one character per cell: each recognised character
 * becomes one or two (type, cell) entries plus counter increments, and every character also adds
 * one entry to NormalList. The entries are finally copied into a rows-by-3 integer array grouped
 * by ascending type number, or null is returned when no tile produced an entry. Warp, start and
 * goal positions flip the row with BoardSize - 1 - value, while gear and road positions keep it as
 * read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class LevelManager : ScriptableObject
{
	/// <summary>
	/// Reads the fields of levelInfo and writes its results into fields of this object as side
	/// effects. The returned array holds one row per placed object as [type, iTile % BoardSize,
	/// iTile / BoardSize]. TileInfo must be non-null, since its Length drives the main loop without
	/// a null check.
	/// </summary>
	private int[,] TileConverter(NewLevelInfo levelInfo)
	{
		// Collects one Vector3 per object, with x as the type number and y, z as the two cell
		// coordinates; floats hold these small integers exactly, so the casts back to int at the
		// end lose nothing.
		List<Vector3> ConvertValue = new List<Vector3>();
		// Every counter starts at zero on each call, so converting a second level does not add
		// onto the first; the switch below is the only place in this method that raises them.
		this.iTotalBoxInBoard = 0;
		this.iTotalIceInBoard = 0;
		this.iTotalWebInBoard = 0;
		this.iTotalDustInBoard = 0;
		this.iTotalWaterInBoard = 0;
		this.iTotalStoneInBoard = 0;
		this.iTotalBombInBoard = 0;
		this.iTotalMouseInBoard = 0;
		this.iTotalDungsInBoard = 0;
		this.iTotalGhostInBoard = 0;
		this.iTotalIceBagInBoard = 0;
		this.iTotalChochInBoard = 0;
		this.iTotalSpiderCaveInBoard = 0;
		this.iTotalHoneyInBoard = 0;
		this.iTotalFengInBoard = 0;
		this.iTotalIce2Board = 0;
		this.iTotalMayorSmallInBoard = 0;
		this.iTotalMayorLargeInBoard = 0;
		this.iTotalYellowJamBoard = 0;
		this.iTotalBlueJamBoard = 0;
		this.iTotalOrangeJamBoard = 0;
		this.iTotalGreenJamBoard = 0;
		this.iTotalPinkJamBoard = 0;
		this.iTotalPurpleJamBoard = 0;
		this.iTotalBeeUPBoard = 0;
		this.iTotalHeatherSmallInBoard = 0;
		this.iTotalHeatherLargeInBoard = 0;

		String sTileInfo = levelInfo.TileInfo;
		String sWarpInfo = levelInfo.WarpInfo;
		String sGravityInfo = levelInfo.GravityInfo;
		String sGearInfo = levelInfo.GearInfo;
		String sStartInfo = levelInfo.StartInfo;
		String sRoadInfo = levelInfo.RoadInfo;
		String sStarScoreInfo = levelInfo.StarScoreInfo;
		String sColorPercentInfo = levelInfo.ColorPercentInfo;
		String sGoalInfo = levelInfo.GoalInfo;

		// Each collection is replaced with a new, empty one, so data from an earlier call never
		// mixes with this level's data, even when the matching string is null or empty.
		this.RoadPosition = new List<Vector2>();

		//Level Goal Position 20160126
		this.GoalPosition = new List<Vector2>();

		this.GearPosition = new Dictionary<int, Vector2>();
		this.NormalList = new List<int>();
		this.StartPosition = new Dictionary<int, Vector2>();
		this.StarScoreList = new Dictionary<int, int>();
		this.ColorPercentList = new Dictionary<int, int>();

		// Six two-digit percentages are read from offsets 0, 2, ... 10 and keyed 0 to 5, so the
		// string needs at least 12 characters or Substring throws. For example "201510..." gives
		// key 0 → 20, key 1 → 15, key 2 → 10.
		if ((sColorPercentInfo != null) && (sColorPercentInfo != string.Empty)) {
			for (int index = 0; index < 6; index++) {
				int colorPercent = Convert.ToInt32(sColorPercentInfo.Substring(index * 2, 2));
				this.ColorPercentList.Add(index, colorPercent);
			}
		}
	
		// Each warp is four single digits: source x, source y, target x, target y. Both y digits
		// are flipped into board space; with BoardSize 9, a digit 2 becomes 9 - 1 - 2 = 6. Integer
		// division drops a trailing partial group, and an empty string yields an empty array
		// rather than null.
		if (sWarpInfo != null) {
			int WarpNumber = sWarpInfo.Length / 4;
			this.WarpPosition = new Vector4[WarpNumber];
			for (int count = 0; count < WarpNumber; count++) {
				WarpPosition[count].x = Convert.ToInt32 (sWarpInfo.Substring (count * 4, 1));
				WarpPosition[count].y = levelInfo.BoardSize - 1 - Convert.ToInt32 (sWarpInfo.Substring (count * 4 + 1, 1));
				WarpPosition[count].z = Convert.ToInt32 (sWarpInfo.Substring (count * 4 + 2, 1));
				WarpPosition[count].w = levelInfo.BoardSize - 1 - Convert.ToInt32 (sWarpInfo.Substring (count * 4 + 3, 1));
			}
		} else {
			// Only a null warp string leaves WarpPosition null, so readers must check for null as
			// well as for length zero.
			WarpPosition = null;
		}

		//Level Gear 20150708
		if (sGearInfo != null) {
			//Tile Length
			int GearNumber = sGearInfo.Length / 4;
			Vector2 _GearPosition;
			int  _GearNumber;
			for(int GearCount = 0; GearCount < GearNumber; GearCount++)
			{
				// Gear records are four characters: a two-digit gear number, then single-digit x
				// and y kept as read with no row flip. A repeated gear number makes Dictionary.Add
				// throw.
				_GearNumber =  Convert.ToInt32(sGearInfo.Substring(GearCount*4, 2));
				_GearPosition.x = Convert.ToInt32(sGearInfo.Substring(GearCount*4 +2, 1));
				_GearPosition.y = Convert.ToInt32(sGearInfo.Substring(GearCount*4 +3, 1));
				this.GearPosition.Add(_GearNumber, _GearPosition);
			}
		}

		//Level Start Position 20150624
		if ((sStartInfo != null) && (sStartInfo != string.Empty)) {
			//Tile Length
			int StartNumber = sStartInfo.Length / 6;
			Vector2 _StartPosition;
			int _StartNumber;
			for (int StartCount = 0; StartCount < StartNumber; StartCount++) {
				// Without gravity data the direction stays 0, so the start position gets the
				// direction 0 shift below; the tile loop instead defaults its direction to 1.
				int dir = 0;
				// Start records are six characters: two-digit start number, two-digit x and
				// two-digit y, so coordinates up to 99 fit.
				_StartNumber = Convert.ToInt32(sStartInfo.Substring(StartCount * 6, 2));
				_StartPosition.x = Convert.ToInt32(sStartInfo.Substring(StartCount * 6 + 2, 2));
				_StartPosition.y = Convert.ToInt32(sStartInfo.Substring(StartCount * 6 + 4, 2));
				// Turns the raw (x, y) into an index into the gravity string, counting rows from
				// the opposite edge. With BoardSize 9, x = 4 and y = 2, offset = (9 - 2 - 1) * 9 +
				// 4 = 58.
				int offset = (levelInfo.BoardSize - (int)_StartPosition.y - 1) * levelInfo.BoardSize
					+ (int)_StartPosition.x;
				if (!(sGravityInfo == null || sGravityInfo == string.Empty)){
					dir = Convert.ToInt32(sGravityInfo.Substring(offset,1));
				}
				// Direction 0 flips y to board space and then moves one cell further. For example,
				// with BoardSize 9 and y = 2, the result is 9 - 1 - 2 - 1 = 5. Direction 1 moves
				// one cell the other way (y = 7). Directions 2 and 3 flip y into board space too and
				// shift x by one.
				if (dir == 0) {	//아랫쪽
					_StartPosition.y = levelInfo.BoardSize - 1 - _StartPosition.y - 1.0f;
				} else if (dir == 1) { //위쪽
					_StartPosition.y = levelInfo.BoardSize - 1 - _StartPosition.y + 1.0f;
				} else if (dir == 2) { //왼쪽
					_StartPosition.y = levelInfo.BoardSize - 1 - _StartPosition.y;
					_StartPosition.x += 1.0f;
				} else if (dir == 3) { //오른쪽
					_StartPosition.y = levelInfo.BoardSize - 1 - _StartPosition.y;
					_StartPosition.x -= 1.0f;
				}

				// A direction digit other than 0 to 3 leaves the position exactly as read, with no
				// flip. A repeated start number makes Dictionary.Add throw.
				this.StartPosition.Add(_StartNumber, _StartPosition);
			}
		}

		//Level Road Position 20150720
		if ((sRoadInfo != null) && (sRoadInfo != string.Empty)) {
			//Tile Length
			int RoadNumber = sRoadInfo.Length / 6;
			Vector2 _RoadPosition;
			int _RoadNumber;
			for (int RoadCount = 0; RoadCount < RoadNumber; RoadCount++) {
				// Road records share the six-character layout of start records; positions are
				// added in read order and without the row flip used for goals and starts.
				_RoadNumber = Convert.ToInt32(sRoadInfo.Substring(RoadCount * 6, 2));
				_RoadPosition.x = Convert.ToInt32(sRoadInfo.Substring(RoadCount * 6 + 2, 2));
				_RoadPosition.y = Convert.ToInt32(sRoadInfo.Substring(RoadCount * 6 + 4, 2));
				this.RoadPosition.Add(_RoadPosition);
			}
		}

		//Level StarScore Position 20150722
		if ((sStarScoreInfo != string.Empty) && (sStarScoreInfo != null)) {
			int _iStarRange = 0;
			int _iScoreRange = 0;

			// Exactly three eight-character entries are read, each a two-digit star key and a
			// six-digit score, so the string needs at least 24 characters and the three keys must
			// differ. For example "01001500" gives key 1 with score 1500.
			for (int StarCount = 0; StarCount < 3; StarCount++) {
				_iStarRange = Convert.ToInt32(sStarScoreInfo.Substring(StarCount * 8, 2));
				_iScoreRange = Convert.ToInt32(sStarScoreInfo.Substring(StarCount * 8 + 2, 6));
				this.StarScoreList.Add(_iStarRange, _iScoreRange);
			}
		}

		//Level Goal Position 20160126
		if ((sGoalInfo != string.Empty) && (sGoalInfo != null)) {
			//Tile Length
			int GoalNumber = sGoalInfo.Length / 6;
			for (int GoalCount = 0; GoalCount < GoalNumber; GoalCount++) {
				// Goal records use the same six-character layout; the stored Vector2 keeps x as
				// read and flips y, so with BoardSize 9 a y of 0 becomes 8.
				int iGoalType = Convert.ToInt32(sGoalInfo.Substring(GoalCount * 6, 2));
				int iGoalPositionX = Convert.ToInt32(sGoalInfo.Substring(GoalCount * 6 + 2, 2));
				int iGoalPositionY = Convert.ToInt32(sGoalInfo.Substring(GoalCount * 6 + 4, 2));

				iGoalPositionY = levelInfo.BoardSize - 1 - iGoalPositionY;
				this.GoalPosition.Add(new Vector2(iGoalPositionX, iGoalPositionY));
			}
		}

		//TileInfo
		for (int iTile = 0; iTile < sTileInfo.Length; iTile++) {
			// Cells are walked in string order; the remainder goes into the value named Y and the
			// quotient into X. With BoardSize 9, iTile 21 gives Y = 3 and X = 2, so each run of
			// BoardSize characters shares one X.
			int iTileNumberY = iTile % levelInfo.BoardSize;
			int iTileNumberX = iTile / levelInfo.BoardSize;
			int iDir = 1;

			// Gravity data is indexed by the same tile position, so when present it must be at
			// least as long as TileInfo.
			if (sGravityInfo != null && (sGravityInfo != string.Empty)) {
				iDir = Convert.ToInt32(sGravityInfo.Substring(iTile, 1));
			}

			char[] c = sTileInfo.Substring(iTile, 1).ToCharArray();
			// Characters at or above U+3131 store their distance from U+3130, so U+3131 stores 1
			// and U+3132 stores 2; any lower character stores 0. NormalList gets exactly one entry
			// per tile character, in cell order, whether or not that character places an object.
			if (c[0] >= '\u3131') {
				int k = (int)c[0];
				k -= (int)'\u3130';
				this.NormalList.Add(k);
			} else {
				this.NormalList.Add(0);
			}

			// Matched on the same single character. Characters at or above U+3131 have no case
			// here, so besides their NormalList entry they also reach the default branch.
			switch (sTileInfo.Substring(iTile, 1)) {
			case ".":
				break;
			// The Q, A and Z boxes add their types without touching iTotalBoxInBoard; only B and P
			// raise that counter.
			case "Q":
				//BlueBox
				ConvertValue.Add(new Vector3(6f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "A":
				//GreenBox
				ConvertValue.Add(new Vector3(7f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "Z":
				//OrangeBox
				ConvertValue.Add(new Vector3(8f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "B":
				//RedBox
				ConvertValue.Add(new Vector3(0f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalBoxInBoard = iTotalBoxInBoard + 1;
				break;
			case "P":
				//YellowBox
				ConvertValue.Add(new Vector3(5f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalBoxInBoard = iTotalBoxInBoard + 1;
				break;
			case "X":
				//Glass
				ConvertValue.Add(new Vector3(1f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "I":
				//Ice
				ConvertValue.Add(new Vector3(2f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalIceInBoard = iTotalIceInBoard + 1;
				break;
			case "W":
				//Web
				ConvertValue.Add(new Vector3(3f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalWebInBoard = iTotalWebInBoard + 1;
				break;
			case "D":
				//Dust
				ConvertValue.Add(new Vector3(4f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalDustInBoard = iTotalDustInBoard + 1;
				break;
			// Two-layer tiles add two entries for the same cell, so one character yields two
			// output rows, and each layer raises its own counter; "C" counts once as ice and once
			// as dust.
			case "C":
				//IceDust
				ConvertValue.Add(new Vector3(2f, (float)iTileNumberY, (float)iTileNumberX));
				ConvertValue.Add(new Vector3(4f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalIceInBoard = iTotalIceInBoard + 1;
				iTotalDustInBoard = iTotalDustInBoard + 1;
				break;
			case "V":
				//WebDust
				ConvertValue.Add(new Vector3(3f, (float)iTileNumberY, (float)iTileNumberX));
				ConvertValue.Add(new Vector3(4f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalWebInBoard = iTotalWebInBoard + 1;
				iTotalDustInBoard = iTotalDustInBoard + 1;
				break;
			// Pairs type 40 with dust and raises iTotalIce2Board, matching the "N" case rather
			// than the type 2 cases.
			case "E":
				//IceDust
				ConvertValue.Add(new Vector3(40f, (float)iTileNumberY, (float)iTileNumberX));
				ConvertValue.Add(new Vector3(4f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalIce2Board = iTotalIce2Board + 1;
				iTotalDustInBoard = iTotalDustInBoard + 1;
				break;
			case "U":
				//Water
				ConvertValue.Add(new Vector3(9f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalWaterInBoard = iTotalWaterInBoard + 1;
				break;
			case "F":
				//Stone
				ConvertValue.Add(new Vector3(10f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalStoneInBoard = iTotalStoneInBoard + 1;
				break;
			case "G":
				//DarkStone
				ConvertValue.Add(new Vector3(11f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalStoneInBoard = iTotalStoneInBoard + 1;
				break;
			case "Y":
				//Empty
				ConvertValue.Add(new Vector3(12f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "R":
				//Obstacle
				ConvertValue.Add(new Vector3(13f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "M":
				//Bomb
				ConvertValue.Add(new Vector3(14f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalBombInBoard = iTotalBombInBoard + 1;
				break;
			case "H":
				//Mouse
				ConvertValue.Add(new Vector3(15f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalMouseInBoard = iTotalMouseInBoard + 1;
				break;
			case "L":
				//Dungs
				ConvertValue.Add(new Vector3(16f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalDungsInBoard = iTotalDungsInBoard + 1;
				break;
			case "1":
				//BubbleBlue
				ConvertValue.Add(new Vector3(17f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "2":
				//BubbleGreen
				ConvertValue.Add(new Vector3(18f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "3":
				//BubbleOrange
				ConvertValue.Add(new Vector3(19f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "4":
				//BubbleYellow
				ConvertValue.Add(new Vector3(20f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "5":
				//Ghost
				ConvertValue.Add(new Vector3(21f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalGhostInBoard = iTotalGhostInBoard + 1;
				break;
			case "6":
				//WaterDust
				ConvertValue.Add(new Vector3(9f, (float)iTileNumberY, (float)iTileNumberX));
				ConvertValue.Add(new Vector3(4f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalWaterInBoard = iTotalWaterInBoard + 1;
				iTotalDustInBoard = iTotalDustInBoard + 1;
				break;
			// Adding dust before the stone here does not affect output order, since the final pass
			// groups rows by type number.
			case "7":
				//RockDust
				ConvertValue.Add(new Vector3(4f, (float)iTileNumberY, (float)iTileNumberX));
				ConvertValue.Add(new Vector3(10f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalStoneInBoard = iTotalStoneInBoard + 1;
				iTotalDustInBoard = iTotalDustInBoard + 1;
				break;
			case "8":
				//MetalDust
				ConvertValue.Add(new Vector3(4f, (float)iTileNumberY, (float)iTileNumberX));
				ConvertValue.Add(new Vector3(11f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalStoneInBoard = iTotalStoneInBoard + 1;
				iTotalDustInBoard = iTotalDustInBoard + 1;
				break;
			// Places type 27 but raises iTotalIceInBoard, so that counter covers both type 2 and
			// type 27 cells.
			case "!":
				//Chain
				ConvertValue.Add(new Vector3(27f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalIceInBoard = iTotalIceInBoard + 1;
				break;
			case "@":
				//Bush
				ConvertValue.Add(new Vector3(28f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "#":
				//Glass3
				ConvertValue.Add(new Vector3(29f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "$":
				//Glass4
				ConvertValue.Add(new Vector3(30f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "J":
				//Chocolate
				ConvertValue.Add(new Vector3(31f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalChochInBoard = iTotalChochInBoard + 1;
				break;
			case "K":
				//Grass
				ConvertValue.Add(new Vector3(32f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "%":
				//SpiderCave
				ConvertValue.Add(new Vector3(33f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalSpiderCaveInBoard = iTotalSpiderCaveInBoard + 1;
				break;
			case "^":
				//Honey
				ConvertValue.Add(new Vector3(34f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalHoneyInBoard = iTotalHoneyInBoard + 1;
				break;
			// Types 35, 36, 41 and 42 all raise the single iTotalFengInBoard counter.
			case "?":
				//FengClockseWise
				ConvertValue.Add(new Vector3(35f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalFengInBoard = iTotalFengInBoard + 1;
				break;
			case "(":
				//FengCounterClockseWise
				ConvertValue.Add(new Vector3(36f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalFengInBoard = iTotalFengInBoard + 1;
				break;
			case ")":
				//FloatUp
				ConvertValue.Add(new Vector3(37f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "[":
				//FloatDown
				ConvertValue.Add(new Vector3(38f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "]":
				//FloatSwap
				ConvertValue.Add(new Vector3(39f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "N":
				//Ice2
				ConvertValue.Add(new Vector3(40f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalIce2Board = iTotalIce2Board + 1;
				break;
			case "a":
				//FengSmall
				ConvertValue.Add(new Vector3(41f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalFengInBoard = iTotalFengInBoard + 1;
				break;
			case "b":
				//FengLarge
				ConvertValue.Add(new Vector3(42f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalFengInBoard = iTotalFengInBoard + 1;
				break;
			case "c":
				//Ice3
				ConvertValue.Add(new Vector3(43f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "d":
				//ironIce
				ConvertValue.Add(new Vector3(44f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "e":
				//ironIce2
				ConvertValue.Add(new Vector3(45f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "f":
				//MayorSmall
				ConvertValue.Add(new Vector3(46f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalMayorSmallInBoard = iTotalMayorSmallInBoard + 1;
				break;
			case "g":
				//MayorLarge
				ConvertValue.Add(new Vector3(47f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalMayorLargeInBoard = iTotalMayorLargeInBoard + 1;
				break;
			case "h":
				//FloatRight
				ConvertValue.Add(new Vector3(48f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "i":
				//FloatLeft
				ConvertValue.Add(new Vector3(49f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "j":
				//FloatSwapR
				ConvertValue.Add(new Vector3(50f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "k":
				//JamYellow
				ConvertValue.Add(new Vector3(51f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalYellowJamBoard = iTotalYellowJamBoard + 1;
				break;
			case "l":
				//JamBlue
				ConvertValue.Add(new Vector3(52f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalBlueJamBoard = iTotalBlueJamBoard + 1;
				break;
			case "m":
				//JamOrange
				ConvertValue.Add(new Vector3(53f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalOrangeJamBoard = iTotalOrangeJamBoard + 1;
				break;
			case "n":
				//JamGreen
				ConvertValue.Add(new Vector3(54f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalGreenJamBoard = iTotalGreenJamBoard + 1;
				break;
			case "o":
				//JamPink
				ConvertValue.Add(new Vector3(55f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalPinkJamBoard = iTotalPinkJamBoard + 1;
				break;
			case "p":
				//JamPurple
				ConvertValue.Add(new Vector3(56f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalPurpleJamBoard = iTotalPurpleJamBoard + 1;
				break;
			case "q":
				//BeeUP
				ConvertValue.Add(new Vector3(57f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalBeeUPBoard = iTotalBeeUPBoard + 1;
				break;
			// Type 58 raises no counter, while "s" and "t" raise the two heather counters.
			case "r":
				//MayorSmall-Heather
				ConvertValue.Add(new Vector3(58f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "s":
				//HeatherSmail
				ConvertValue.Add(new Vector3(59f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalHeatherSmallInBoard = iTotalHeatherSmallInBoard + 1;
				break;
			case "t":
				//HeatherLarge
				ConvertValue.Add(new Vector3(60f, (float)iTileNumberY, (float)iTileNumberX));
				iTotalHeatherLargeInBoard = iTotalHeatherLargeInBoard + 1;
				break;
			case "u":
				//Web2
				ConvertValue.Add(new Vector3(61f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "v":
				//Web3
				ConvertValue.Add(new Vector3(62f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "w":
				//Glass5
				ConvertValue.Add(new Vector3(63f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			case "y":
				//Glass6
				ConvertValue.Add(new Vector3(64f, (float)iTileNumberY, (float)iTileNumberX));
				break;
			// A character with no case, such as O, S, T, x, z, 0 or 9, is logged with its Y and X
			// values and skipped, so it adds no row to the output.
			default:
				GalsafenDebug.Log (string.Format ("!!! Invalid tile : [{0},{1}]", iTileNumberY, iTileNumberX));
				break;
			}
		}

		// A board made only of '.' and unmatched characters returns null rather than an empty
		// array, so callers must handle null.
		if (ConvertValue.Count == 0) {
			return null;
		}

		// One row per collected entry, with columns type, Y and X.
		int[,] LevelData = new int[ConvertValue.Count, 3];
		int Count = 0;
		// This is a counting pass over type numbers 0..MaxObjectType. It groups the rows by type
		// with a stable order, instead of sorting. A type number above MaxObjectType is never
		// copied into LevelData.
		for (int iObjectNumber = 0; iObjectNumber <= this.MaxObjectType; iObjectNumber++) {
			// The inner pass scans the whole list once for each type, so the cost is
			// (MaxObjectType + 1) times the entry count. For entries of types 14, 0, 14 the rows
			// come out as 0 first, then the two 14s in their original cell order.
			foreach (Vector3 v in ConvertValue) {
				if ((int)v.x == iObjectNumber) {
					LevelData [Count, 0] = (int)v.x;
					LevelData [Count, 1] = (int)v.y;
					LevelData [Count, 2] = (int)v.z;
					Count++;
				}
			}
		}
		
		return LevelData;
	}
}
