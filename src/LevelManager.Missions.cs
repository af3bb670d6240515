/*
 * Derives a level's mission setup inside LevelManager: for the current LevelNum it reads the move
 * count, the four mission slots, the GameType code string and the treasure goal cells. It uses the
 * level's _levelInfoList entry when there is one, and otherwise falls back to defaults or
 * iMoveCountList. MissionObjectCheck either runs MissionConverter on the entry or MissionCheck to
 * clear the slots; MissionConverter writes MissionMatchSprite, MissionMatchCount, GameType and
 * MissionObjectNum, then calls makeEnableSpawnSprites. TreasureGoalCheck reads that GameType
 * together with the board's objects, so it sees whichever mission state was last set.
 * LevelValidityTester steps SetLevel through the levels until one throws, then restores the level
 * that was current.
 */
using UnityEngine;
using System;
using System.Linq;
public partial class LevelManager : ScriptableObject
{
	/// <summary>
	/// Sets StarLevel to 0 whatever the level is; GetStarLevel returns the field as it stands.
	/// </summary>
	public void StarLevelCheck() 
	{
		StarLevel = 0;
	}

	public int GetStarLevel() {
		return StarLevel;
	}

	public void FreeItemCheck() {
	}

	public int GetFreeInGameItem() {
		return  FreeItem;
	}



	/// <summary>
	/// Takes the move limit from the level's _levelInfoList entry when there is one. Otherwise it
	/// indexes iMoveCountList by LevelNum, which throws IndexOutOfRangeException when LevelNum is
	/// negative or not below that array's length.
	/// </summary>
	void MoveCountCheck()
	{
		if (_levelInfoList.ContainsKey(LevelNum))
		{
		    iMoveCount = _levelInfoList[LevelNum].MoveCount;
		}
		else
		{
		    iMoveCount = iMoveCountList[LevelNum];
        }
	}

	/// <summary>
	/// Highest valid index of iMoveCountList, e.g. an array of length 601 gives 600; it depends
	/// only on that array, not on _levelInfoList.
	/// </summary>
	public int GetMaxLevel()
	{
		return iMoveCountList.Length - 1;
	}

	public int GetMoveCount()
	{
		return iMoveCount;
	}

	/// <summary>
	/// Maps LevelNum to a count by inclusive upper bounds checked in order, so a level on a bound
	/// takes the earlier branch: 136 gives 5, 137 gives 4, 204 gives 3, 205 gives 4, 541 gives 4,
	/// and 561 or anything larger gives 5. Zero and negative levels fall in the first branch and
	/// give 5.
	/// </summary>
	public int NumOfActiveTypeCheck()
	{
		if ( LevelNum <= 136 )
		{
			return 5;
		}
		else if( LevelNum <= 166 )
		{
			return 4;
		}
		else if( LevelNum <= 204 )
		{
			return 3;
		}
		else if( LevelNum <= 272 )
		{
			return 4;
		}
		else if( LevelNum <= 400 )
		{
			return 4;
		}
		else if( LevelNum <= 540 )
		{
			return 5;
		}
		else if( LevelNum <= 560 )
		{
			return 4;
		}
		else
		{
			return 5;
		}
	}

