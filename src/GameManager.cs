using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The match-3 core of the game scene. It builds the board of LevelManager's current level when it
/// wakes, takes the player's drags and taps, and runs swaps, matches, falls and refills until the
/// board is still. Panels and pieces carry out their own rules through their definitions;
/// GameManager1 hears of moves, goals and the end of the level.
/// </summary>
public class GameManager : MonoBehaviour
{
	public Board[,] board;
	public int boardWidth;
	public int boardHeight;
	public PanelDefinition[] panelTypes;
	public PieceDefinition[] pieceTypes;
	public AnimScript animScript;
	public AudioScript audioScript;
	public WinningConditions wc;
	public SpawnObjectExtracterOnRetryCount spawnExtracter = new SpawnObjectExtracterOnRetryCount { m_retryProbability = { 0f, 0.1f, 0.2f, 0.3f } };

	public bool canMove;
	public bool isGameOver;
	public bool checkedPossibleMove;
	public bool isCheckingPossibleMoves;
	public int SpecialGimmickCount;
	public bool EndingEvent;
	public bool GearMoveEnd = true;
	public bool isGearDelay;
	public bool isChocoPanel;
	public bool isChocoInstance;
	public bool isChocoEndInstance;
	public GameObject TutorialObject;
	public float gemSwitchSpeed = 0.2f;
	public float fallTime = 0.1f;

	// panelTypes indices
	public const int BASIC = 0;
	public const int BOX = 1;
	public const int ICE = 2;
	public const int WEB = 3;
	public const int WATER = 4;
	public const int STONE = 5;
	public const int ATTACK_A = 6;
	public const int ATTACK_D = 9;
	public const int GEAR = 10;
	public const int BOMB = 11;
	public const int DUNGS = 12;
	public const int GHOST = 13;
	public const int CHOCO = 14;
	public const int CAVE = 15;
	public const int HONEY = 16;
	public const int MOUSE = 17;
	public const int DUNGS_BROKEN = 18;
	public const int FENG = 19;
	public const int FENG_V = 20;
	public const int FENG_SMALL = 21;
	public const int FENG_V_SMALL = 22;
	public const int GHOST_BROKEN = 23;
	public const int FROST = 24;
	public const int MAYOR = 25;
	public const int HEATHER = 26;
	public const int ICEBAG = 27;
	public const int ICEBAG_SMALL = 28;
	public const int ICE_EMPTY = 29;
	public const int JAM = 30;
	public const int BEE = 36;
	public const int FIRE = 37;
	public const int FIRE_A = 38;
	public const int EMPTY = 42;
	public const int MAYOR_SMALL = 43;
	public const int HEATHER_SMALL = 44;
	public const int GLASS = 45;
	public const int GRASS = 46;
	public const int BEE_CLIMBED = 59;
	// pieceTypes indices
	public const int NORMAL = 0;
	public const int HORIZONTAL = 1;
	public const int VERTICAL = 2;
	public const int DUST = 3;
	public const int TREASURE = 4;
	// a treasure's slotNum is this plus its treasure goal (0 or 1)
	public const int TREASURE_SLOT = 10;

	static readonly string[] colourNames = { "none", "yellow", "blue", "orange", "green", "pink", "purple" };
	static readonly string[] jamNames = { "corn", "blue", "acorn", "leaf", "apple", "grapes" };
	// Goal icon sprite ids by LevelManager.MissionMatchSprite value, as MissionTest shows them.
	static readonly int[] goalSprites = { 18, 6, 0, 12, 9, 15, 3, 21, 38, 40, 27, 42, 46, 60, 74, 73, 80, 77, 93, 81, 97, 90, 96, 16, 30, 31, 44, 48, 49, 94, 59, 95, 82, 83, 98, 87, 100 };

	Transform boardRoot;
	readonly tk2dSpriteCollectionData sprites = new tk2dSpriteCollectionData();
	readonly List<int> colours = new List<int>();
	readonly List<int> treasureSlots = new List<int>();   // mission slot of each treasure goal
	bool built;
	bool playing;
	bool settling;
	bool swapping;
	bool shuffling;
	int busy;      // timed hits and merges still running
	int changes;   // grows with every change of a piece or panel
	int combo;
	int gearJobs;
	int beesDown;
	// the cells of the last swap: a special made by it appears there
	Board movedA;
	Board movedB;
	Board webPick;          // the first cell picked with the web item

	GameManager1 gm1
	{
		get
		{
			return MonoSingleton<GameManager1>.inst_noneCreate;
		}
	}

	void Awake()
	{
		JMFUtils.gm = this;
		wc = GetComponent<WinningConditions>();
		if (wc == null)
		{
			wc = gameObject.AddComponent<WinningConditions>();
		}

		JMFUtils.wc = wc;
		animScript = GetComponent<AnimScript>();
		if (animScript == null)
		{
			animScript = gameObject.AddComponent<AnimScript>();
		}

		audioScript = GetComponent<AudioScript>();
		if (audioScript == null)
		{
			audioScript = gameObject.AddComponent<AudioScript>();
		}

		if (GetComponent<BoardLayout>() == null)
		{
			gameObject.AddComponent<BoardLayout>();
		}
		// The level the player chose (level grid, next, level select) is the one the board is built from.
		MainSystem main = MonoSingleton<MainSystem>.inst_noneCreate;
		if (main != null)
		{
			LevelManager.inst.SetLevel(main.Level);
		}

		BuildTables();
		BuildBoard();
	}

	void Start()
	{
		foreach (Board c in board)
		{
			c.panel.pnd.onGameStart(c);
		}
	}

	// Out of moves with no ending under way (GameManager1 may call a fail off and leave the result to
	// the board): GameManager1 is asked for the result again.
	void Update()
	{
		GameManager1 g = gm1;
		if (playing && !isGameOver && !g.isBeeUpFailed && g.nEndingState == EndState.INIT
			&& g.m_moveCheck != null && g.m_moveCheck.MoveCount <= 0 && checkedPossibleMove && LastCheck())
		{
			g.GameSuccess();
		}
	}

	#region Building

	// One component per panel kind and per piece kind, on this object, unless the scene gave them.
	void BuildTables()
	{
		if (panelTypes == null || panelTypes.Length == 0)
		{
			PanelDefinition[] p = panelTypes = new PanelDefinition[BEE_CLIMBED + 1];
			p[BASIC] = Add<BasicPanel>();
			p[BOX] = Add<BlockPanel>();
			p[ICE] = Add<LockedPanel>();
			p[WEB] = Add<LockedPanel>();
			p[WATER] = Add<WaterPanel>();
			p[STONE] = Add<StonePanel>();
			p[ATTACK_A] = Add<AttackPanelA>();
			p[ATTACK_A + 1] = Add<AttackPanelB>();
			p[ATTACK_A + 2] = Add<AttackPanelC>();
			p[ATTACK_D] = Add<AttackPanelD>();
			p[GEAR] = Add<GearPanel>();
			p[BOMB] = Add<BombPanel>();
			p[DUNGS] = Add<DungsPanel>();
			p[GHOST] = Add<GhostPanel>();
			p[CHOCO] = Add<BlockPanel>();
			p[CAVE] = Add<SpiderCavePanel>();
			p[HONEY] = Add<HoneyPanel>();
			p[MOUSE] = Add<MousePanel>();
			p[DUNGS_BROKEN] = Add<DungsPanel>();
			p[FENG] = Add<FengPanel>();
			p[FENG_V] = Add<FengVPanel>();
			p[FENG_SMALL] = Add<FengSmallPanel>();
			p[FENG_V_SMALL] = Add<FengVSmallPanel>();
			p[GHOST_BROKEN] = Add<GhostPanel>();
			p[FROST] = Add<FrostPanel>();
			p[MAYOR] = Add<MayorPanel>();
			p[HEATHER] = Add<HeatherPanel>();
			p[ICEBAG] = Add<IceBagPanel>();
			p[ICEBAG_SMALL] = Add<IceBagSmallPanel>();
			p[ICE_EMPTY] = Add<IceEmptyPanel>();
			p[JAM] = Add<JamYellowPanel>();
			p[JAM + 1] = Add<JamBluePanel>();
			p[JAM + 2] = Add<JamOrangePanel>();
			p[JAM + 3] = Add<JamGreenPanel>();
			p[JAM + 4] = Add<JamPinkPanel>();
			p[JAM + 5] = Add<JamPurplePanel>();
			p[BEE] = Add<BeeUPPanel>();
			p[FIRE] = Add<FirePanel>();
			p[FIRE_A] = Add<FirePanelA>();
			p[FIRE_A + 1] = Add<FirePanelB>();
			p[FIRE_A + 2] = Add<FirePanelC>();
			p[FIRE_A + 3] = Add<FirePanelD>();
			p[EMPTY] = Add<EmptyPanel>();
			p[MAYOR_SMALL] = Add<StonePanel>();
			p[HEATHER_SMALL] = Add<StonePanel>();
			p[GLASS] = Add<BlockPanel>();
			p[GRASS] = Add<WaterPanel>();
			p[BEE_CLIMBED] = Add<BeeUPPanel>();
		}
		if (pieceTypes == null || pieceTypes.Length == 0)
		{
			pieceTypes = new PieceDefinition[] { Add<NormalPiece>(), Add<HorizontalPiece>(), Add<VerticalPiece>(), Add<DustPiece>(), Add<TreasurePiece>() };
			pieceTypes[HORIZONTAL].isSpecial = pieceTypes[VERTICAL].isSpecial = true;
			pieceTypes[DUST].isDestructible = pieceTypes[TREASURE].isDestructible = false;
		}
	}

