/*
 * LevelManager is a lazily created ScriptableObject singleton that holds the state of the current
 * level: its number, board size, object layout, mission targets and colour set. SetLevel folds the
 * requested number back into range and then refreshes the board size, layout, missions and
 * treasure goals in a fixed order. GetLevelInfo(int) runs the same refresh without folding and
 * packs the results into a Hashtable: a row-major tile string, up to four mission targets, and
 * comma-separated colour lists. Initialize prepares the collections that these readers index.
 * Level, Stage and StageLevel are all derived from LevelNum.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Collections;

// uses Regular Express Expression
using System.Text.RegularExpressions;
using System.Text;
#pragma warning disable 108,114

public partial class LevelManager : ScriptableObject
{
    /// <summary>
    /// When true, Initialize returns at once and leaves every collection and MapVersion as they
    /// are.
    /// </summary>
    public bool _initialized = false;
    public int[] CurrentObjectColorList;            //미션에 필요한 오브젝트 정보

    public int MissionObjectNum;                    //미션에서 사용해야하는 오브젝트
    public int[] MissionMatchSprite;                //미션에서 메칭 스프라이트 모양
    public int[] MissionMatchCount;                 //미션에서 메칭 카운트
    public List<Vector2> RoadPosition;              //길 위치
    public Dictionary<int, Vector2> StartPosition;  //시작 위치
    public List<Vector2> GoalPosition;              //골 위치

    public Dictionary<int, Vector2> GearPosition;   //기계팔 위치

    public Vector4[] WarpPosition;                  //워프용 배열
    public List<int> NormalList;                    //노말 초기화 갯수 체크
    public Dictionary<int, int> StarScoreList;      //별획득을 위한 점수 리스트
    public Dictionary<int, int> ColorPercentList;   //컬러 초기화를 위한 퍼센트 리스트
    /// <summary>
    /// Row index into ObjectColorList. GetLevelInfo(int) reads row iColorSet, so the value must lie
    /// between 0 and 9 or the lookup throws.
    /// </summary>
    public int iColorSet;
    /// <summary>
    /// Per-level data keyed by the level number. BoardSizeCheck and GetLevelInfo() look up LevelNum
    /// here, and a level with no entry falls back to defaults or null.
    /// </summary>
    private Dictionary<int, NewLevelInfo> _levelInfoList = new Dictionary<int, NewLevelInfo>();
    /// <summary>
    /// The level number, counted from 1. Stage() and StageLevel() subtract 1 before dividing, so
    /// level 1 gives stage 0, step 0.
    /// </summary>
    private int LevelNum = 1;
    private bool Mouse;
    private bool Spider;
    private int iBoardSize;                         //보드판 크기
    private int StarLevel;
    private int MaxObjectType = 67;                 //배열에서 사용할 오브젝트 최대 갯수

    /// <summary>
    /// Ten colour sets of six entries each, holding values 1 to 6. GetLevelInfo(int) takes the
    /// first NumOfActiveTypeCheck() columns of row iColorSet and subtracts 1 from each, so more
    /// than six active types would run past the row.
    /// </summary>
    public int[,] ObjectColorList = {               //아이템 컬러리스트
        { 6, 5, 2, 3, 4, 1}, { 1, 2, 3, 4, 5, 6}, { 2, 6, 1, 4, 3, 5}, { 3, 2, 6, 1, 4, 5}, { 4, 2, 3, 5, 1, 6}, 
        { 5, 3, 2, 6, 1, 4}, { 6, 1, 5, 2, 3, 4}, { 1, 4, 5, 3, 2, 6}, { 6, 5, 1, 2, 4, 3}, { 1, 6, 2, 4, 5, 3} 
    };

    private int[] iMoveCountList =      // 레벨에서 사용할 무브 카운트
    {
        26,26,26,26,26,26,26,26,26,26,
        28,26,28,26,28,28,28,26,28,26,
        28,25,28,30,30,30,30,32,32,30,
        32,25,28,28,27,25,28,30,33,30,
        30,32,30,25,28,30,32,30,27,33,
        35,27,23,23,25,25,27,27,25,28,
        25,25,23,23,23,28,22,27,27,25,
        25,25,27,35,25,25,27,25,32,32,
        30,30,33,27,27,27,27,27,30,35,
        30,27,27,27,22,27,27,27,27,27,
        27,33,27,35,32,27,40,33,33,35,
        27,28,23,38,33,38,28,28,30,30,
        38,32,32,35,30,30,38,35,32,30,
        35,32,30,32,32,32,35,22,22,22,
        22,27,27,27,27,32,27,27,35,40,
        45,30,25,37,25,28,27,28,25,27,
        37,32,38,27,27,35,27,25,25,33,
        27,36,33,30,37,40,43,28,33,28,
        28,30,50,33,23,27,23,30,33,33,
        33,38,50,50,33,35,40,30,40,27,
        25,28,33,33,33,25,28,28,28,28,
        28,35,30,30,35,30,30,40,40,30,
        30,30,30,30,30,30,28,30,30,40,
        40,30,30,30,30,30,35,35,35,35,
        35,35,38,38,45,35,35,35,35,45,
        50,35,30,30,35,38,40,35,35,35,
        45,45,35,40,40,35,40,35,35,35,
        35,35,45,20,20,20,20,20,23,25,
        25,25,30,25,25,28,28,20,20,25,
        22,22,22,22,22,22,22,25,30,20,
        20,30,25,25,25,30,30,30,30,30,
        30,30,43,30,30,30,25,30,40,25,
        25,25,25,30,30,30,30,30,30,40,
        35,35,30,30,30,30,30,30,30,30,
        30,30,30,30,30,25,20,25,25,25,
        25,25,25,22,25,25,25,25,22,25,
        25,25,30,30,20,23,35,30,30,35,
        30,35,35,38,30,35,30,30,30,40,
        22,25,20,30,35,30,30,30,35,30,
        33,35,35,30,35,40,40,40,35,30,
        35,35,35,40,40,40,35,35,40,40,
        40,35,35,35,35,40,40,30,30,40,
        40,35,40,40,35,35,45,40,40,45,
        45,35,35,35,35,35,35,35,35,45,
        40,35,30,35,30,35,35,35,30,35,
        30,30,30,30,30,35,35,30,35,35,
        35,25,25,30,25,25,30,30,30,25,
        35,35,35,35,35,30,30,30,30,30,
        30,35,35,35,35,35,40,40,40,35,
        35,40,35,35,35,35,35,35,35,35,
        35,35,35,35,35,40,35,35,35,35,
        40,35,35,40,35,35,40,35,35,35,
        35,40,30,30,30,35,35,35,35,35,
        35,35,35,35,35,35,35,35,35,35,
        35,35,35,35,28,28,28,22,28,30,
        30,30,40,35,28,30,30,30,35,35,
        35,30,25,25,35,30,35,40,35,35,
        35,40,35,35,35,35,30,40,30,45,
        45,45,45,45,35,40,40,35,40,45,
        40,40,40,40,25,25,25,25,45,45,
        45,45,25,45,
    };

    public int GetDustCount()
    {
        return iTotalDustInBoard;
    }

    public int GetBombCount()
    {
        return iTotalBombInBoard;
    }
    
    private int iMoveCount;
    private int[,] LevelObjectList;                 //레벨의 배치정보
    private int iTotalBoxInBoard;
    private int iTotalIceInBoard;
    private int iTotalWebInBoard;
    private int iTotalDustInBoard;
    private int iTotalWaterInBoard;
    private int iTotalStoneInBoard;
    private int iTotalBombInBoard;
    private int iTotalMouseInBoard;
    private int iTotalDungsInBoard;
    private int iTotalGhostInBoard;
    private int iTotalIceBagInBoard;
    private int iTotalChochInBoard;
    private int iTotalSpiderCaveInBoard;
    private int iTotalHoneyInBoard;
    private int iTotalFengInBoard;
    private int iTotalIce2Board;
    private int iTotalMayorSmallInBoard;
    private int iTotalMayorLargeInBoard;
    private int iTotalYellowJamBoard;
    private int iTotalBlueJamBoard;
    private int iTotalOrangeJamBoard;
    private int iTotalGreenJamBoard;
    private int iTotalPinkJamBoard;
    private int iTotalPurpleJamBoard;
    private int iTotalBeeUPBoard;
    private int iTotalHeatherSmallInBoard;
    private int iTotalHeatherLargeInBoard;

    private static LevelManager _instance;
    /// <summary>
    /// The first read creates the instance with ScriptableObject.CreateInstance and every later
    /// read returns that same object. The getter does not call Initialize, so that step is the
    /// caller's.
    /// </summary>
    public static LevelManager inst
    {
        get
        {
            if (_instance == null)
            {
                _instance = ScriptableObject.CreateInstance<LevelManager>();
            }
            return _instance;
        }
    }

    public int MapVersion {get; set;}
	
    public Vector2[] TreasureGoal;
    /// <summary>
    /// SetLevel resets this to eNone on every call, so SetRankMode must come after SetLevel for the
    /// mode to stick. GetLevelInfo(int) does not touch it.
    /// </summary>
    public RankMode eRankMode = RankMode.eNone;

    /// <summary>
    /// GetLevelInfo(int) counts the capital letter S in this string to decide how many colours also
    /// go into the special list. The default value contains no capital S, which gives zero special
    /// colours.
    /// </summary>
    public string GameType = "InvalidGameType";

    /// <summary>
    /// Reports the dungs count under the jump name; the value is iTotalDungsInBoard, unchanged.
    /// </summary>
    public int JumpObjectCount
    {
        get
        {
            return iTotalDungsInBoard;
        }
    }
        
    /// <summary>
    /// Reports the ghost count under the machine name; the value is iTotalGhostInBoard, unchanged.
    /// </summary>
    public int MachineObjectCount
    {
        get
        {
            return iTotalGhostInBoard;
        }
    }

    private int iGravityType = 1;
    private int FreeItem = 2;
    #region System

    /// <summary>
    /// LoadLevelInfoFromClient runs before the collections are allocated. The mission arrays get
    /// exactly four slots, matching the four-iteration target loop in GetLevelInfo(int).
    /// </summary>
    public void Initialize()
    {
        if (_initialized) return;

        MapVersion = 0;

        LoadLevelInfoFromClient();

        MissionMatchSprite = new int[4];
        MissionMatchCount = new int[4];

        RoadPosition = new List<Vector2>();
        GoalPosition = new List<Vector2>();
        GearPosition = new Dictionary<int, Vector2>();
        NormalList = new List<int>();

        StartPosition = new Dictionary<int, Vector2>();
        StarScoreList = new Dictionary<int, int>();
    }

    /// <summary>
    /// Unlike SetLevel, this stores the level number as given, without the GetLevelValue wrap, and
    /// leaves eRankMode alone. The returned keys are level, size, count, tiles, targets, colors,
    /// special, GameType, mouse and spider.
    /// </summary>
    public Hashtable GetLevelInfo(int level)
    {
        LevelNum = level;
        Hashtable info = new Hashtable();

        // BoardSizeCheck must run first because the tile loop below uses iBoardSize as its width
        // and height.
        BoardSizeCheck();
        MoveCountCheck();
        LevelObjectList = LevelObject();
        MissionObjectCheck();
        TreasureGoalCheck();
        info.Add("level", level);
        info.Add("size", iBoardSize);
        info.Add("count", iMoveCount);

        // The tile string is row-major, with y in the outer loop and x in the inner one, giving
        // iBoardSize squared characters. On an 8x8 board the cell at x=2, y=1 is character 1*8+2 =
        // 10.
        StringBuilder builder = new StringBuilder(256);

        if (LevelObjectList != null)
        {
            for (int y = 0; y < iBoardSize; y++)
            {
                for (int x = 0; x < iBoardSize; x++)
                {
                    // Each cell starts as "." and every layout row at that cell can overwrite it,
                    // so a later row wins. The exceptions are the stacking kinds 2, 3 and 4, which
                    // combine. Kinds with no case, such as 11 or 22 to 27, leave the symbol
                    // unchanged.
                    string symbol = ".";
                    // Each row of LevelObjectList holds the object kind, x and y, so
                    // Length / ELEMENT.MAX is the row count. Every cell scans all rows, so the cost
                    // is board cells times objects.
                    for (int i = 0; i < LevelObjectList.Length / (int)ELEMENT.MAX; i++)
                    {
                        if (LevelObjectList[i, 1] == x && LevelObjectList[i, 2] == y)
                        {
                            switch (LevelObjectList[i, (int)ELEMENT.TYPE])
                            {
                                case 0: symbol = "B"; break;
                                case 1: symbol = "X"; break;
                                case 2:
                                    // Kind 2 writes "I" only on an empty cell, or turns an
                                    // existing "D" into "C". On any other symbol, such as "B", it
                                    // changes nothing. Dust followed by ice and ice followed by
                                    // dust both end as "C".
                                    if (symbol == ".") symbol = "I";
                                    else if (symbol == "D") symbol = "C";
                                    break;
                                case 3:
                                    if (symbol == ".") symbol = "W";
                                    else if (symbol == "D") symbol = "V";
                                    break;
                                case 4:
                                    // Kind 4 combines in either order: on "I" it gives "C", on "W"
                                    // it gives "V". A cell with web and then dust ends as "V", the
                                    // same result as dust and then web.
                                    if (symbol == ".") symbol = "D";
                                    else if (symbol == "I") symbol = "C";
                                    else if (symbol == "W") symbol = "V";
                                    break;
                                case 5: symbol = "P"; break;
                                case 6: symbol = "Q"; break;
                                case 7: symbol = "A"; break;
                                case 8: symbol = "Z"; break;
                                case 9: symbol = "U"; break;
                                case 10:
                                    // Every branch of kind 10 keeps the symbol it already had, so
                                    // this kind never changes the output.
                                    if (symbol == "F")
                                        symbol = "F";
                                    else if (symbol == "G")
                                        symbol = "G";
                                    break;
                                case 12: symbol = "Y"; break;  // gear_stop
                                case 13: symbol = "R"; break;
                                case 14: symbol = "M"; break;
                                case 15: symbol = "H"; break;
                                case 16: symbol = "L"; break;  // machine_P
                                case 17: symbol = "1"; break;
                                case 18: symbol = "2"; break;
                                case 19: symbol = "3"; break;
                                case 20: symbol = "4"; break;
                                case 21: symbol = "5"; break;  // torimuri
                                case 28: symbol = "@"; break;  // jump_ready
                                case 29: symbol = "#"; break;  // jump_0
                                case 30: symbol = "$"; break;  // mouse
                                case 31: symbol = "J"; break;  // small_box
                                case 32: symbol = "K"; break;
                                case 33: symbol = "%"; break;
                                case 34: symbol = "^"; break;  // ice2
                                case 35: symbol = "?"; break;
                                case 36: symbol = "("; break;  // mayor_small
                                case 37: symbol = ")"; break;  // mayor_large
                                case 38: symbol = "["; break;  // beeUP
                                case 39: symbol = "]"; break;
                                case 40: symbol = "N"; break;  // bee_DOWN
                                // Jam.
                                case 41: symbol = "a"; break;  // yellow_Jam
                                case 42: symbol = "b"; break;
                                case 43: symbol = "c"; break;
                                case 44: symbol = "d"; break;
                                case 45: symbol = "e"; break;  // pink_Jam
                                case 46: symbol = "f"; break;  // purple_Jam
                                case 47: symbol = "g"; break;  // invincible_monster_1
                                case 48: symbol = "h"; break;  // invincible_monster_2
                                case 49: symbol = "i"; break;  // invincible_monster_3
                                case 50: symbol = "j"; break;  // invincible_monster_4
                                case 51: symbol = "k"; break;  // forbidden_sticky

                                case 52: symbol = "l"; break;  // item_bottom_wing_b
                                case 53: symbol = "m"; break;  // item_bottom_jet_b
                                case 54: symbol = "n"; break;  // item_bottom_rocket_b
                                case 55: symbol = "o"; break;  // item_bottom_line_b
                                case 56: symbol = "p"; break;  // item_bottom_wrapper_b
                                case 57: symbol = "q"; break;  // item_bottom_disco_b
                                case 58: symbol = "r"; break;  // item_bottom_wing
                                case 59: symbol = "s"; break;  // item_bottom_jet
                                case 60: symbol = "t"; break;  // item_bottom_rocket
                                case 61: symbol = "u"; break;  // item_bottom_line
                                case 62: symbol = "v"; break;  // item_bottom_wrapper
                                case 63: symbol = "w"; break;  // item_bottom_disco

                                case 64: symbol = "y"; break;  // heather1-1.
                                
                            }
                        }
                    }
                    builder.Append(symbol);
                }
            }
        }
        else
        {
            // When there is no layout, the string is all dots but has the same length, so readers
            // can still index it as iBoardSize by iBoardSize.
            for(int i=0; i<iBoardSize * iBoardSize; i++)
                builder.Append(".");
        }
        info.Add("tiles", builder.ToString());

        ArrayList targets = new ArrayList();
        // Each of the four mission slots maps its sprite value to a TargetType. A value that
        // matches no case keeps type 0, and the check below drops that slot.
        for (int i = 0; i < 4; ++i)
        {
            int type = 0;
            int count = MissionMatchCount[i];

            switch (MissionMatchSprite[i])
            {
                case 0: type = (int)TargetType.None; break;
                // Normal-colour targets are encoded as S_TYPE.NORMAL plus a C_TYPE offset.
                // C_TYPE.R is reported as TargetType.Purple.
                case (int)S_TYPE.NORMAL + (int)C_TYPE.Y: type = (int)TargetType.Yellow; break;
                case (int)S_TYPE.NORMAL + (int)C_TYPE.B: type = (int)TargetType.Blue; break;
                case (int)S_TYPE.NORMAL + (int)C_TYPE.O: type = (int)TargetType.Orange; break;
                case (int)S_TYPE.NORMAL + (int)C_TYPE.G: type = (int)TargetType.Green; break;
                case (int)S_TYPE.NORMAL + (int)C_TYPE.P: type = (int)TargetType.Pink; break;
                case (int)S_TYPE.NORMAL + (int)C_TYPE.R: type = (int)TargetType.Purple; break;

                case (int)ITEM_TYPE.ICE: type = (int)TargetType.Oak; break;
                case (int)ITEM_TYPE.BOX: type = (int)TargetType.Box; break;
                case (int)ITEM_TYPE.WEB: type = (int)TargetType.Web; break;

                case (int)ITEM_TYPE.FISHING_1: type = (int)TargetType.Treasure1; break;
                case (int)ITEM_TYPE.FISHING_2: type = (int)TargetType.Treasure2; break;
                case (int)ITEM_TYPE.TILE_DUST: type = (int)TargetType.Dust; break;
                case (int)ITEM_TYPE.STONE: type = (int)TargetType.Stone; break;
                case (int)ITEM_TYPE.WATER_TILE: type = (int)TargetType.Water; break;
                case (int)ITEM_TYPE.BOMB_1: type = (int)TargetType.Bomb; break;
				
                case (int)ITEM_TYPE.MOUSE_PANEL: type = (int)TargetType.MousePanel; break;
                case (int)ITEM_TYPE.DUNGS_PANEL: type = (int)TargetType.DungsPanel; break;
                case (int)ITEM_TYPE.GHOST_PANEL: type = (int)TargetType.GhostPanel; break;
                case (int)ITEM_TYPE.CHOCO: type = (int)TargetType.Choco; break;
                case (int)ITEM_TYPE.SPIDER_CAVE: type = (int)TargetType.SpiderCave; break;
                case (int)ITEM_TYPE.TILE_HONEY: type = (int)TargetType.honey; break;
                case (int)ITEM_TYPE.FENG_PANEL: type = (int)TargetType.FengPanel; break;
				
                case (int)ITEM_TYPE.FROST: type = (int)TargetType.Ice; break;
                case (int)ITEM_TYPE.MAYOR: type = (int)TargetType.mayorSmall; break;
                case (int)ITEM_TYPE.MAYOR_16: type = (int)TargetType.mayorLarge; break;
                case (int)ITEM_TYPE.JAM_YELLOW: type = (int)TargetType.YellowJam; break;
                case (int)ITEM_TYPE.JAM_BLUE: type = (int)TargetType.BlueJam; break;

                case (int)ITEM_TYPE.JAM_ORANGE: type = (int)TargetType.OrangeJam; break;
                case (int)ITEM_TYPE.JAM_GREEN: type = (int)TargetType.GreenJam; break;
                case (int)ITEM_TYPE.JAM_PINK: type = (int)TargetType.PinkJam; break;
                case (int)ITEM_TYPE.JAM_PURPLE: type = (int)TargetType.PurpleJam; break;
                case (int)UNCOVERED_ITEM_TYPE.BEE: type = (int)TargetType.BeeUP; break;
                case (int)UNCOVERED_ITEM_TYPE.HEATHER_S: type = (int)TargetType.HeatherSmall; break;
                case (int)UNCOVERED_ITEM_TYPE.HEATHER_L: type = (int)TargetType.HeatherLarge; break;
                default: break;
            }

            // The count is copied exactly as stored, so a kept target can carry a count of 0.
            if (type != 0)  // not empty slot
            {
                Hashtable target = new Hashtable();
                target.Add("type", type);
                target.Add("count", count);
                targets.Add(target);
            }
        }
        info.Add("targets", targets);

        List<int> _colors = new List<int>();
        List<int> _special = new List<int>();

        // Regex.Matches is case-sensitive here, so only capital S counts. A GameType containing
        // two capital S characters gives two special colours.
        int nNumOfSpecialType = Regex.Matches(GameType, "S").Count;
        // NumOfActiveTypeCheck() is called again on every iteration. The first nNumOfSpecialType
        // colours in set order, taken before sorting, also go into the special list.
        for (int i = 0; i < NumOfActiveTypeCheck(); i++)
        {
            // Subtracting 1 moves the stored 1 to 6 into 0 to 5. For example, iColorSet 2 with
            // four active types reads 2, 6, 1, 4, which becomes 1, 5, 0, 3 and sorts to "0,1,3,5".
            // With two special types, the special list is "1,5".
            int color = ObjectColorList[iColorSet, i] - 1;
            _colors.Add(color);

            if (i < nNumOfSpecialType)
                _special.Add(color);
        }

        _colors.Sort();
        _special.Sort();

        StringBuilder builder_colors = new StringBuilder(12);       // 아이템 12개
        StringBuilder builder_special = new StringBuilder(12);
        // This is a comma join: the first value is appended bare and each later one gets a leading
        // comma. An empty list yields an empty string.
        for(int i=0;i<_colors.Count;i++)
            builder_colors.Append(builder_colors.Length == 0 ? _colors[i].ToString() : string.Format(",{0}", _colors[i]));

        for (int i = 0; i < _special.Count; i++)
            builder_special.Append(builder_special.Length == 0 ? _special[i].ToString() : string.Format(",{0}", _special[i]));

        info.Add("colors", builder_colors.ToString());
        info.Add("special", builder_special.ToString());

        info.Add("GameType", GameType);
        info.Add("mouse", Mouse);
        info.Add("spider", Spider);

        return info;
    }

    /// <summary>
    /// Returns the entry for the current LevelNum, or null when the table has none. It reflects
    /// whatever SetLevel or GetLevelInfo(int) stored last.
    /// </summary>
    public NewLevelInfo GetLevelInfo()
    {
        if (!_levelInfoList.ContainsKey(LevelNum))
            return null;

        return _levelInfoList[LevelNum];
    }

    public void SetLevel(int iStageNum, int iStageLevel)
    {
        // This is the inverse of Stage() and StageLevel(). Stage 3, step 4 gives 3*10+5 = 35, and
        // 35 maps back to (34/10, 34%10) = (3, 4).
        SetLevel(iStageNum * 10 + (iStageLevel + 1));
    }

    private int GetLevelValue(int nLevel)
    {
        // Levels up to nMaxLevel pass through unchanged. Levels above it go down by the overshoot
        // rounded up to a multiple of 100. With a maximum of 500: level 550 is over by 50 and
        // becomes 450, level 600 is over by 100 and becomes 500, and level 601 is over by 101 and
        // becomes 401.
        int nTemp = MonoSingleton<MainSystem>.inst.nMaxLevel;
        int nOverMax = nLevel - nTemp;
        if (nOverMax <= 0)
        {
            nTemp = nLevel;
        }
        else
        {
            int nStep = ((nOverMax - 1) / 100) * 100 + 100;
            nTemp = nLevel - nStep;
        }
        return nTemp;
    }

    /// <summary>
    /// The refresh order matches GetLevelInfo(int): board size first, then move count, layout,
    /// missions and treasure goals. The order is the same in both places.
    /// </summary>
    public void SetLevel(int iLevel, bool showlog = true)
    {
        LevelNum = GetLevelValue(iLevel);

        BoardSizeCheck();
        MoveCountCheck();
        LevelObjectList = LevelObject();
        MissionObjectCheck();
        TreasureGoalCheck();

        eRankMode = RankMode.eNone;

        if (showlog)
        {
            // The log shows the level after the wrap, so it can differ from the iLevel that was
            // passed in.
            GalsafenDebug.Log("* Set Level : " + this.Level() + " (" + this.Stage() + ", " + this.StageLevel() + ")");
        }
    }

    public void SetRankMode(RankMode eMode)
    {
        eRankMode = eMode;
    }

    // 옮겨온 아이템 가격. 옮기려면 레벨당 가격이 책정되어 있어야 합니다.
    public int GetLevelPrice(int iLevel)
    {
        // Returns 500 for every level; iLevel is not read.
        return 500;
    }

    // 옮겨온 아이템 판매 제한시간. 옮기려면 레벨당 제한시간이 책정되어 있어야 합니다.
    public int GetSellTime(int level)
    {
        return 0;   // 제한시간은 사용하지 않음.
    }

    public int Level()
    {
        return LevelNum;
    }    

    public int Stage()
    {
        // Integer division groups levels in tens: levels 1 to 10 are stage 0 and level 11 is stage
        // 1.
        return (LevelNum - 1) / 10;
    }

    public int StageLevel()
    {
        // Gives the 0-based step within the stage: level 10 is step 9 and level 11 is step 0.
        return (LevelNum - 1) % 10;
    }

    public int[,] GetLevelObjectList()
    {
        return LevelObjectList;
    }
    
    public bool isMouseEnabled()
    {
        return Mouse;
    }
    
    public int isGravityType()
    {
        return iGravityType;
    }

    public bool isSpiderEnabled()
    {
        return Spider;
    }

    /// <summary>
    /// Levels up to 340 split into five groups of 68. Level 69 becomes "stage2-1" and level 340
    /// becomes "stage5-68". Levels above 340 use the raw number, such as "stage341". Level 0 gives
    /// "stage1-0" because of integer truncation.
    /// </summary>
    public string GetStageName(int iLevel)
    {
        string sStageName = string.Empty;
        
        // 1-1, 1-2 이런 형식으로 바꿔달라는 기획 요청에 따라서 형식 바꿈.
        if( iLevel <= 340 )
            sStageName = string.Format("stage{0}-{1}", ((iLevel - 1) / 68) + 1, (iLevel - 1) % 68 + 1);
        else
            sStageName = string.Format("stage{0}", iLevel);
        return sStageName;
    }
    
    public void BoardSizeCheck()
    {
        // A stored BoardSize takes priority. Without one, levels below 273 use 8 and the rest use
        // 9.
        if (_levelInfoList.ContainsKey(LevelNum))
            iBoardSize = _levelInfoList[LevelNum].BoardSize;
        else
            iBoardSize = (LevelNum < 273) ? 8 : 9;

    }

    public float GetPieceSize()
    {
        // Both listed sizes set the same 2.1 as the default, so every board size returns 2.1.
        float fPieceSize = 2.1f;
        switch (iBoardSize)
        {
            case 8: fPieceSize = 2.1f; break;
            case 9: fPieceSize = 2.1f; break;
        }
        return fPieceSize;
    }

    public int GetBoardSize()
    {
        return iBoardSize;
    }

    /// <summary>
    /// Runs the same setup as Initialize but skips the _initialized guard and the MapVersion reset.
    /// Calling it replaces any collections that already exist.
    /// </summary>
    void Start()
    {
        LoadLevelInfoFromClient();

        MissionMatchSprite = new int[4];
        MissionMatchCount = new int[4];

        RoadPosition = new List<Vector2>();
        GoalPosition = new List<Vector2>();
        GearPosition = new Dictionary<int, Vector2>();
        NormalList = new List<int>();

        StartPosition = new Dictionary<int, Vector2>();
        StarScoreList = new Dictionary<int, int>();

    }

    #endregion

    private List<int> m_enableSpawnSprites = new List<int>();
}