	void TreasureGoalCheck() 
	{
		// Cleared first so that a level with neither a treasure mission nor a SOCIAL_GOAL object
		// ends with an empty array rather than the previous level's goals.
		TreasureGoal = new Vector2[0];

		bool FindFishingGoal = false;
		{
			// Rows are counted as total length divided by ELEMENT.MAX, treating each row as
			// ELEMENT.MAX entries wide; a null list leaves the flag false.
			int[,] objectList = GetLevelObjectList();
			if (objectList != null)
			{
				for(int i=0; i < objectList.Length / (int)ELEMENT.MAX; i++)
				{
					// The scan goes on after a match; a single SOCIAL_GOAL row is enough to set
					// the flag.
					if(objectList[i, (int)ELEMENT.TYPE] == (int)ITEM_TYPE.SOCIAL_GOAL)
					{
						FindFishingGoal = true;
					}
				}
			}
		}

		// The goal row is set up when any mission slot is a treasure ("T" in GameType, not the
		// "InvalidGameType" of a level with no entry) or when the board has a SOCIAL_GOAL object.
		if( (GameType.Contains("T") && GameType != "InvalidGameType") || FindFishingGoal )
		{
			// The local iBoardSize from GetBoardSize() sets the array length and loop bounds,
			// while the edge coordinates below use the field this.iBoardSize; these are separate
			// values.
			int iBoardSize = GetBoardSize();
			int goalCount = GoalPosition.Count;

			// With no explicit GoalPosition entries, every cell along one board edge becomes a
			// goal, and iGravityType picks the edge: on a size 9 board, type 0 gives (0,8), (1,8)
			// ... (8,8) when both sizes are 9.
			if(goalCount <= 0)
			{
				TreasureGoal = new Vector2[iBoardSize];
                switch(iGravityType)
				{
				case 0:
					{
						for(int i=0; i < iBoardSize; i++)
						{
							TreasureGoal[i] = new Vector2( (float)i, (float)(this.iBoardSize-1) );			
						}
						break;
					}
				// Type 1 and any value other than 0, 2 or 3 use the row y = 0.
				case 1:
				default:
					{
						for(int i=0; i < iBoardSize; i++)
						{
							TreasureGoal[i] = new Vector2( (float)i, 0 );			
						}
						break;
					}
				// Types 2 and 3 run down a column instead: x = 0 here, and x = board size minus
				// one for type 3.
				case 2:
					{
						for(int i=0; i < iBoardSize; i++)
						{
							TreasureGoal[i] = new Vector2( 0, (float)i );			
						}
						break;
					}
				case 3:
					{
						for(int i=0; i < iBoardSize; i++)
						{
							TreasureGoal[i] = new Vector2( (float)(this.iBoardSize-1), (float)i );			
							// Logs once per cell, so a size 9 board writes nine messages.
							Debug.Log("right");
						}
						break;
					}
				}
			}
			else
			{
				// Explicit GoalPosition entries replace the edge cells entirely and are copied one
				// for one, in the same order.
				TreasureGoal = new Vector2[goalCount];
				for(int i = 0; i < goalCount; ++i)
				{
					TreasureGoal[i].x = GoalPosition[i].x;
					TreasureGoal[i].y = GoalPosition[i].y;
				}
			}
		}
	}

	void MissionObjectCheck() 
	{
		// Set to the sentinel first, so a level missing from _levelInfoList keeps
		// "InvalidGameType", which TreasureGoalCheck and LevelValidityTester test for.
		GameType = "InvalidGameType";

		if(_levelInfoList.ContainsKey(LevelNum)) {
			// Slots are zeroed before conversion. MissionConverter then writes all four, unless it
			// throws on an unknown target type; in that case the later slots stay zero.
			for(int i=0; i < 4; i++) {
				MissionMatchSprite[i] = 0;
				MissionMatchCount[i] = 0;
			}	

			MissionConverter(_levelInfoList[LevelNum]);
			Mouse = _levelInfoList[LevelNum].IsMouseOn;
			Spider = _levelInfoList[LevelNum].IsSpiderOn;
            // Here gravity is copied only from the entry; the fallback branch leaves iGravityType
            // at its previous value.
            iGravityType = _levelInfoList[LevelNum].GravityType;
        }
		else {
			MissionCheck();
		}
	}

	/// <summary>
	/// Fallback for levels with no entry: no mission slots, no spider or mouse, and the sentinel
	/// GameType. MissionObjectNum and iGravityType are left as they were.
	/// </summary>
	void MissionCheck() 
	{
		GameType = "InvalidGameType";
		Spider = false;
		Mouse = false;

		for(int i=0; i < 4; i++) {
			MissionMatchSprite[i] = 0;
			MissionMatchCount[i] = 0;
		}	
	}
		

	/// <summary>
	/// Returns the converted tile grid for the current level's entry, or null when LevelNum has
	/// none.
	/// </summary>
	private int[,] LevelObject()
	{
		if(_levelInfoList.ContainsKey(LevelNum)) {
			return TileConverter(_levelInfoList[LevelNum]);
		}
		return null;
	}