	T Add<T>() where T : Component
	{
		return gameObject.AddComponent<T>();
	}

	// Level object type -> panel kind and durability. The level list rows are {type, x, y}.
	static int TileKind(int type, out int durability)
	{
		durability = 0;
		switch (type)
		{
			case 0:
				return BOX;
			case 5:
				durability = 1;
				return BOX;
			case 1:
				return GLASS;
			case 29:
				durability = 1;
				return GLASS;
			case 30:
				durability = 2;
				return GLASS;
			case 63:
				durability = 3;
				return GLASS;
			case 64:
				durability = 4;
				return GLASS;
			case 2:
				return ICE;
			case 27:
				durability = 1;
				return ICE;
			case 3:
				return WEB;
			case 61:
				durability = 1;
				return WEB;
			case 62:
				durability = 2;
				return WEB;
			case 9:
				return WATER;
			case 32:
				return GRASS;
			case 10:
				return STONE;
			case 11:
				durability = 1;
				return STONE;
			case 6:
			case 7:
			case 8:
				return ATTACK_A + type - 6;
			case 12:
				return ATTACK_D;
			case 13:
				return GEAR;
			case (int)LevelObject.BOMB:
				durability = 2;
				return BOMB;
			case 15:
				durability = 2;
				return MOUSE;
			case 16:
				durability = 2;
				return DUNGS;
			case 21:
				durability = 2;
				return GHOST;
			case 31:
				return CHOCO;
			case 33:
				durability = 1;
				return CAVE;
			case 34:
				durability = 1;
				return HONEY;
			case 35:
				durability = 2;
				return FENG;
			case 36:
				durability = 2;
				return FENG_V;
			case 41:
				durability = 2;
				return FENG_SMALL;
			case 42:
				durability = 2;
				return FENG_V_SMALL;
			case 40:
				durability = 1;
				return FROST;
			case 43:
				durability = 3;
				return ICEBAG;
			case 44:
				durability = 2;
				return ICEBAG_SMALL;
			case 45:
				durability = 3;
				return ICE_EMPTY;
			case 46:
				durability = 3;
				return MAYOR_SMALL;
			case 47:
				durability = 14;
				return MAYOR;
			case 58:
			case 59:
				durability = 3;
				return HEATHER_SMALL;
			case 60:
				durability = 14;
				return HEATHER;
			case 51:
			case 52:
			case 53:
			case 54:
			case 55:
			case 56:
				durability = 2;
				return JAM + type - 51;
			case 57:
				durability = 1;
				return BEE;
			case (int)SwitchType.FIRE:
				return FIRE;
			case (int)SwitchType.A_FIRE:
			case (int)SwitchType.B_FIRE:
			case (int)SwitchType.C_FIRE:
			case (int)SwitchType.D_FIRE:
				return FIRE_A + type - (int)SwitchType.A_FIRE;
			default:
				return BASIC;   // the floats (37-39, 48-50) play as plain tiles
		}
	}

	void BuildBoard()
	{
		LevelManager lm = LevelManager.inst;
		boardWidth = boardHeight = lm.GetBoardSize();
		board = new Board[boardWidth, boardHeight];
		boardRoot = NewObject("Board", transform, Vector3.zero).transform;
		// Each cell's world position is read the way the engine places a child of this object, so the
		// gauges placed at the same local position match it exactly.
		for (int y = 0; y < boardHeight; y++)
		{
			for (int x = 0; x < boardWidth; x++)
			{
				boardRoot.localPosition = Local(x, y, 0);
				board[x, y] = new Board(this, x, y, boardRoot.position);
			}
		}

		boardRoot.localPosition = Vector3.zero;

		int[,] kinds = new int[boardWidth, boardHeight];
		int[,] durabilities = new int[boardWidth, boardHeight];
		bool[,] dust = new bool[boardWidth, boardHeight];
		int[,] list = lm.GetLevelObjectList();
		for (int i = 0; list != null && i < list.GetLength(0); i++)
		{
			int x = list[i, 1];
			int y = list[i, 2];
			if (x >= boardWidth || y >= boardHeight)
			{
				continue;
			}

			if (list[i, (int)ELEMENT.TYPE] == 4)
			{
				dust[x, y] = true;
			}
			else
			{
				kinds[x, y] = TileKind(list[i, (int)ELEMENT.TYPE], out durabilities[x, y]);
			}
		}
		// A 2x2 gimmick also covers the cells below it and to its right.
		for (int y = 0; y < boardHeight; y++)
		{
			for (int x = 0; x < boardWidth; x++)
			{
				int k = kinds[x, y];
				if (k != FENG && k != FENG_V && k != MAYOR && k != HEATHER && k != ICEBAG && k != ICE_EMPTY)
				{
					continue;
				}

				foreach (int[] d in new[] { new[] { 0, -1 }, new[] { 1, 0 }, new[] { 1, -1 } })
				{
					if (InBoard(x + d[0], y + d[1]) && kinds[x + d[0], y + d[1]] == BASIC)
					{
						kinds[x + d[0], y + d[1]] = EMPTY;
					}
				}
			}
		}

		foreach (Board c in board)
		{
			int x = c.arrayRef[0];
			int y = c.arrayRef[1];
			new BoardPanel(c, panelTypes[kinds[x, y]], durabilities[x, y]);
			MakeGauge(c, kinds[x, y]);
			isChocoPanel |= kinds[x, y] == CHOCO;
		}

		SetupColours();
		for (int y = 0; y < boardHeight; y++)
		{
			for (int x = 0; x < boardWidth; x++)
			{
				Board c = board[x, y];
				int index = y * boardWidth + x;
				int fixedColour = lm.NormalList != null && index < lm.NormalList.Count ? lm.NormalList[index] : 0;
				if (dust[x, y])
				{
					new GamePiece(c, pieceTypes[DUST], 0);
				}
				else if (Receives(c))
				{
					new GamePiece(c, pieceTypes[NORMAL], fixedColour >= 1 && fixedColour <= 6 ? fixedColour : FreshColour(x, y));
				}
			}
		}

		SetupGoals();
		built = true;
		new AtLeastOneSuggestedPieces().check(this, FindSuggestedPieces);
		RecountPanels();
	}

	// Goal counts, moves and treasures of the level, for GameManager1 and WinningConditions.
	void SetupGoals()
	{
		LevelManager lm = LevelManager.inst;
		wc.allowedMoves = lm.GetMoveCount();
		treasureSlots.Clear();
		for (int i = 0; i < Slots(); i++)
		{
			if (lm.GameType[i] == 'T' && treasureSlots.Count < 2)
			{
				treasureSlots.Add(i);
			}
		}

		wc.numOfTreasures = new int[treasureSlots.Count];
		wc.treasuresCollected = new int[treasureSlots.Count];
		for (int k = 0; k < treasureSlots.Count; k++)
		{
			wc.numOfTreasures[k] = lm.MissionMatchCount[treasureSlots[k]];
			List<Board> top = new List<Board>();
			for (int x = 0; x < boardWidth; x++)
			{
				if (board[x, boardHeight - 1].piece != null && !(board[x, boardHeight - 1].piece.pd is TreasurePiece) && board[x, boardHeight - 1].panel.pnd is BasicPanel)
				{
					top.Add(board[x, boardHeight - 1]);
				}
			}

			if (top.Count > 0 && wc.numOfTreasures[k] > 0)
			{
				top[Random.Range(0, top.Count)].createObject(pieceTypes[TREASURE], TREASURE_SLOT + k);
			}
		}
		GameManager1 g = gm1;
		g.MissionCount1 = lm.MissionMatchCount != null ? (int[])lm.MissionMatchCount.Clone() : new int[4];
		if (g.DesCount1.Length == 0)
		{
			g.DesCount1 = new int[4];
		}

		if (g.m_moveCheck != null)
		{
			g.m_moveCheck.MoveCount = lm.GetMoveCount();
		}
	}

	// Colours of the level: those of the colour and jam goals first, then the level's colour row up to its count.
	void SetupColours()
	{
		LevelManager lm = LevelManager.inst;
		colours.Clear();
		for (int i = 0; lm.MissionMatchSprite != null && i < lm.MissionMatchSprite.Length; i++)
		{
			for (int c = 1; c <= 6; c++)
			{
				if ((lm.MissionMatchSprite[i] != 0 && lm.MissionMatchSprite[i] == GoalOfColour(c) || i < lm.GameType.Length && lm.GameType[i] == 'k' + c - 1) && !colours.Contains(c))
				{
					colours.Add(c);
				}
			}
		}

		NewLevelInfo info = lm.GetLevelInfo();
		int count = Math.Min(6, Math.Max(Math.Max(3, colours.Count), info != null ? info.ColorCount : lm.NumOfActiveTypeCheck()));
		for (int i = 0; i < 6 && colours.Count < count; i++)
		{
			int c = lm.ObjectColorList[lm.iColorSet, i];
			if (!colours.Contains(c))
			{
				colours.Add(c);
			}
		}
	}

	static readonly C_TYPE[] colourTypes = { C_TYPE.Y, C_TYPE.B, C_TYPE.O, C_TYPE.G, C_TYPE.P, C_TYPE.R };
	static int GoalOfColour(int colour)
	{
		return (int)S_TYPE.NORMAL + (int)colourTypes[colour - 1];
	}

	int RandomColour()
	{
		Dictionary<int, int> weights = LevelManager.inst.ColorPercentList;
		int total = 0;
		int w;
		foreach (int c in colours)
		{
			if (weights != null && weights.TryGetValue(c - 1, out w))
			{
				total += w;
			}
		}

		if (total <= 0)
		{
			return colours[Random.Range(0, colours.Count)];
		}

		int r = Random.Range(0, total);
		foreach (int c in colours)
		{
			if (!weights.TryGetValue(c - 1, out w))
			{
				continue;
			}

			if (r < w)
			{
				return c;
			}

			r -= w;
		}
		return colours[0];
	}

	// A colour that does not line up three with the cells already filled to the left and below.
	int FreshColour(int x, int y)
	{
		for (int t = 0; t < 20; t++)
		{
			int c = RandomColour();
			if (!(x >= 2 && ColourAt(x - 1, y) == c && ColourAt(x - 2, y) == c) && !(y >= 2 && ColourAt(x, y - 1) == c && ColourAt(x, y - 2) == c))
			{
				return c;
			}
		}
		return RandomColour();
	}

	int ColourAt(int x, int y)
	{
		return board[x, y].piece != null ? board[x, y].piece.slotNum : -1;
	}

	Vector3 Local(int x, int y, float z)
	{
		float size = LevelManager.inst.GetPieceSize();
		return new Vector3((x - (boardWidth - 1) * 0.5f) * size, (y - (boardHeight - 1) * 0.5f) * size, z);
	}

	bool InBoard(int x, int y)
	{
		return x >= 0 && y >= 0 && x < boardWidth && y < boardHeight;
	}