	/// <summary>
	/// Walks the levels from 1 upward through SetLevel until any exception ends the loop, logging
	/// each one whose GameType is still the sentinel.
	/// </summary>
	public void LevelValidityTester()
	{
		// Saved so that the level in use before the sweep can be restored at the end.
		int iLevelNumBackup = LevelNum;
		
		GalsafenDebug.Log("* Level Test Start");

		int CurrLevelNum = 1;					
		try
		{
			while (true)
			{	
				SetLevel( CurrLevelNum, false );
				
				if( GameType == "InvalidGameType" )
				{
					GalsafenDebug.Log("! Invalid Game Type at " + CurrLevelNum + " : " + GameType);
				}
				
				CurrLevelNum++;
			}
		}
		catch
		{
			// The level that threw is not counted: if levels 1 to 300 load and 301 throws, the
			// report says 300. Every exception type is caught, so any failure stops the sweep, not
			// only running past the last level.
			CurrLevelNum--;
		}

		GalsafenDebug.Log("* Level Test Done : " + CurrLevelNum + " Level");

		// Restores the saved level, passing true where the sweep passed false.
		SetLevel( iLevelNumBackup, true );
		LevelObject();
	}
		

	/// <summary>
	/// Builds the four mission slots and the GameType code from a level entry. Colour targets take
	/// their count from the entry and add to activeTargetCount. Box, obstacle, panel, jam and
	/// similar targets take the board total from the matching iTotal field as it stands when this
	/// runs. Treasure targets take the entry's count.
	/// </summary>
	void MissionConverter(NewLevelInfo levelInfo) {

		int activeTargetCount = 0;

		// Starts at the slot count and drops by one for each None slot, giving MissionObjectNum.
		int targetCount = 4;

		string GameTypeTemp = string.Empty;

		for(int i=0; i < 4; i++) {
			NewLevelInfo.TargetInfo targetInfo = levelInfo.GetTargetInfo(i);

			switch((LevelManager.TargetType)targetInfo.Type) {
			case LevelManager.TargetType.None:
				// None adds no character, so before the padding below the code string holds one
				// character per used slot.
				--targetCount;
				MissionMatchSprite[i] = 0;
				MissionMatchCount[i] = 0;
			break;

			case LevelManager.TargetType.Yellow:
				MissionMatchSprite[i] = (int)S_TYPE.NORMAL + (int)C_TYPE.Y;
				MissionMatchCount[i] = targetInfo.Count;
				activeTargetCount++;

				// A colour target adds "S" when that colour's special state is on and "O"
				// otherwise; the special state is looked up by the colour's C_TYPE.
				GameTypeTemp += (levelInfo.GetSpecialState((int)C_TYPE.Y) ? "S" : "O");
				break;

			case LevelManager.TargetType.Blue:
				MissionMatchSprite[i] = (int)S_TYPE.NORMAL + (int)C_TYPE.B;
				MissionMatchCount[i] = targetInfo.Count;
				activeTargetCount++;

				GameTypeTemp += (levelInfo.GetSpecialState((int)C_TYPE.B) ? "S" : "O");
				break;

			case LevelManager.TargetType.Orange:
				MissionMatchSprite[i] = (int)S_TYPE.NORMAL + (int)C_TYPE.O;
				MissionMatchCount[i] = targetInfo.Count;
				activeTargetCount++;

				GameTypeTemp += (levelInfo.GetSpecialState((int)C_TYPE.O) ? "S" : "O");
				break;

			case LevelManager.TargetType.Green:
				MissionMatchSprite[i] = (int)S_TYPE.NORMAL + (int)C_TYPE.G;
				MissionMatchCount[i] = targetInfo.Count;
				activeTargetCount++;

				GameTypeTemp += (levelInfo.GetSpecialState((int)C_TYPE.G) ? "S" : "O");
				break;

			case LevelManager.TargetType.Pink:
				MissionMatchSprite[i] = (int)S_TYPE.NORMAL + (int)C_TYPE.P;
				MissionMatchCount[i] = targetInfo.Count;
				activeTargetCount++;

				GameTypeTemp += (levelInfo.GetSpecialState((int)C_TYPE.P) ? "S" : "O");
				break;

			case LevelManager.TargetType.Purple:
				MissionMatchSprite[i] = (int)S_TYPE.NORMAL + (int)C_TYPE.R;
				MissionMatchCount[i] = targetInfo.Count;
				activeTargetCount++;

				GameTypeTemp += (levelInfo.GetSpecialState((int)C_TYPE.R) ? "S" : "O");
				break;

			case LevelManager.TargetType.Box:
				MissionMatchSprite[i] = (int)ITEM_TYPE.BOX;
				MissionMatchCount[i] = iTotalBoxInBoard;

				GameTypeTemp += "B";
				break;

			case LevelManager.TargetType.Oak:				
				MissionMatchSprite[i] = (int)ITEM_TYPE.ICE;
				MissionMatchCount[i] = iTotalIceInBoard;

				GameTypeTemp += "I"; 
				break;

			case LevelManager.TargetType.Web:
				MissionMatchSprite[i] = (int)ITEM_TYPE.WEB;
				MissionMatchCount[i] = iTotalWebInBoard;

				GameTypeTemp += "W";
				break;

			case LevelManager.TargetType.Dust:
				MissionMatchSprite[i] = (int)ITEM_TYPE.TILE_DUST;
				MissionMatchCount[i] = iTotalDustInBoard;

				GameTypeTemp += "D";
				break;

			// Both treasure kinds add "T", which is the character TreasureGoalCheck looks for.
			case LevelManager.TargetType.Treasure1:
				MissionMatchSprite[i] = (int)ITEM_TYPE.FISHING_1; 
				MissionMatchCount[i] = targetInfo.Count;

				GameTypeTemp += "T";
				break;

			case LevelManager.TargetType.Treasure2:
				MissionMatchSprite[i] = (int)ITEM_TYPE.FISHING_2;
				MissionMatchCount[i] = targetInfo.Count;

				GameTypeTemp += "T";
				break;

			case LevelManager.TargetType.Water:
				MissionMatchSprite[i] = (int)ITEM_TYPE.WATER_TILE;
				MissionMatchCount[i] = iTotalWaterInBoard;

				GameTypeTemp += "U";
				break;

			case LevelManager.TargetType.Stone:
				MissionMatchSprite[i] = (int)ITEM_TYPE.STONE;
				MissionMatchCount[i] = iTotalStoneInBoard;

				GameTypeTemp += "G";
				break;

			case LevelManager.TargetType.Bomb:
				MissionMatchSprite[i] = (int)ITEM_TYPE.BOMB_1;
				MissionMatchCount[i] = iTotalBombInBoard;

				GameTypeTemp += "M";
				break;

			case LevelManager.TargetType.MousePanel:
				MissionMatchSprite[i] = (int)ITEM_TYPE.MOUSE_PANEL;
				MissionMatchCount[i] = iTotalMouseInBoard;

				GameTypeTemp += "H";
				break;

			case LevelManager.TargetType.DungsPanel:
				MissionMatchSprite[i] = (int)ITEM_TYPE.DUNGS_PANEL;
				MissionMatchCount[i] = iTotalDungsInBoard;

				GameTypeTemp += "L";
				break;

			case LevelManager.TargetType.GhostPanel:
				MissionMatchSprite[i] = (int)ITEM_TYPE.GHOST_PANEL;
				MissionMatchCount[i] = iTotalGhostInBoard;

				GameTypeTemp += "5";
				break;

			case LevelManager.TargetType.Choco:
				MissionMatchSprite[i] = (int)ITEM_TYPE.CHOCO;
				MissionMatchCount[i] = iTotalChochInBoard;

				GameTypeTemp += "J";
				break;

			case LevelManager.TargetType.SpiderCave:
				MissionMatchSprite[i] = (int)ITEM_TYPE.SPIDER_CAVE;
				MissionMatchCount[i] = iTotalSpiderCaveInBoard;

				GameTypeTemp += "%";
				break;

			case LevelManager.TargetType.honey:
				MissionMatchSprite[i] = (int)ITEM_TYPE.TILE_HONEY;
				MissionMatchCount[i] = iTotalHoneyInBoard;

				GameTypeTemp += "^";

				break;


			case LevelManager.TargetType.FengPanel:
				MissionMatchSprite[i] = (int)ITEM_TYPE.FENG_PANEL;
				MissionMatchCount[i] = iTotalFengInBoard;

				GameTypeTemp += "?";
				break;

			case LevelManager.TargetType.Ice:
				MissionMatchSprite[i] = (int)ITEM_TYPE.FROST;
				MissionMatchCount[i] = iTotalIce2Board;

				GameTypeTemp += "N";
				break;

			case LevelManager.TargetType.mayorSmall:
				MissionMatchSprite[i] = (int)ITEM_TYPE.MAYOR;
				MissionMatchCount[i] = iTotalMayorSmallInBoard;

				GameTypeTemp += "f";
				break;

			case LevelManager.TargetType.mayorLarge:
				MissionMatchSprite[i] = (int)ITEM_TYPE.MAYOR_16;
				MissionMatchCount[i] = iTotalMayorLargeInBoard;

				GameTypeTemp += "g";
				break;

			case LevelManager.TargetType.YellowJam:
				MissionMatchSprite[i] = (int)ITEM_TYPE.JAM_YELLOW;
				MissionMatchCount[i] = iTotalYellowJamBoard;

				GameTypeTemp += "k";
				break;

			case LevelManager.TargetType.BlueJam:
				MissionMatchSprite[i] = (int)ITEM_TYPE.JAM_BLUE;
				MissionMatchCount[i] = iTotalBlueJamBoard;

				GameTypeTemp += "l";
				break;

			case LevelManager.TargetType.OrangeJam:
				MissionMatchSprite[i] = (int)ITEM_TYPE.JAM_ORANGE;
				MissionMatchCount[i] = iTotalOrangeJamBoard;
				
				GameTypeTemp += "m";
				break;

			case LevelManager.TargetType.GreenJam:
				MissionMatchSprite[i] = (int)ITEM_TYPE.JAM_GREEN;
				MissionMatchCount[i] = iTotalGreenJamBoard;
				
				GameTypeTemp += "n";
				break;

			case LevelManager.TargetType.PinkJam:
				MissionMatchSprite[i] = (int)ITEM_TYPE.JAM_PINK;
				MissionMatchCount[i] = iTotalPinkJamBoard;
				
				GameTypeTemp += "o";
				break;

			case LevelManager.TargetType.PurpleJam:
				MissionMatchSprite[i] = (int)ITEM_TYPE.JAM_PURPLE;
				MissionMatchCount[i] = iTotalPurpleJamBoard;

				GameTypeTemp += "p";
				break;

			case LevelManager.TargetType.BeeUP:
				MissionMatchSprite[i] = (int)UNCOVERED_ITEM_TYPE.BEE;
				MissionMatchCount[i] = iTotalBeeUPBoard;
				
				GameTypeTemp += "q";
				break;

			case LevelManager.TargetType.HeatherSmall:
				MissionMatchSprite[i] = (int)UNCOVERED_ITEM_TYPE.HEATHER_S;
				MissionMatchCount[i] = iTotalHeatherSmallInBoard;
				
				GameTypeTemp += "s";
				break;

			case LevelManager.TargetType.HeatherLarge:
				MissionMatchSprite[i] = (int)UNCOVERED_ITEM_TYPE.HEATHER_L;
				MissionMatchCount[i] = iTotalHeatherLargeInBoard;
				
				GameTypeTemp += "t";
				break;
					
			// Any other type stops conversion with an exception; slots already written keep their
			// values and GameType is not updated.
			default:
				throw new System.InvalidOperationException("Invalid target type");
			}
		}

		// Each colour allowed by the entry but not used as a target adds an "O". Example: Yellow
		// with its special state off, Box, None and None with ColorCount 5 give "OB", then "OOO",
		// so "OBOOO" with MissionObjectNum 2. A zero or negative difference adds nothing.
		int remainColorCount = levelInfo.ColorCount - activeTargetCount;
		
		// Generate Split Color for No Target ColorCount
		if(remainColorCount > 0)
		{
			for(int i = 0; i < remainColorCount; i++)
			{
				GameTypeTemp += "O";
			}
		}



		GalsafenDebug.Log(string.Format("GameType : {0}", GameTypeTemp));
		GameType = GameTypeTemp;
		MissionObjectNum = targetCount;

		// Called only after GameType, the slots and MissionObjectNum have been written for this
		// level.
		makeEnableSpawnSprites();
	}
}