	GameObject NewObject(string name, Transform parent, Vector3 local)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = local;
		go.transform.localScale = Vector3.one;
		return go;
	}

	tk2dSprite AddSprite(GameObject go, string spriteName)
	{
		tk2dSprite sp = go.AddComponent<tk2dSprite>();
		sp.Collection = sprites;
		sp.spriteId = SpriteId(spriteName);
		return sp;
	}

	int SpriteId(string spriteName)
	{
		if (!sprites.spriteNames.Contains(spriteName))
		{
			sprites.spriteNames.Add(spriteName);
		}

		return sprites.spriteNames.IndexOf(spriteName);
	}

	// The gauge of a launcher, attack or gear cell: a child of this object at exactly the cell's position.
	void MakeGauge(Board c, int kind)
	{
		string gaugeName = kind == GEAR ? "SpinGear" : kind == FIRE ? "Fire" : kind >= ATTACK_A && kind <= ATTACK_D ? "ATTACK_" + (char)('A' + kind - ATTACK_A)
			: kind >= FIRE_A && kind <= FIRE_A + 3 ? "FirePanel" + (char)('A' + kind - FIRE_A) : null;
		if (gaugeName == null)
		{
			return;
		}

		GameObject g = NewObject(gaugeName + "(Clone)", transform, Local(c.arrayRef[0], c.arrayRef[1], 0));
		AddSprite(g, gaugeName.ToLower());
		g.AddComponent<tk2dUIProgressBar>();
		if (kind == GEAR)
		{
			GearPanelManager gear = g.AddComponent<GearPanelManager>();
			gear.x = c.arrayRef[0];
			gear.y = c.arrayRef[1];
		}
		else if (kind == FIRE)
		{
			NewObject("Fire_SPINE", g.transform, Vector3.zero).AddComponent<Spine.Unity.SkeletonAnimation>();
		}
		else if (kind == ATTACK_D)
		{
			g.AddComponent<AudioSource>();
			AddSprite(NewObject("Turn", g.transform, Vector3.zero), "turn");
			AddSprite(NewObject("Gauge", g.transform, Vector3.zero), "gauge");
			g.AddComponent<TurnPanelManager>();
		}
	}

	#endregion

	#region Visuals

	// (Re)makes the visual of a panel after its kind changed; a plain tile has none.
	internal void ShowPanel(BoardPanel bp)
	{
		if (bp.frontPanel != null)
		{
			Destroy(bp.frontPanel);
		}

		bp.frontPanel = null;
		int kind = Array.IndexOf(panelTypes, bp.pnd);
		if (kind == BASIC)
		{
			return;
		}

		int x = bp.master.arrayRef[0];
		int y = bp.master.arrayRef[1];
		GameObject go = NewObject(bp.pnd.GetType().Name, boardRoot, Local(x, y, 0));
		go.SetActive(false);   // the parts below are in place before the scripts wake
		bp.frontPanel = go;
		if (kind >= JAM && kind < JAM + 6)
		{
			for (int i = 1; i <= 4; i++)
			{
				SpriteId("bottle_" + jamNames[kind - JAM] + "_0" + i);
			}

			AddSprite(go, "bottle_" + jamNames[kind - JAM] + "_01");
		}
		else
		{
			AddSprite(go, PanelSprite(kind, bp.pnd));
		}

		if (kind == BEE || kind == BEE_CLIMBED)
		{
			go.AddComponent<BEEUP_Manager>();
		}
		else if (kind == DUNGS || kind == DUNGS_BROKEN)
		{
			go.AddComponent<DungsManager>();
		}
		else if (kind == GHOST || kind == GHOST_BROKEN)
		{
			go.AddComponent<DDUNGGhostManager>();
		}
		else if (kind == MOUSE)
		{
			MouseSpineAnim mouse = go.AddComponent<MouseSpineAnim>();
			go.AddComponent<AudioSource>();
			mouse._num = bp.durability;
			mouse.MousePanel = AddSprite(NewObject("MousePanel", go.transform, Vector3.zero), "mouse");
			mouse.StarA = NewObject("StarA", go.transform, Vector3.zero).AddComponent<Spine.Unity.SkeletonAnimation>();
			mouse.StarB = NewObject("StarB", go.transform, Vector3.zero).AddComponent<Spine.Unity.SkeletonAnimation>();
			mouse.StarC = NewObject("StarC", go.transform, Vector3.zero).AddComponent<Spine.Unity.SkeletonAnimation>();
		}
		else if (kind == CAVE)
		{
			NewObject("GaugeColor", go.transform, Vector3.zero);
			GameObject eye = NewObject("Eye", go.transform, Vector3.zero);
			eye.AddComponent<tk2dSpriteAnimator>();
			eye.AddComponent<SpiderCaveEye>();
		}
		else if (kind == HEATHER || kind == MAYOR)
		{
			GameObject frame = NewObject("Frame", NewObject("Body", go.transform, Vector3.zero).transform, Vector3.zero);
			frame.AddComponent<tk2dUIProgressBar>();
			AddSprite(NewObject("Gauge", frame.transform, Vector3.zero), "gauge");
			go.AddComponent<PieceTracker>().boardPosition = new int[] { x, y };
			if (kind == HEATHER)
			{
				go.AddComponent<Heather_Frame_Manager>();
			}
			else
			{
				go.AddComponent<Mayor_Frame_Manager>();
			}
		}
		go.SetActive(true);
	}

	static string PanelSprite(int kind, PanelDefinition pd)
	{
		switch (kind)
		{
			case BOX:
				return "box";
			case ICE:
				return "ice";
			case WEB:
				return "web";
			case WATER:
				return "water";
			case STONE:
				return "stone";
			case CHOCO:
				return "choco";
			case MAYOR_SMALL:
				return "mayor_small";
			case HEATHER_SMALL:
				return "heather_small";
			case GLASS:
				return "glass";
			case GRASS:
				return "grass";
			case EMPTY:
				return "empty";
			default:
				return pd.GetType().Name.Replace("Panel", "").ToLower();
		}
	}

	// Makes or updates the visual of a piece and puts it on its cell.
	internal void ShowPiece(GamePiece p)
	{
		if (p.thisPiece == null)
		{
			p.thisPiece = NewObject("", boardRoot, Vector3.zero);
		}
		else
		{
			LeanTween.cancel(p.thisPiece);
		}

		p.thisPiece.name = p.pd.GetType().Name;
		string spriteName = p.slotNum >= 1 && p.slotNum <= 6 ? colourNames[p.slotNum] : p.pd.GetType().Name.Replace("Piece", "").ToLower();
		if (p.pd is HorizontalPiece)
		{
			spriteName += "_horizontal";
		}
		else if (p.pd is VerticalPiece)
		{
			spriteName += "_vertical";
		}

		tk2dSprite sp = p.thisPiece.GetComponent<tk2dSprite>();
		if (sp == null)
		{
			AddSprite(p.thisPiece, spriteName);
		}
		else
		{
			sp.spriteId = SpriteId(spriteName);
		}

		p.thisPiece.transform.localPosition = Local(p.master.arrayRef[0], p.master.arrayRef[1], -1);
		p.thisPiece.transform.localScale = Vector3.one;
	}

	#endregion

	#region Player input

	/// <summary>
	/// The player drags the piece at (x1, y1) onto its neighbour (x2, y2). The swap stays when it
	/// lines up three or more or joins two specials; otherwise it goes back. Returns false when the
	/// board does not take the drag now.
	/// </summary>
	public bool DragPiece(int x1, int y1, int x2, int y2)
	{
		if (!InBoard(x1, y1) || !InBoard(x2, y2) || Math.Abs(x1 - x2) + Math.Abs(y1 - y2) != 1 || !CanPlay())
		{
			return false;
		}

		Board a = board[x1, y1];
		Board b = board[x2, y2];
		if (!Swappable(a) || !Swappable(b))
		{
			return false;
		}

		StartCoroutine(SwapRoutine(a, b));
		return true;
	}

	/// <summary>
	/// The player touches the cell (x, y): uses the selected board item there, or sets off an armed
	/// bomb. Returns false when the touch does nothing.
	/// </summary>
	public bool TapCell(int x, int y)
	{
		if (!InBoard(x, y) || !CanPlay())
		{
			return false;
		}

		MainSystem main = MonoSingleton<MainSystem>.inst_noneCreate;
		Board c = board[x, y];
		if (main != null && main.iSelectedItem >= 0)
		{
			return UseItem(main.iSelectedItem, c);
		}

		if (c.panel.pnd is BombPanel && c.panel.durability == 0)
		{
			c.panel.durability = -1;
			BombClick(c.arrayRef);
			return true;
		}
		return false;
	}

	bool CanPlay()
	{
		if (!playing || !canMove || isGameOver || settling || swapping || shuffling || !checkedPossibleMove || SpecialGimmickCount > 0 || isGearDelay)
		{
			return false;
		}

		GameManager1 g = gm1;
		return g.nEndingState == EndState.INIT && (g.m_moveCheck == null || g.m_moveCheck.MoveCount > 0);
	}

	bool Swappable(Board c)
	{
		return c.piece != null && !c.piece.marked && c.panel.isSwitchable() && c.delays == 0;
	}

	IEnumerator SwapRoutine(Board a, Board b)
	{
		swapping = true;
		checkedPossibleMove = false;
		a.isActive = b.isActive = true;
		SwapPieces(a, b);
		yield return new WaitForSeconds(gemSwitchSpeed);
		a.isActive = b.isActive = false;
		int x1 = a.arrayRef[0];
		int y1 = a.arrayRef[1];
		int x2 = b.arrayRef[0];
		int y2 = b.arrayRef[1];
		PieceDefinition pa = a.piece.pd;
		PieceDefinition pb = b.piece.pd;
		if (pa.powerMatched(x1, y1, x2, y2, false, pa, pb))
		{
			OnPlayerMoved();
			pa.powerMatched(x1, y1, x2, y2, true, pa, pb);
			yield return new WaitForSeconds(gemSwitchSpeed + 0.05f);
		}
		else if (HasMatchAt(a) || HasMatchAt(b))
		{
			movedA = a;
			movedB = b;
			OnPlayerMoved();
		}
		else
		{
			SwapPieces(a, b);
			yield return new WaitForSeconds(gemSwitchSpeed);
			swapping = false;
			checkedPossibleMove = true;
			yield break;
		}
		swapping = false;
		RequestSettle();
	}

	void SwapPieces(Board a, Board b)
	{
		GamePiece p = a.piece;
		a.piece = b.piece;
		b.piece = p;
		foreach (Board c in new[] { a, b })
		{
			if (c.piece != null)
			{
				c.piece.master = c;
				ShowPiece(c.piece);
			}
		}

		changes++;
	}

	// A move that stays: GameManager1 counts it, and every panel hears of it.
	void OnPlayerMoved()
	{
		// The first move ends the level's tutorial overlay.
		if (TutorialObject != null)
		{
			TutorialObject.SetActive(false);
			TutorialObject = null;
		}
		combo = 0;
		GameManager1 g = gm1;
		g.MoveCheck();
		foreach (Board c in board)
		{
			c.panel.pnd.onPlayerMove(c.panel);
		}

		foreach (Board c in board)
		{
			c.panel.pnd.TurnGaugePanel(c.panel);
		}
	}

	// Board items 0-5 used on a touched cell: 0 the mouse clears the row, 1 the spider web swaps two
	// pieces (two touches), 2 five ghosts take pieces of the touched colour, 3 five hammers strike the
	// cell and its four neighbours, 4 clears the column, 5 a bomb blasts the 3x3 block.
	bool UseItem(int item, Board c)
	{
		GameManager1 g = gm1;
		combo = 0;
		int x = c.arrayRef[0];
		int y = c.arrayRef[1];
		switch (item)
		{
			case 0:
				g.mouseOn(c.position.y);
				pieceTypes[HORIZONTAL].performPower(c.arrayRef);
				break;
			case 1:
				if (c.piece == null || !c.panel.isSwitchable() || c == webPick)
				{
					return false;
				}

				if (webPick == null)
				{
					webPick = c;
					g.Spider1Pos = new Vector2(x, y);
					g.SpiderEvent(new Vector2(c.position.x, c.position.y));
					return true;
				}
				StartCoroutine(WebSwap(webPick, c));
				webPick = null;
				return true;
			case 2:
				if (c.piece == null || c.piece.slotNum < 1 || c.piece.slotNum > 6)
				{
					return false;
				}

				List<Board> same = Cells(o => o != c && o.piece != null && o.piece.slotNum == c.piece.slotNum && o.panel.pnd is BasicPanel);
				List<Board> taken = new List<Board> { c };
				Action<float, float>[] cheeses = { g.CheeseEvent, g.Cheese1Event, g.Cheese2Event, g.Cheese3Event, g.Cheese4Event };
				while (taken.Count < 5 && same.Count > 0)
				{
					int r = Random.Range(0, same.Count);
					taken.Add(same[r]);
					same.RemoveAt(r);
				}
				for (int i = 0; i < taken.Count; i++)
				{
					Vector3 p = taken[i].position;
					cheeses[i](p.x, p.y);
					HitCell(taken[i].arrayRef[0], taken[i].arrayRef[1], 0.5f);
				}
				break;
			case 3:
				int[][] plus = { new[] { 0, 0 }, new[] { -1, 0 }, new[] { 1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } };
				Action<float, float>[] hammers = { g.ChristmasEvent, g.Christmas1Event, g.Christmas2Event, g.Christmas3Event, g.Christmas4Event };
				for (int i = 0; i < plus.Length; i++)
				{
					if (!InBoard(x + plus[i][0], y + plus[i][1]))
					{
						continue;
					}

					Vector3 p = board[x + plus[i][0], y + plus[i][1]].position;
					hammers[i](p.x, p.y);
					HitCell(x + plus[i][0], y + plus[i][1], 1f);
				}
				break;
			case 4:
				pieceTypes[VERTICAL].performPower(c.arrayRef);
				break;
			case 5:
				animScript.doAnim(animType.BOMBLARGE, x, y);
				g.CameraShake();
				for (int dx = -1; dx <= 1; dx++)
				{
					for (int dy = -1; dy <= 1; dy++)
					{
						HitCell(x + dx, y + dy, 0.1f);
					}
				}

				break;
			default:
				return false;
		}
		ItemUsed();
		RequestSettle();
		return true;
	}

	IEnumerator WebSwap(Board a, Board b)
	{
		GameManager1 g = gm1;
		swapping = true;
		g.Spider2Pos = new Vector2(b.arrayRef[0], b.arrayRef[1]);
		g.Spider2Event(new Vector2(b.position.x, b.position.y));
		yield return new WaitForSeconds(0.3f);
		g.SpiderEvent3();
		g.Spider2Event3();
		yield return new WaitForSeconds(0.6f);
		SwapPieces(a, b);
		ItemUsed();
		swapping = false;
		RequestSettle();
	}

	void ItemUsed()
	{
		ItemManager items = MonoSingleton<ItemManager>.inst_noneCreate;
		if (items != null)
		{
			items.ItemUsed();
		}
	}

	public void SpiderCancel()
	{
		webPick = null;
		GameManager1 g = gm1;
		if (g.Spider == null)
		{
			return;
		}

		LeanTween.cancel(g.Spider);
		g.Spider.SetActive(false);
	}

	#endregion

	#region Cascade

	// Something on the board changed; the cascade runs (again) to settle it.
	internal void BoardChanged()
	{
		changes++;
		if (!built)
		{
			return;
		}

		RecountPanels();
		RequestSettle();
	}

	void RequestSettle()
	{
		changes++;
		if (playing && !settling && board != null)
		{
			StartCoroutine(Settle());
		}
	}

	// Falls, matches and refills until the board is still; then the gimmicks waiting for a still board
	// act, and when no swap is left the board is shuffled. GameManager1 then checks the goals.
	IEnumerator Settle()
	{
		settling = true;
		isCheckingPossibleMoves = true;
		int shuffles = 0;
		while (true)
		{
			checkedPossibleMove = false;
			yield return Cascade();
			checkedPossibleMove = true;
			int before = changes;
			yield return new WaitForSeconds(fallTime);
			while (SpecialGimmickCount > 0 || isGearDelay || busy > 0)
			{
				yield return new WaitForSeconds(fallTime);
			}

			if (changes != before)
			{
				continue;
			}

			if (!isGameOver && shuffles < 3 && findSuggestedPiecesCount() == 0 && ShuffleCells().Count > 2)
			{
				shuffles++;
				yield return Shuffle(true);
				continue;
			}
			break;
		}
		settling = false;
		isCheckingPossibleMoves = false;
		RecountPanels();
		GameManager1 g = gm1;
		if (!isGameOver && !g.isBeeUpFailed)
		{
			g.LastMissionCheck();
			g.GameSuccess();
		}
	}

	IEnumerator Cascade()
	{
		int quiet = 0;
		int stabilizeRounds = 0;
		while (true)
		{
			yield return new WaitForSeconds(fallTime);
			foreach (Board c in board)
			{
				c.isFalling = false;
			}

			if (busy > 0 || swapping)
			{
				quiet = 0;
				continue;
			}
			if (Fill() || MatchRound() || CollectTreasures())
			{
				quiet = 0;
				continue;
			}
			if (++quiet < 2)
			{
				continue;
			}

			if (stabilizeRounds++ < 3)
			{
				int before = changes;
				foreach (Board c in board)
				{
					c.panel.pnd.onBoardStabilize(c.panel);
				}

				yield return new WaitForSeconds(0.4f);
				if (changes != before || busy > 0)
				{
					quiet = 0;
					continue;
				}
			}
			yield break;
		}
	}

	bool Receives(Board c)
	{
		return c.piece == null && c.delays == 0 && c.panel.pnd.isFillable(c.panel) && !c.panel.pnd.isSolid(c.panel);
	}

	bool Gives(Board c)
	{
		return c.piece != null && !c.piece.marked && c.delays == 0 && !c.isActive && c.panel.pnd.allowsGravity(c.panel) && c.panel.pnd.isStealable(c.panel);
	}

	// One step of gravity: each empty cell takes the nearest piece above it (through empty open cells)
	// or a new one from the top; a cell shut off from above takes one sliding down a side column.
	bool Fill()
	{
		bool moved = false;
		for (int x = 0; x < boardWidth; x++)
		{
			for (int y = 0; y < boardHeight; y++)
			{
				Board c = board[x, y];
				if (!Receives(c))
				{
					continue;
				}

				for (int above = y + 1; ; above++)
				{
					if (above == boardHeight)
					{
						Spawn(c);
						moved = true;
						break;
					}
					Board s = board[x, above];
					if (s.piece != null)
					{
						if (Gives(s))
						{
							MovePiece(s, c);
							moved = true;
						}
						break;
					}
					if (s.panel.pnd.isSolid(s.panel))
					{
						break;
					}
				}
			}
		}

		if (moved)
		{
			return true;
		}

		for (int y = 0; y < boardHeight - 1; y++)
		{
			for (int x = 0; x < boardWidth; x++)
			{
				if (!Receives(board[x, y]))
				{
					continue;
				}

				foreach (int side in new[] { x - 1, x + 1 })
				{
					if (InBoard(side, y + 1) && Gives(board[side, y + 1]))
					{
						MovePiece(board[side, y + 1], board[x, y]);
						moved = true;
						break;
					}
				}
			}
		}

		return moved;
	}

	void MovePiece(Board from, Board to)
	{
		to.piece = from.piece;
		from.piece = null;
		to.piece.master = to;
		to.isFalling = true;
		ShowPiece(to.piece);
		changes++;
	}

	void Spawn(Board c)
	{
		int x = c.arrayRef[0];
		int y = c.arrayRef[1];
		PieceDefinition kind = pieceTypes[NORMAL];
		foreach (PieceDefinition pd in pieceTypes)
		{
			PieceDefinition k = pd.chanceToSpawnThis(x, y);
			if (k != null)
			{
				kind = k;
				break;
			}
		}
		MainSystem main = MonoSingleton<MainSystem>.inst_noneCreate;
		int colour = kind is TreasurePiece ? TREASURE_SLOT + TreasureDue()
			: spawnExtracter.m_retryProbability.Count > 0 ? spawnExtracter.getColor(main != null ? main.iRetryCount : 0, RandomColour) : RandomColour();
		new GamePiece(c, kind, colour);
		c.isFalling = true;
	}

	bool Matchable(Board c)
	{
		return c.piece != null && c.piece.slotNum >= 1 && c.piece.slotNum <= 6 && !c.piece.locked && !c.piece.marked && c.delays == 0
			&& (c.piece.pd.isDestructible || c.piece.pd.isSpecial) && c.panel.pnd.isMatchable(c.panel);
	}

	// The cells in line with c (direction dx, dy, both ways) that match it, c not included.
	List<Board> Linked(Board c, int dx, int dy)
	{
		List<Board> list = new List<Board>();
		if (!Matchable(c))
		{
			return list;
		}

		foreach (int sign in new[] { -1, 1 })
		{
			for (int i = 1; ; i++)
			{
				int x = c.arrayRef[0] + dx * i * sign;
				int y = c.arrayRef[1] + dy * i * sign;
				if (!InBoard(x, y) || !Matchable(board[x, y]) || board[x, y].piece.slotNum != c.piece.slotNum)
				{
					break;
				}

				list.Add(board[x, y]);
			}
		}

		return list;
	}

	bool HasMatchAt(Board c)
	{
		return Linked(c, 1, 0).Count >= 2 || Linked(c, 0, 1).Count >= 2;
	}

	// Destroys every line of three or more; a line of four or more may leave a special at the swapped
	// cell (or its middle), as the special kinds' matchConditions decide.
	bool MatchRound()
	{
		HashSet<Board> matched = new HashSet<Board>();
		List<Board> origins = new List<Board>();
		foreach (Board c in board)
		{
			List<Board> h = Linked(c, 1, 0);
			List<Board> v = Linked(c, 0, 1);
			if (h.Count >= 2)
			{
				matched.Add(c);
				matched.UnionWith(h);
			}
			if (v.Count >= 2)
			{
				matched.Add(c);
				matched.UnionWith(v);
			}
			if (h.Count >= 3 || v.Count >= 3)
			{
				origins.Add(c);
			}
		}
		if (matched.Count == 0)
		{
			return false;
		}

		combo++;
		GameManager1 g = gm1;
		if (combo == 4)
		{
			g.GreatAction();
		}

		// one special per line: the swapped cell if it is in the line, else the middle cell
		HashSet<Board> done = new HashSet<Board>();
		foreach (Board c in origins)
		{
			if (done.Contains(c))
			{
				continue;
			}

			List<Board> line = Linked(c, 1, 0);
			if (line.Count < 3)
			{
				line = Linked(c, 0, 1);
			}
			line.Add(c);
			Board origin = line.Contains(movedA) ? movedA : line.Contains(movedB) ? movedB : null;
			if (origin == null)
			{
				line.Sort((p, q) => (p.arrayRef[0] + p.arrayRef[1]).CompareTo(q.arrayRef[0] + q.arrayRef[1]));
				origin = line[line.Count / 2];
			}
			done.UnionWith(line);
			if (origin.piece.pd.isSpecial)
			{
				continue;
			}

			List<Board> linkedX = Linked(origin, 1, 0);
			List<Board> linkedY = Linked(origin, 0, 1);
			foreach (PieceDefinition pd in pieceTypes)
			{
				if (pd.matchConditions(origin.arrayRef[0], origin.arrayRef[1], linkedX, linkedY))
				{
					break;
				}
			}
		}
		movedA = movedB = null;

		HashSet<Board> beside = new HashSet<Board>();
		foreach (Board c in matched)
		{
			if (c.piece == null || c.piece.locked)
			{
				continue;
			}

			if (c.panel.pnd.isDestructible(c.panel))
			{
				AddScore(10);
				c.piece.destroy(true);
			}
			c.panelHit();
			foreach (int[] d in new[] { new[] { 1, 0 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } })
			{
				if (InBoard(c.arrayRef[0] + d[0], c.arrayRef[1] + d[1]) && !matched.Contains(board[c.arrayRef[0] + d[0], c.arrayRef[1] + d[1]]))
				{
					beside.Add(board[c.arrayRef[0] + d[0], c.arrayRef[1] + d[1]]);
				}
			}
		}
		foreach (Board c in beside)
		{
			c.SplashDamage();
		}

		return true;
	}

	internal int TreasureDue()
	{
		for (int k = 0; k < treasureSlots.Count; k++)
		{
			int onBoard = Cells(c => c.piece != null && c.piece.pd is TreasurePiece && c.piece.slotNum == TREASURE_SLOT + k).Count;
			if (onBoard == 0 && wc.numOfTreasures[k] - wc.treasuresCollected[k] > 0)
			{
				return k;
			}
		}
		return -1;
	}

	// A treasure on a goal cell is collected.
	bool CollectTreasures()
	{
		Vector2[] goals = LevelManager.inst.TreasureGoal;
		bool any = false;
		for (int i = 0; goals != null && i < goals.Length; i++)
		{
			int x = (int)goals[i].x;
			int y = (int)goals[i].y;
			if (!InBoard(x, y) || board[x, y].piece == null || !(board[x, y].piece.pd is TreasurePiece))
			{
				continue;
			}

			Board c = board[x, y];
			int k = c.piece.slotNum - TREASURE_SLOT;
			wc.treasuresCollected[k]++;
			audioScript.playSound(PlayFx.TREASURECOLLECTED);
			animScript.doAnim(animType.TREASURECOLLECTED, x, y);
			gm1.DesCountUp(treasureSlots[k], GoalSprite(treasureSlots[k]), c.position);
			c.piece.destroy(false);
			any = true;
		}
		return any;
	}

	#endregion

	#region Hits and goals

	/// <summary>After delay, destroys the piece at (x, y) (a special fires) and scores it.</summary>
	public IEnumerator destroyInTime(int x, int y, float delay, int score)
	{
		Board c = board[x, y];
		busy++;
		c.delays++;
		c.isBeingDelayed = true;
		yield return new WaitForSeconds(delay);
		busy--;
		c.isBeingDelayed = --c.delays > 0;
		if (c.piece != null && !c.piece.locked && !(c.piece.pd is TreasurePiece))
		{
			AddScore(score);
			c.piece.destroy(true);
		}
		RequestSettle();
	}

	// A special just made stays out of matches and blasts for t seconds.
	public IEnumerator lockJustCreated(int x, int y, float t)
	{
		GamePiece p = board[x, y].piece;
		if (p == null)
		{
			yield break;
		}

		p.locked = true;
		busy++;
		yield return new WaitForSeconds(t);
		busy--;
		p.locked = false;
	}

	// Two specials swapped together: the first moves onto the second, both are marked for
	// destroyMarked (or destroyed at the end when destroyAfter is set).
	public IEnumerator mergePieces(int x1, int y1, int x2, int y2, bool destroyAfter)
	{
		Board a = board[x1, y1];
		Board b = board[x2, y2];
		busy++;
		a.isActive = b.isActive = true;
		if (a.piece != null)
		{
			a.piece.marked = true;
			a.piece.thisPiece.transform.localPosition = Local(x2, y2, -1.5f);
		}
		if (b.piece != null)
		{
			b.piece.marked = true;
		}

		yield return new WaitForSeconds(gemSwitchSpeed);
		a.isActive = b.isActive = false;
		busy--;
		if (destroyAfter)
		{
			a.destroyMarked();
			b.destroyMarked();
		}
	}

	// A blast reaching (x, y) after delay: a plain tile loses its piece, a lock, layer or stone takes
	// a direct hit, anything else a splash.
	void HitCell(int x, int y, float delay)
	{
		if (!InBoard(x, y))
		{
			return;
		}

		PanelDefinition p = board[x, y].panel.pnd;
		if (p is BasicPanel)
		{
			StartCoroutine(destroyInTime(x, y, delay, 50));
		}
		else
		{
			StartCoroutine(HitLater(board[x, y], delay, p is LockedPanel || p is WaterPanel || p is StonePanel));
		}
	}

	IEnumerator HitLater(Board c, float delay, bool direct)
	{
		busy++;
		yield return new WaitForSeconds(delay);
		busy--;
		if (direct)
		{
			c.panelHit();
		}
		else
		{
			c.SplashDamage();
		}
	}

	internal void AddScore(int score)
	{
		GameManager1 g = gm1;
		g.nDestroyCount += score / 10;
		if (g.CurrentScore != null)
		{
			Extensions.SetText(g.CurrentScore, (g.nDestroyCount * 10).ToString());
		}
	}

	// A piece left the board with its effects: its colour goal counts it.
	internal void PieceDestroyed(GamePiece p)
	{
		if (p.thisPiece != null)
		{
			Destroy(p.thisPiece);
		}

		wc.treasureList3.Remove(p);
		BoardChanged();
		GameManager1 g = gm1;
		LevelManager lm = LevelManager.inst;
		if (p.slotNum < 1 || p.slotNum > 6 || lm.MissionMatchSprite == null)
		{
			return;
		}

		for (int i = 0; i < Slots(); i++)
		{
			if ((lm.GameType[i] == 'O' || lm.GameType[i] == 'S') && lm.MissionMatchSprite[i] == GoalOfColour(p.slotNum) && g.DesCount1[i] < g.MissionCount1[i])
			{
				g.DesCountUp(i, GoalSprite(i), p.master.position);
				return;
			}
		}
	}

	// A panel broke: the goal of a kind whose definition does not report itself, and the bees brought down.
	internal void ReportPanelGoal(PanelDefinition pd, Vector3 position)
	{
		switch (Array.IndexOf(panelTypes, pd))
		{
			case BEE:
			case BEE_CLIMBED:
				beesDown++;
				break;
			case BOX:
				ReportGoal('B', position);
				break;
			case ICE:
				ReportGoal('I', position);
				break;
			case WEB:
				ReportGoal('W', position);
				break;
			case WATER:
				ReportGoal('U', position);
				break;
			case STONE:
				ReportGoal('G', position);
				break;
			case CHOCO:
				ReportGoal('J', position);
				break;
			case MAYOR_SMALL:
				ReportGoal('f', position);
				break;
			case HEATHER_SMALL:
				ReportGoal('s', position);
				break;
		}
	}

	// The first mission slot of that goal letter shows a goal flying in.
	internal void ReportGoal(char goal, Vector3 position)
	{
		GameManager1 g = gm1;
		for (int i = 0; i < Slots(); i++)
		{
			if (LevelManager.inst.GameType[i] == goal)
			{
				g.DesEventCount(GoalSprite(i), i, position);
				return;
			}
		}
	}

	int Slots()
	{
		LevelManager lm = LevelManager.inst;
		return Math.Min(lm.MissionObjectNum, lm.GameType.Length);
	}

	int GoalSprite(int slot)
	{
		int[] sprite = LevelManager.inst.MissionMatchSprite;
		return sprite != null && sprite[slot] >= 0 && sprite[slot] < goalSprites.Length ? goalSprites[sprite[slot]] : 0;
	}

	// GameManager1's counts of the gimmicks left on the board, and the goal progress they make.
	internal void RecountPanels()
	{
		GameManager1 g = gm1;
		if (!built)
		{
			return;
		}

		int[] n = new int[panelTypes.Length];
		int dustLeft = 0;
		foreach (Board c in board)
		{
			int k = Array.IndexOf(panelTypes, c.panel.pnd);
			if (k >= 0)
			{
				n[k]++;
			}

			if (c.piece != null && c.piece.pd is DustPiece)
			{
				dustLeft++;
			}
		}
		g.BoxPanelCount = Left('B', n);
		g.IcePanelCount = Left('I', n);
		g.WebPanelCount = Left('W', n);
		g.WaterPanelCount = Left('U', n);
		g.StonePanelCount = Left('G', n);
		g.BombPanelCount = Left('M', n);
		g.MousePanelCount = Left('H', n);
		g.DungsPanelCount = Left('L', n);
		g.GhostPanelCount = Left('5', n);
		g.IceBagPanelCount = Left('6', n);
		g.ChocoPanelCount = Left('J', n);
		g.SpiderCavePanelCount = Left('%', n);
		g.HoneyPanelCount = Left('^', n);
		g.FengPanelCount = Left('?', n);
		g.Ice2PanelCount = Left('N', n);
		g.MayorSmallPanelCount = Left('f', n);
		g.MayorLargePanelCount = Left('g', n);
		g.BeeUPPanelCount = Left('q', n);
		g.HeatherSmallPanelCount = Left('s', n);
		g.HeatherLargePanelCount = Left('t', n);
		g.YellowJamPanelCount = Left('k', n);
		g.BlueJamPanelCount = Left('l', n);
		g.OrangeJamPanelCount = Left('m', n);
		g.GreenJamPanelCount = Left('n', n);
		g.PinkJamPanelCount = Left('o', n);
		g.PurpleJamPanelCount = Left('p', n);
		g.DustPieceCount = dustLeft;
		for (int i = 0; i < Slots() && g.MissionCount1 != null && g.DesCount1 != null; i++)
		{
			char goal = LevelManager.inst.GameType[i];
			int left = Left(goal, n);
			// a bee that got away is not one of the goal's
			if (goal == 'q')
			{
				g.DesCount1[i] = beesDown;
			}
			else if (left >= 0)
			{
				g.DesCount1[i] = Math.Max(0, g.MissionCount1[i] - left);
			}
			else
			{
				continue;
			}
			// the goal's count on the top bar shows what is left of it
			tk2dTextMesh count = new[] { g.DesMissionCount01, g.DesMissionCount02, g.DesMissionCount03, g.DesMissionCount04 }[i];
			if (count != null)
			{
				count.SetText(Math.Max(0, g.MissionCount1[i] - g.DesCount1[i]).ToString());
			}
			// a goal that grew again (the webs of a broken cave) shows its count in place of its check mark
			if (count != null && g.DesCount1[i] < g.MissionCount1[i] && g.MissionCheck[i].activeSelf)
			{
				g.MissionCheck[i].SetActive(false);
				count.gameObject.SetActive(true);
				count.transform.parent.gameObject.SetActive(true);
			}
		}
	}

	// How many panels of the kinds of one goal letter are on the board; -1 for goals that are not panels.
	static int Left(char goal, int[] n)
	{
		switch (goal)
		{
			case 'B':
				return n[BOX];
			case 'I':
				return n[ICE];
			case 'W':
				return n[WEB];
			case 'U':
				return n[WATER];
			case 'G':
			case 'F':
				return n[STONE];
			case 'M':
				return n[BOMB];
			case 'H':
				return n[MOUSE];
			case 'L':
				return n[DUNGS] + n[DUNGS_BROKEN];
			case '5':
				return n[GHOST] + n[GHOST_BROKEN];
			case '6':
				return n[ICEBAG] + n[ICEBAG_SMALL] + n[ICE_EMPTY];
			case 'J':
				return n[CHOCO];
			case '%':
				return n[CAVE];
			case '^':
				return n[HONEY];
			case '?':
				return n[FENG] + n[FENG_V] + n[FENG_SMALL] + n[FENG_V_SMALL];
			case 'N':
				return n[FROST];
			case 'f':
				return n[MAYOR_SMALL];
			case 'g':
				return n[MAYOR];
			case 'q':
				return n[BEE] + n[BEE_CLIMBED];
			case 's':
				return n[HEATHER_SMALL];
			case 't':
				return n[HEATHER];
			case 'k':
			case 'l':
			case 'm':
			case 'n':
			case 'o':
			case 'p':
				return n[JAM + goal - 'k'];
			default:
				return -1;
		}
	}

	List<Board> Cells(Predicate<Board> which)
	{
		List<Board> list = new List<Board>();
		foreach (Board c in board)
		{
			if (which(c))
			{
				list.Add(c);
			}
		}

		return list;
	}

	#endregion

	#region Possible moves and shuffle

	/// <summary>The number of swaps on the board that would stay (0: no move left).</summary>
	public int findSuggestedPiecesCount()
	{
		return FindSwaps(null);
	}

	// The pieces of one swap that would stay, for AtLeastOneSuggestedPieces.
	List<GameObject> FindSuggestedPieces()
	{
		List<GameObject> list = new List<GameObject>();
		FindSwaps(list);
		return list;
	}

	int FindSwaps(List<GameObject> first)
	{
		int count = 0;
		foreach (Board a in board)
		{
			foreach (int[] d in new[] { new[] { 1, 0 }, new[] { 0, 1 } })
			{
				int x = a.arrayRef[0] + d[0];
				int y = a.arrayRef[1] + d[1];
				if (!InBoard(x, y) || !Swappable(a) || !Swappable(board[x, y]))
				{
					continue;
				}

				Board b = board[x, y];
				bool works = a.piece.pd.powerMatched(a.arrayRef[0], a.arrayRef[1], x, y, false, a.piece.pd, b.piece.pd);
				if (!works)
				{
					GamePiece p = a.piece;
					a.piece = b.piece;
					b.piece = p;
					works = HasMatchAt(a) || HasMatchAt(b);
					p = a.piece;
					a.piece = b.piece;
					b.piece = p;
				}
				if (!works)
				{
					continue;
				}

				count++;
				if (first != null && first.Count == 0)
				{
					first.Add(a.piece.thisPiece);
					first.Add(b.piece.thisPiece);
				}
			}
		}

		return count;
	}

	List<Board> ShuffleCells()
	{
		return Cells(c => Swappable(c) && c.piece.slotNum >= 1 && c.piece.slotNum <= 6);
	}

	/// <summary>Shuffles the pieces (the shuffle item, or no move left); play goes on after it.</summary>
	public void ShuffleAction()
	{
		StartCoroutine(ShuffleThenSettle());
	}

	IEnumerator ShuffleThenSettle()
	{
		while (settling || swapping || shuffling)
		{
			yield return null;
		}

		yield return Shuffle(false);
		RequestSettle();
	}

	// Deals the coloured pieces out again until no line is made, then makes sure of a swap with
	// AtLeastOneSuggestedPieces.
	IEnumerator Shuffle(bool noMove)
	{
		shuffling = true;
		GameManager1 g = gm1;
		if (noMove && g.NoMatchItem != null)
		{
			g.NoMatchItem.SetActive(true);
		}

		yield return new WaitForSeconds(noMove ? 1f : 0.2f);
		List<Board> cells = ShuffleCells();
		while (cells.Count > 1)
		{
			List<GamePiece> pieces = cells.ConvertAll(c => c.piece);
			foreach (Board c in cells)
			{
				int r = Random.Range(0, pieces.Count);
				c.piece = pieces[r];
				c.piece.master = c;
				pieces.RemoveAt(r);
			}
			if (Cells(HasMatchAt).Count == 0)
			{
				break;
			}
		}
		foreach (Board c in cells)
		{
			ShowPiece(c.piece);
		}

		new AtLeastOneSuggestedPieces().check(this, FindSuggestedPieces);
		changes++;
		yield return new WaitForSeconds(0.3f);
		if (noMove && g.NoMatchItem != null)
		{
			g.NoMatchItem.SetActive(false);
		}

		g.isShufflePlaying = false;
		shuffling = false;
	}

	#endregion

	#region Game flow

	/// <summary>Starts play: the board settles and takes input (called by GameManager1.LoadingHide).</summary>
	public void GravityEffect()
	{
		playing = true;
		canMove = true;
		GetComponent<BoardLayout>().StartGravityAnimation();
		RequestSettle();
	}

	/// <summary>Play goes on after a continue, or after a fail that was called off.</summary>
	public void relayGame()
	{
		isGameOver = false;
		EndingEvent = false;
		canMove = true;
		gm1.isBeeUpFailed = false;
		RequestSettle();
	}

	/// <summary>True when nothing on the board is moving or waiting.</summary>
	public bool LastCheck()
	{
		return !settling && !swapping && !shuffling && busy == 0 && SpecialGimmickCount == 0 && !isGearDelay;
	}

	// An armed bomb goes off: its goal counts, the cell becomes plain and the 3x3 block is blasted.
	public void BombClick(int[] pos)
	{
		BoardPanel bp = board[pos[0], pos[1]].panel;
		if (!(bp.pnd is BombPanel))
		{
			return;
		}

		bp.pnd.onPanelDestroy(bp);
		bp.setType(panelTypes[BASIC], 0);
		gm1.CameraShake();
		for (int dx = -1; dx <= 1; dx++)
		{
			for (int dy = -1; dy <= 1; dy++)
			{
				if (dx != 0 || dy != 0)
				{
					HitCell(pos[0] + dx, pos[1] + dy, 0.15f);
				}
			}
		}
	}

	// The level is lost: chocolate takes a free cell.
	public void EndChocoCreate()
	{
		Board c = BasicPanelCheck();
		if (c == null)
		{
			return;
		}

		c.panel.setType(panelTypes[CHOCO], 0);
		audioScript.playSound(PlayFx.CHOCOCREATE);
	}

	/// <summary>The number of free cells holding a plain piece (where the mouse can go).</summary>
	public int SelectObjectCount()
	{
		return Cells(FreeNormal).Count;
	}

	/// <summary>A random free cell holding a plain piece, or null.</summary>
	public Board BasicPanelCheck()
	{
		List<Board> list = Cells(FreeNormal);
		return list.Count > 0 ? list[Random.Range(0, list.Count)] : null;
	}

	bool FreeNormal(Board c)
	{
		return c.panel.pnd is BasicPanel && c.piece != null && c.piece.pd == pieceTypes[NORMAL] && c.delays == 0;
	}

	// The bosses hit back while they last: Heather webs a free cell, the Mayor freezes one.
	public void HeatherAttack(BoardPanel bp)
	{
		BossAttack(WEB);
	}

	public void MayorAttack(BoardPanel bp)
	{
		BossAttack(ICE);
	}

	void BossAttack(int lockKind)
	{
		Board c = BasicPanelCheck();
		if (c == null)
		{
			return;
		}

		c.panel.setType(panelTypes[lockKind], 0);
		animScript.doAnim(animType.LOCKHIT, c.arrayRef[0], c.arrayRef[1]);
	}

	public void Heather_Out(BoardPanel bp)
	{
		BossOut(bp);
	}

	public void Mayor_Out(BoardPanel bp)
	{
		BossOut(bp);
	}

	void BossOut(BoardPanel bp)
	{
		if (bp.frontPanel != null)
		{
			LeanTween.scale(bp.frontPanel, Vector3.zero, 1f);
		}

		gm1.CameraShake();
		PanelDefinition boss = bp.pnd;
		StartCoroutine(Hold(() => bp.pnd == boss, () => boss.onPanelDestroy(bp)));
	}

	// The board waits while a gimmick plays out on it (a boss leaving, a mouse on the move); then done runs.
	internal IEnumerator Hold(Func<bool> playing, Action done = null)
	{
		busy++;
		while (playing())
		{
			yield return null;
		}

		busy--;
		if (done != null)
		{
			done();
		}

		RequestSettle();
	}

	// The fire launchers: A shoots up the column, B down, C left along the row, D right.
	public void FireA(int x, int y)
	{
		FireLine(x, y, 0, 1);
	}

	public void FireB(int x, int y)
	{
		FireLine(x, y, 0, -1);
	}

	public void FireC(int x, int y)
	{
		FireLine(x, y, -1, 0);
	}

	public void FireD(int x, int y)
	{
		FireLine(x, y, 1, 0);
	}

	void FireLine(int x, int y, int dx, int dy)
	{
		audioScript.playSound(PlayFx.FIRE);
		for (int i = 1; InBoard(x + dx * i, y + dy * i); i++)
		{
			animScript.doAnim(animType.FIRE_ATTACK, x + dx * i, y + dy * i);
			HitCell(x + dx * i, y + dy * i, 0.1f * i);
		}
	}

	// A full gear starts to turn: the board waits for it (isGearDelay) until its spin is over.
	public void GearActionStart()
	{
		StartCoroutine(GearDelay());
	}

	IEnumerator GearDelay()
	{
		gearJobs++;
		isGearDelay = true;
		GearMoveEnd = false;
		yield return new WaitForSeconds(0.5f);
		while (!checkedPossibleMove)
		{
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(1.5f);
		if (--gearJobs == 0)
		{
			isGearDelay = false;
			GearMoveEnd = true;
		}
		RequestSettle();
	}

	// Moves pieces between cells (a turning gear): piece i goes to cell i.
	internal void PlacePieces(List<Board> cells, List<GamePiece> pieces)
	{
		for (int i = 0; i < cells.Count; i++)
		{
			cells[i].piece = pieces[i];
			pieces[i].master = cells[i];
			ShowPiece(pieces[i]);
		}
		BoardChanged();
	}

	#endregion
}
