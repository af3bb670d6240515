/*
 * Runs one played level on top of the board held in gm, from start-up to the result screen. Start
 * lays out up to four mission slots, gates first-play tutorials through PlayerPrefs flags, and
 * hides the loading screen. During play, collected pieces fly from the board to their slot icons,
 * and the public obstacle counters are compared with each slot's goal letter. When a level stops,
 * GameSuccess and FailBoardOn decide between more play, a move-up offer, GameEndingEvent,
 * SuccessBoardOn or the fail panel. The result panels tally points into ScoreEvent, which fills
 * the current theme object's bar and a 31-piece shield, then saves theme progress to PlayerPrefs.
 * The flags nEndingState, isEnd, _gameEndingEvent, FailBoardEvent, isGetScore and isScoreEvent are
 * shared by these coroutines and buttons, and most guards read them before doing anything.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;



/// <summary>
/// Derives from MonoSingleton, so other code and this class itself reach the running instance
/// through MonoSingleton&lt;GameManager1&gt;.inst, as MovesUpPopupCancel and the score methods do.
/// </summary>
public class GameManager1 : MonoSingleton<GameManager1>
{
	/// <summary>
	/// Re-entry guard for GetContinueButton. It stays true from the moment moves are added until
	/// GetContinueFinish clears it one frame later, so a double tap adds only five moves.
	/// </summary>
	private bool isContinueClick = false;

    [HideInInspector]
    public bool isShufflePlaying = false;

    public GameObject pf_Trophy;
    /// <summary>
    /// The instance built here is replaced in Awake by a pool of 15 copies of pf_Trophy. The
    /// trophies fly toward the score and percent labels.
    /// </summary>
    private ObjectRecycler rc_Trophy = new ObjectRecycler();

    /// <summary>
    /// Objects the ending coroutines wait on. Destroyed Unity objects compare equal to null, and
    /// GameEndingEvent and SuccessBoardOn drop such entries and keep polling until the list is
    /// empty.
    /// </summary>
    public List<UnityEngine.Object> isPlaying = new List<UnityEngine.Object>();

    /// <summary>
    /// Fill of the theme-object bar in percent, where 100 means the current object is fully paid.
    /// It is derived in Score_Init from the remaining and full cost, and ScoreEvent raises it step
    /// by step.
    /// </summary>
    private float fPercent;

	public tk2dTextMesh CurrentScore, CurrentGem;

    public GameObject ExitSuccessBtn;

    public AudioClip[] bgm;
    public AudioClip failaudio;
    public AudioClip successadio;

    public Moves m_moveCheck;

	public GameObject Loading;

	public GameObject pf_Object;
	/// <summary>
	/// Pool of six flying mission pieces, created in Start. ObjectEvent and ObjectEvent2 take the
	/// next free piece from it for each collected board piece.
	/// </summary>
	private ObjectRecycler rc_Object;
	/// <summary>
	/// The 11 is only an initial value. Score_Init overwrites it with the object count of the
	/// current theme, and ScoreEvent compares the object index against it to detect a finished
	/// theme.
	/// </summary>
	private int nMapObjectCount = 11;

    public Transform tRecyclerParents;


    public GameObject BlackBG;
    public GameObject NoMatchItem;

	public GameManager gm;
    public GameObject MissionParticle;

	private int Stage;
	private string StageName;

	public AudioClip effclip, missionAudio;
    public GameObject[] MissionObject;
    public int[] CurrentCountNum = new int[4];
    public int[] MissionCountNum = new int[4];
    public tk2dSprite DesMission01, DesMission02, DesMission03, DesMission04;
    public tk2dTextMesh DesMissionCount01, DesMissionCount02, DesMissionCount03, DesMissionCount04;
    public GameObject[] MissionCheck;
    public GameObject[] MissionNumScaleObject;

	/// <summary>
	/// Per-slot counters. DesCount1[i] is how many pieces were collected for slot i and
	/// MissionCount1[i] is the goal. Awake replaces DesCount1 with four zeros, so any value set in
	/// the inspector is discarded.
	/// </summary>
	public int[] DesCount1, MissionCount1;
	/// <summary>
	/// Per-slot count of pieces that have finished their flight. ObjectOff uses it for the number
	/// shown under the slot, so the label drops only as pieces land.
	/// </summary>
	private int[] ArrivedCount1;


    public GameObject mouse, MouseEatEff, MouseRunEff;
    public GameObject Spider, Spider2;
    public GameObject Bowl;

    public GameObject TutoManager;


    public AudioClip BtnClickClip;
    public AudioClip TextAudioClip;

    public tk2dSprite replaySprite;
    public tk2dSprite playSprite;
    
    public bool ADViewITEM = false;

    #region 타임 모드
    public bool RankGameStart = false;
    public AudioClip TimeModeSound;
    #endregion

    #region 맵 예쁘게 만들기 관련

    /// <summary>
    /// Cost of each object of the current theme, indexed by object number and copied from the theme
    /// data in Score_Init.
    /// </summary>
    private int[] World_Object_Open_Score;
    /// <summary>
    /// Index of the object currently being built. ScoreEvent raises it each time an object's cost
    /// is paid in full.
    /// </summary>
    private int Current_Opening_Object_Index;
    /// <summary>
    /// Full cost of the current object. It is the divisor in every percent and shield calculation,
    /// so those all depend on it being loaded first.
    /// </summary>
    private int Current_Object_Max_Score;
    /// <summary>
    /// Cost still owed on the current object. ScoreEvent lowers it and then saves it, and the
    /// percent is 100 - remaining/max*100.
    /// </summary>
    private int Current_Opening_Object_Score;

    private float _fScorePosY = 19.0f;

    /// <summary>
    /// Pieces destroyed this level. Points are worth 10 per piece, so the tallies use
    /// nDestroyCount*10, and GreatEvent adds 100 pieces, which is 1000 points.
    /// </summary>
    public int nDestroyCount = 0;

    #endregion

    /// <summary>
    /// Theme number from MainSystem's theme data. Saved progress slots and the THEME_ resource
    /// paths all use nThemeIndex - 1, while OpenTheme and the "next theme" state use nThemeIndex
    /// itself.
    /// </summary>
    private int nThemeIndex = 0;


    private bool _processSell = false;

	public Spine.Unity.SkeletonAnimation[] SpineParticleAnim = new Spine.Unity.SkeletonAnimation[7];



    public GameObject GaugeSystem;



	public Transform ScaleChangeObject;



    public bool isFailMoveUp = false;

	public GameObject FailMoveUpBtn;
	public GameObject ResetMoveUpBtn;
	public GameObject NextMoveUpBtn;
	public Transform GravityArrow;

	/// <summary>
	/// When true, FailBoardOn goes on to the fail path even if moves and possible matches remain,
	/// instead of handing control back to the board.
	/// </summary>
	public bool isBeeUpFailed = false;

	/// <summary>
	/// Handle of the running FailBoardOn coroutine, or null when none has started. GameOver and
	/// GameEndingEvent start one only while it is null, and the continue and move-up paths reset it
	/// to null.
	/// </summary>
	public Coroutine FailBoardEvent = null;

    #region FixedPopup

    public GameObject BOTTOM_BOARD;
    public GameObject MISSION_BOARD;
    public GameObject RESULT_BOARD;
    public GameObject FAIL_BIGSALE;
    public GameObject FAIL_RAIN;
    public GameObject MOVES_OBJECT;
    public GameObject THEME_OBJECT_MAIN;
    public GameObject MISSION_SF_BOARD;
    public RPGTextMesh CLEAR_SCORE;
    public RPGTextMesh BONUS_SCORE;

    #endregion


	public bool isSuccess = false;
	[HideInInspector]
	public EndState nEndingState = EndState.INIT;
	[HideInInspector]
	public int EndingEventCount = 0;

    #region 거미 부활

    /// <summary>
    /// Board cell coordinates that are cast to int and used as indexes into gm.board. SpiderEvent4
    /// flies Spider to the cell in Spider2Pos, and Spider2Event4 flies Spider2 to the cell in
    /// Spider1Pos.
    /// </summary>
    public Vector2 Spider1Pos;
    public Vector2 Spider2Pos;

    #endregion

    #region 유령치즈

    GameObject pf_Cheese;
    GameObject pf_Cheese1, pf_Cheese2, pf_Cheese3, pf_Cheese4;

	public GameObject[] Ghost;

	public GameObject[] hammer;

	GameObject pf_OriCheese, pf_OriCheeseB;

    #endregion

    #region 테마 전시
    private GameObject SUCCESS_THEME_MAIN;
    private GameObject FAIL_THEME_MAIN;
	public GameObject CLEAR_IMG, FAIL_IMG;
    #endregion

	[HideInInspector]
    private Hashtable pGM1UserData;

	public Transform SPINE_BG_POS = null;
    public bool isEnd;

    /// <summary>
    /// Remaining obstacles of each kind. This class only reads these counters, in
    /// GameEndMissionCheck and GameSuccess, and a goal of that kind counts as met only when its
    /// counter is zero or less.
    /// </summary>
    public int BoxPanelCount;
    public int IcePanelCount;
    public int WebPanelCount;

    public int DustPieceCount;
    public int WaterPanelCount;
    public int StonePanelCount;
    public int BombPanelCount;
    public int MousePanelCount;
    public int DungsPanelCount;
    public int GhostPanelCount;
    public int IceBagPanelCount;
    public int ChocoPanelCount;
    public int SpiderCavePanelCount;
    public int HoneyPanelCount;
    public int FengPanelCount;
    public int Ice2PanelCount;

    public int MayorSmallPanelCount;
    public int MayorLargePanelCount;

    public int YellowJamPanelCount;
    public int BlueJamPanelCount;
    public int OrangeJamPanelCount;
    public int GreenJamPanelCount;
    public int PinkJamPanelCount;
    public int PurpleJamPanelCount;

    public int BeeUPPanelCount;

    public int HeatherSmallPanelCount;
    public int HeatherLargePanelCount;

    /// <summary>
    /// Last result of GameEndMissionCheck, stored by GameSuccess and refreshed by GameEndingEvent
    /// when it restarts. GameEndingEvent reads it to choose the fail board or the success board.
    /// </summary>
    bool failed = false;

    [HideInInspector]
    private bool bMapCheck = false;

    // 게임 종료 이벤트
    [HideInInspector]
    public Coroutine _gameEndingEvent = null;

	public ScaleTween[] FailCloud;

	public bool isGoVillage;

	/// <summary>
	/// Value shown while SuccessGetScoreBaseEvent counts up. It starts at the base level score and
	/// climbs toward TotalGetScore.
	/// </summary>
	private int iScore;

	public GameObject ClearBonusObject;
	public GameObject ClearBonusNumObject;
	public GameObject SuccessADButtonObject;
	public GameObject FailADButtonObject;

	/// <summary>
	/// Points passed to ScoreEvent: nDestroyCount*10, doubled on the success path. It must be set
	/// before ScoreEvent starts, because ScoreEvent copies it on entry.
	/// </summary>
	public int TotalGetScore;

	private static bool isEventPay = false;

	void Start()
	{		
		// Seeds the half-second throttle that RotateObject uses for its tap effect.
		fScaleTime = Time.realtimeSinceStartup;

		rc_SmallEffect = new ObjectRecycler(pf_SmallEffect, 5, tRecyclerParents);

		isFailMoveUp = false;

        rc_Object = new ObjectRecycler(pf_Object, 6, tRecyclerParents);

		// The mission slot row is laid out only outside rank modes. Slots sit 5 units apart and
		// centred on 0; for example, three slots go to x = -5, 0 and 5. A count outside 1 to 4
		// leaves the slots where the scene placed them.
		if (LevelManager.inst.eRankMode == RankMode.eNone)
		{
			switch (LevelManager.inst.MissionObjectNum)
			{
				case 1:
					MissionObject[0].SetActive(true);
					MissionObject[0].transform.localPosition = new Vector3(0, 0, -1);
					MissionObject[1].SetActive(false);
					MissionObject[2].SetActive(false);
					MissionObject[3].SetActive(false);
					break;
				case 2:
					MissionObject[0].transform.localPosition = new Vector3(-2.5f, 0, -1);
					MissionObject[1].transform.localPosition = new Vector3(2.5f, 0, -1);
					MissionObject[0].SetActive(true);
					MissionObject[1].SetActive(true);
					MissionObject[2].SetActive(false);
					MissionObject[3].SetActive(false);
					break;
				case 3:
					MissionObject[0].transform.localPosition = new Vector3(-5, 0, -1);
					MissionObject[1].transform.localPosition = new Vector3(0, 0, -1);
					MissionObject[2].transform.localPosition = new Vector3(5, 0, -1);
					MissionObject[0].SetActive(true);
					MissionObject[1].SetActive(true);
					MissionObject[2].SetActive(true);
					MissionObject[3].SetActive(false);
					break;
				case 4:
					MissionObject[0].transform.localPosition = new Vector3(-7.5f, 0, -1);
					MissionObject[1].transform.localPosition = new Vector3(-2.5f, 0, -1);
					MissionObject[2].transform.localPosition = new Vector3(2.5f, 0, -1);
					MissionObject[3].transform.localPosition = new Vector3(7.5f, 0, -1);
					MissionObject[0].SetActive(true);
					MissionObject[1].SetActive(true);
					MissionObject[2].SetActive(true);
					MissionObject[3].SetActive(true);
					break;
			}

			// Each visible slot first shows its full goal, because no pieces have arrived yet.
			// Later ObjectOff and ObjectOff2 lower the number.
			for (int i = 0; i < LevelManager.inst.MissionObjectNum; i++)
			{
				switch (i)
				{
					case 0:
						Extensions.SetText(DesMissionCount01, MissionCount1[0].ToString());
						break;
					case 1:
						Extensions.SetText(DesMissionCount02, MissionCount1[1].ToString());
						break;
					case 2:
						Extensions.SetText(DesMissionCount03, MissionCount1[2].ToString());
						break;
					case 3:
						Extensions.SetText(DesMissionCount04, MissionCount1[3].ToString());
						break;
				}
			}
		}

		UnityEngine.Debug.Log("********************Game Start**********************");
		Extensions.SetText(CurrentScore, "0");
		SetGem();

		// The opening clip plays through this object's AudioSource only when sound effects are on.
		if(MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF == false)
			GetComponent<AudioSource>().PlayOneShot(effclip);
        
		gm.canMove = true;
        nEndingState = EndState.INIT;

        UnityEngine.Debug.Log("GameManager1 start");

		EndingEventCount = 0;

		// Multiples of ten only, such as 10, 20 and 30, so GameSuccess does its version check on
		// those levels.
		if (MonoSingleton<MainSystem>.inst.Level % 10 == 0)
		{
            bMapCheck = true;
        }

		// Levels 1 to 6 record a TUTO_n flag on the first play and pick that level's tutorial
		// object. Only level 1 skips LoadingHide on the first play and shows TUTO_START instead,
		// and TutoOFF later hides it through LoadingHide. Levels 7 to 14 start item tutorials that
		// schedule LoadingHide themselves.
		switch (MonoSingleton<MainSystem>.inst.Level)
		{
			case 1:
				if (PlayerPrefs.GetInt("TUTO_1", 0) == 0)
				{
					gm.transform.Find("TUTO_START").gameObject.SetActive(true);
					PlayerPrefs.SetInt("TUTO_1", 1);
					PlayerPrefs.Save();
					gm.TutorialObject = gm.transform.Find("LEVEL1").gameObject;
				}
				else
				{
					Invoke("LoadingHide", 0.2f);
				}
				break;
			case 2:
				if (PlayerPrefs.GetInt("TUTO_2", 0) == 0)
				{
					Invoke("LoadingHide", 0.2f);
					PlayerPrefs.SetInt("TUTO_2", 1);
					PlayerPrefs.Save();
					gm.TutorialObject = gm.transform.Find("LEVEL2").gameObject;
				}
				else
				{
					Invoke("LoadingHide", 0.2f);
				}
				break;
			case 3:
				if (PlayerPrefs.GetInt("TUTO_3", 0) == 0)
				{
					Invoke("LoadingHide", 0.2f);
					PlayerPrefs.SetInt("TUTO_3", 1);
					PlayerPrefs.Save();
					gm.TutorialObject = gm.transform.Find("LEVEL3").gameObject;
				}
				else
				{
					Invoke("LoadingHide", 0.2f);
				}
				break;
			case 4:
				if (PlayerPrefs.GetInt("TUTO_4", 0) == 0)
				{
					Invoke("LoadingHide", 0.2f);
					PlayerPrefs.SetInt("TUTO_4", 1);
					PlayerPrefs.Save();
					gm.TutorialObject = gm.transform.Find("LEVEL4").gameObject;
				}
				else
				{
					Invoke("LoadingHide", 0.2f);
				}
				break;
			case 5:
				if (PlayerPrefs.GetInt("TUTO_5", 0) == 0)
				{
					Invoke("LoadingHide", 0.2f);
					PlayerPrefs.SetInt("TUTO_5", 1);
					PlayerPrefs.Save();
					gm.TutorialObject = gm.transform.Find("LEVEL5").gameObject;
				}
				else
				{
					Invoke("LoadingHide", 0.2f);
				}
				break;
			case 6:
				if (PlayerPrefs.GetInt("TUTO_6", 0) == 0)
				{
					Invoke("LoadingHide", 0.2f);
					PlayerPrefs.SetInt("TUTO_6", 1);
					PlayerPrefs.Save();
					gm.TutorialObject = gm.transform.Find("LEVEL6").gameObject;
				}
				else
				{
					Invoke("LoadingHide", 0.2f);
				}
				break;
            case 7:
                StartCoroutine(ItemTutoOpen(0));
                break;
            case 8:
                StartCoroutine(ItemTutoOpen(1));
                break;
            case 9:
                StartCoroutine(ItemTutoOpen(2));
                break;
            case 10:
                StartCoroutine(ItemTutoOpen(3));
                break;
            case 11:
                StartCoroutine(ItemTutoOpen(4));
                break;
            case 12:
                StartCoroutine(ItemTutoOpen(5));
                break;
            case 13:
                StartCoroutine("TopItemTutoOpen");
                break;
            case 14:
                StartCoroutine("TopItemTutoOpen");
                break;
			default:
				Invoke("LoadingHide", 0.2f);
				break;
		}

		// TutorialObject is set above only on the first play of levels 1 to 6, and it is activated
		// only when set.
		if (gm.TutorialObject != null)
		{
			gm.TutorialObject.SetActive(true);
		}
	}

	/// <summary>
	/// Refreshes the gem label from MainSystem. The Unity object test skips the update when no
	/// label is assigned in the scene.
	/// </summary>
	public void SetGem()
	{
		if (CurrentGem)
		{
			Extensions.SetText(CurrentGem, MonoSingleton<MainSystem>._instance.GetGem().ToString());
		}
	}

	/// <summary>
	/// Scheduled by name through Invoke with a 0.2 s delay. It hides both result panels, the shared
	/// loading object and the start tutorial, then starts the board's gravity effect.
	/// </summary>
	void LoadingHide()
	{
		UnityEngine.Debug.Log("LoadingHide");
		SUCCESS_PANEL.SetActive(false);
		FAIL_PANEL.SetActive(false);
		MonoSingleton<MainSystem>.inst.pf_LoadingObject.SetActive(false);
		gm.transform.Find("TUTO_START").gameObject.SetActive(false);
		gm.GravityEffect();
	}

	/// <summary>
	/// Plays the click sound, then does the same hiding as LoadingHide, which also closes
	/// TUTO_START after a level-1 first play.
	/// </summary>
	void TutoOFF()
	{
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
		LoadingHide();
	}

    /// <summary>
    /// Grants five more moves after the move-up offer; with item true, it also spends a move-up
    /// item. Both the move display and WinningConditions.allowedMoves get +5 so they stay in step.
    /// The end flags and handles are then cleared so GameSuccess and FailBoardOn can run again when
    /// the new moves run out.
    /// </summary>
    public void GetContinueButton( bool item = false)
    {
		if (isContinueClick)
		{
			return;
		}

        if(item)
            MonoSingleton<MainSystem>.inst.UseMoveUpItem();
		Debug.Log("CONTINUE");
		isContinueClick = true;
        m_moveCheck.MoveUpPlus(5);
		gm.GetComponent<WinningConditions>().allowedMoves += 5;
		gm.relayGame();
        isEnd = false;
        _gameEndingEvent = null;
		FailBoardEvent = null;
		nEndingState = EndState.INIT;
        // Here the three LastMoveCount values are set to 5, while AdMoveUP sets them to the
        // current move count instead.
        m_moveCheck.LastMoveCount_Gear = 5;
        m_moveCheck.LastMoveCount_Road = 5;
        m_moveCheck.LastMoveCount_choco = 5;
		
		// The finish runs a frame later, and isContinueClick blocks repeat taps until then.
		StartCoroutine("GetContinueFinish");
    }

	IEnumerator GetContinueFinish()
	{
		yield return null;
		Debug.Log("GetContinueButton");

		MonoSingleton<ADItemSystem>.inst.InitCount();
		gm.audioScript.playSound(PlayFx.SCOREUP);

		MonoSingleton<MainSystem>.inst.MovesUpPopupClose();

		isContinueClick = false;
		Debug.Log("CONTINUE2");
	}

	#region Item Event Setting

	/// <summary>
	/// Move-up item button. It works only while nEndingState is INIT. A pending top-item tutorial
	/// gives one free use and clears its flag. Otherwise a stocked item is spent, and with none in
	/// stock the item shop opens. Each granted use adds five moves on both counters and clears the
	/// end handles, like GetContinueButton.
	/// </summary>
	private void AdMoveUP()
	{
		if (nEndingState != EndState.INIT)
		{
			return;
		}

        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
        if (isTopItemTuto)
        {
            isTopItemTuto = false;

            m_moveCheck.MoveUpPlus(5);
            gm.GetComponent<WinningConditions>().allowedMoves += 5;
            isEnd = false;
            _gameEndingEvent = null;
            FailBoardEvent = null;
            m_moveCheck.LastMoveCount_Gear = m_moveCheck.MoveCount;
            m_moveCheck.LastMoveCount_Road = m_moveCheck.MoveCount;
            m_moveCheck.LastMoveCount_choco = m_moveCheck.MoveCount;

            Debug.Log("AD_MoveAdd");

            gm.audioScript.playSound(PlayFx.SCOREUP);
            MonoSingleton<ADItemSystem>.inst.InitCount();

        }
        else
        if (MonoSingleton<MainSystem>.inst.MoveUpItem > 0)
        {
            MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
            m_moveCheck.MoveUpPlus(5);
            gm.GetComponent<WinningConditions>().allowedMoves += 5;
            isEnd = false;
            _gameEndingEvent = null;
            FailBoardEvent = null;
            m_moveCheck.LastMoveCount_Gear = m_moveCheck.MoveCount;
            m_moveCheck.LastMoveCount_Road = m_moveCheck.MoveCount;
            m_moveCheck.LastMoveCount_choco = m_moveCheck.MoveCount;

            Debug.Log("AD_MoveAdd");

            gm.audioScript.playSound(PlayFx.SCOREUP);
            MonoSingleton<MainSystem>.inst.UseMoveUpItem();
            MonoSingleton<ADItemSystem>.inst.InitCount();

        }
        else
        {
            MonoSingleton<MainSystem>.inst.ShopOpen(MainSystem.ShopTapType.eItem);
        }
    }
	/// <summary>
	/// Shuffle item button. It returns without feedback while an ending is in progress, a shuffle
	/// is running, any board cell is delayed, falling or active, or gears in a gear level are still
	/// moving. Only a fully settled board can be shuffled.
	/// </summary>
	private void ShuffleEvent()
	{
		if (nEndingState != EndState.INIT)
		{
			return;
		}
		if (isShufflePlaying)
		{
			return;
		}

		for (int x = 0; x < gm.boardWidth; x++)
		{
			for (int y = 0; y < gm.boardHeight; y++)
			{
				if (gm.board[x, y].isBeingDelayed || gm.board[x, y].isFalling || gm.board[x, y].isActive)
				{
					return;
				}
			}
		}

		if(LevelManager.inst.GearPosition.Count != 0 && gm.GearMoveEnd == false)
		{
			return;
		}

		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
        // A pending top-item tutorial shuffles for free and clears the flag; otherwise one shuffle
        // item is spent, or the item shop opens when none is left.
        if (isTopItemTuto)
        {
            isTopItemTuto = false;

            Debug.Log("Tuto ShuffleEvent");

            isShufflePlaying = true;
            MonoSingleton<ADItemSystem>.inst.InitCount();
            gm.ShuffleAction();

        }
        else
        if(MonoSingleton<MainSystem>.inst.ShuffleItem > 0)
        {
            Debug.Log("ShuffleEvent");

            isShufflePlaying = true;
            MonoSingleton<MainSystem>.inst.UseShuffleItem();
            MonoSingleton<ADItemSystem>.inst.InitCount();
            gm.ShuffleAction();
        }
        else
        {
            MonoSingleton<MainSystem>.inst.ShopOpen(MainSystem.ShopTapType.eItem);
        }
	}

	#endregion
	#region Spider

	/// <summary>
	/// Drops Spider from y = 25 to posY with an overshoot ease over 1 s. The completion callback
	/// spiderOff then pulls it back up and hides it.
	/// </summary>
	public void SpiderOn(float posX, float posY)
	{
		Spider.SetActive(true);

		Spider.GetComponent<tk2dSpriteAnimator>().Play("down");
		Spider.transform.position = new Vector3(posX, 25, 60);
		LeanTween.moveY(Spider, posY, 1.0f).setEase(LeanTweenType.easeOutBack).setOnComplete(spiderOff);
	}

	/// <summary>
	/// Cancels any Spider tween first, so a call from FailBoardOn or SuccessBoardOn stops a drop
	/// midway. It then rises to y = 25 after 0.2 s and SpiderEventEnd hides it.
	/// </summary>
	void spiderOff()
	{
		LeanTween.cancel(Spider);

		Spider.GetComponent<tk2dSpriteAnimator>().Play("up");
		LeanTween.moveY(Spider, 25, 0.5f).setDelay(0.2f).setOnComplete(SpiderEventEnd);
	}

	/// <summary>
	/// First step of a carry sequence. Spider drops to 1 unit above SpiderPos.y in 0.25 s and
	/// switches to its "up" animation, then waits until SpiderEvent3 is called to carry on.
	/// </summary>
	public void SpiderEvent(Vector2 SpiderPos)
	{
		LeanTween.cancel(Spider);

		Spider.SetActive(true);
		Spider.GetComponent<tk2dSpriteAnimator>().Play("down");
		Spider.transform.position = new Vector3(SpiderPos.x, 25, 60);

        Spider1Sound();

        LeanTween.moveY(Spider, SpiderPos.y + 1, 0.25f).setEase(LeanTweenType.easeOutBack).setOnComplete(SpiderEvent2);
	}

	public void SpiderEvent2()
	{
		Spider.GetComponent<tk2dSpriteAnimator>().Play("up");
	}

	/// <summary>
	/// Lifts the hanging Spider to y = 16. SpiderEvent4 then flies it to the cell in Spider2Pos.
	/// </summary>
	public void SpiderEvent3()
	{
		LeanTween.moveY(Spider, 16, 0.25f).setOnComplete(SpiderEvent4);
	}

	/// <summary>
	/// The horizontal move starts at once, while the vertical move is delayed 0.25 s, so the spider
	/// travels across first and then drops to 1 unit above the target cell.
	/// </summary>
	void SpiderEvent4()
	{
		LeanTween.moveX(Spider, gm.board[(int)Spider2Pos.x, (int)Spider2Pos.y].position.x, 0.25f);

        Spider1Sound();

		LeanTween.moveY(Spider, gm.board[(int)Spider2Pos.x, (int)Spider2Pos.y].position.y + 1, 0.25f).setEase(LeanTweenType.easeOutBack).setDelay(0.25f).setOnComplete(SpiderEvent5);
	}

	void SpiderEvent5()
	{
		// Removes every carried child except those named "spiderweb". Unity's Destroy takes effect
		// at the end of the frame, so the child indexes stay valid during the loop.
		if (Spider.transform.childCount != 1)
		{
			for (int a = 0; a < Spider.transform.childCount; a++)
			{
				if (Spider.transform.GetChild(a).name != "spiderweb")
				{
					Destroy(Spider.transform.GetChild(a).gameObject);
				}
			}
		}

		Spider.GetComponent<tk2dSpriteAnimator>().Play("down");
		LeanTween.moveY(Spider, 25, 0.25f).setDelay(0.2f).setOnComplete(SpiderEventEnd);

        Spider1Sound();
    }

	/// <summary>
	/// Runs the same child cleanup again, so anything attached after SpiderEvent5 is also removed
	/// before Spider is hidden.
	/// </summary>
	void SpiderEventEnd()
	{
		if (Spider.transform.childCount != 1)
		{
			for (int a = 0; a < Spider.transform.childCount; a++)
			{
				if (Spider.transform.GetChild(a).name != "spiderweb")
				{
					Destroy(Spider.transform.GetChild(a).gameObject);
				}
			}
		}

		Spider.SetActive(false);
	}

	/// <summary>
	/// Same drop as SpiderEvent, for the second spider at a world position. Spider2Event3 continues
	/// it toward the cell in Spider1Pos.
	/// </summary>
	public void Spider2Event(Vector2 worldPos)
	{
		Spider2.SetActive(true);

        Spider2Sound();

        Spider2.GetComponent<tk2dSpriteAnimator>().Play("down");
		Spider2.transform.position = new Vector3(worldPos.x, 25, 60);
		LeanTween.moveY(Spider2, worldPos.y + 1, 0.25f).setEase(LeanTweenType.easeOutBack).setOnComplete(Spider2Event2);
	}

	public void Spider2Event2()
	{
		Spider2.GetComponent<tk2dSpriteAnimator>().Play("up");
	}

	public void Spider2Event3()
	{
		LeanTween.moveY(Spider2, 16.0f, 0.25f).setOnComplete(Spider2Event4);
	}

	void Spider2Event4()
	{
		LeanTween.moveX(Spider2, gm.board[(int)Spider1Pos.x, (int)Spider1Pos.y].position.x, 0.25f);
        LeanTween.moveY(Spider2, gm.board[(int)Spider1Pos.x, (int)Spider1Pos.y].position.y + 1, 0.25f).setEase(LeanTweenType.easeOutBack).setDelay(0.25f).setOnComplete(Spider2Event5);
	}

	/// <summary>
	/// Strips carried children except "spiderweb", then Spider2 rises to y = 25 and Spider2EventEnd
	/// hides it. Spider2EventEnd repeats no cleanup.
	/// </summary>
	void Spider2Event5()
	{
		if (Spider2.transform.childCount != 1)
		{
			for (int a = 0; a < Spider2.transform.childCount; a++)
			{
				if (Spider2.transform.GetChild(a).name != "spiderweb")
				{
					Destroy(Spider2.transform.GetChild(a).gameObject);
				}
			}
		}

		Spider2.GetComponent<tk2dSpriteAnimator>().Play("down");
		LeanTween.moveY(Spider2, 25, 0.25f).setDelay(0.2f).setOnComplete(Spider2EventEnd);
	}

    /// <summary>
    /// Plays each spider's own AudioSource only when sound effects are on.
    /// </summary>
    void Spider1Sound()
    {
        if (MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF == false)
            Spider.GetComponent<AudioSource>().Play();
    }
    void Spider2Sound()
    {
        if (MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF == false)
            Spider2.GetComponent<AudioSource>().Play();
    }

	void Spider2EventEnd()
	{
		Spider2.SetActive(false);
	}
	#endregion
    #region cheese

    /// <summary>
    /// Shows ghost 0 at the given x and y and keeps its scene depth. Cheese1Event to Cheese4Event
    /// do the same for ghosts 1 to 4.
    /// </summary>
    public void CheeseEvent(float posX, float posY)
    {
        Ghost[0].SetActive(true);
        Ghost[0].transform.position = new Vector3(posX, posY, Ghost[0].transform.position.z);
		if (MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF == false)
			Ghost[0].GetComponent<AudioSource>().Play();
    }

    public void Cheese1Event(float posX, float posY)
    {
        Ghost[1].SetActive(true);
        Ghost[1].transform.position = new Vector3(posX, posY, Ghost[1].transform.position.z);
		if (MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF == false)
			Ghost[1].GetComponent<AudioSource>().Play();
    }

    public void Cheese2Event(float posX, float posY)
    {
        Ghost[2].SetActive(true);
        Ghost[2].transform.position = new Vector3(posX, posY, Ghost[2].transform.position.z);
		if (MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF == false)
			Ghost[2].GetComponent<AudioSource>().Play();
    }

    public void Cheese3Event(float posX, float posY)
    {
        Ghost[3].SetActive(true);
        Ghost[3].transform.position = new Vector3(posX, posY, Ghost[3].transform.position.z);
		if (MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF == false)
			Ghost[3].GetComponent<AudioSource>().Play();
    }

    public void Cheese4Event(float posX, float posY)
    {
        Ghost[4].SetActive(true);
        Ghost[4].transform.position = new Vector3(posX, posY, Ghost[4].transform.position.z);
		if (MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF == false)
			Ghost[4].GetComponent<AudioSource>().Play();
    }
	#endregion

	#region 크리스마스 이벤트

	/// <summary>
	/// Hammer 0 appears at (25, 15), spins one full turn in 1 s, and follows a four-point path that
	/// ends 0.3 below (posX, posY). Each hammer variant uses its own depth, divisor and x offset,
	/// so the paths of several hammers differ.
	/// </summary>
	public void ChristmasEvent(float posX, float posY)
	{
		hammer[0].SetActive(true);
		if (MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF == false)
			hammer[0].GetComponent<AudioSource>().Play();
		float startY = 15.0f;
		hammer[0].transform.position = new Vector3(25, startY, 56.5f);

		LeanTween.rotateAround(hammer[0], Vector3.forward, 360, 1);
		LeanTween.moveLocal(hammer[0], new Vector3[] { hammer[0].transform.position, new Vector3((25 - (posX + 1.3f)) / 3, (startY - (posY + 0.7f)) / 3, 56.5f),
	   new Vector3(posX + 9.3f, startY - (posY + 0.7f), 56.5f),new Vector3(posX, posY - 0.3f, 56.5f)}, 1.0f).setOnComplete(ChristmasEvent2);
	}
	/// <summary>
	/// Stops the spin and clears the rotation before the swing, so the swing starts from upright.
	/// </summary>
	private void ChristmasEvent2()
	{
		LeanTween.cancel(hammer[0]);
		hammer[0].transform.localRotation = Quaternion.identity;

		StartCoroutine("ChristmasEvent3");
	}

	/// <summary>
	/// Swings to -120 degrees and back twice, at 0.3 s per leg, plays the bomb sound after 0.4 s,
	/// and hides the hammer 0.1 s later. The other hammers hide after 0.5 s without that sound.
	/// </summary>
	IEnumerator ChristmasEvent3()
	{
		LeanTween.rotateZ(hammer[0], -120, 0.3f).setLoopPingPong().setLoopCount(2).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.4f);

        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.BOMB);
        
        yield return new WaitForSeconds(0.1f);
        ChristmasEventEnd();
	}

	private void ChristmasEventEnd()
	{
		hammer[0].SetActive(false);
	}

	public void Christmas1Event(float posX, float posY)
	{
		hammer[1].SetActive(true);
        if (MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF == false)
			hammer[1].GetComponent<AudioSource>().Play();
        float startY = 15.0f;
		hammer[1].transform.position = new Vector3(25, startY, 57.5f);

		LeanTween.rotateAround(hammer[1], Vector3.forward, 360, 1);
		LeanTween.moveLocal(hammer[1], new Vector3[]{hammer[1].transform.position,new Vector3((25 - (posX + 1.3f)) / 4, (startY - (posY + 0.7f)) / 4, 57.5f),
				new Vector3( posX+2.3f ,startY - (posY + 0.7f) , 57.5f),new Vector3(posX, posY - 0.3f, 57.5f)} , 1.0f).setOnComplete(Christmas1Event2);
	}
	private void Christmas1Event2()
	{
		LeanTween.cancel(hammer[1]);
		hammer[1].transform.localRotation = Quaternion.identity;

		StartCoroutine("Christmas1Event3");
	}

	IEnumerator Christmas1Event3()
	{
		LeanTween.rotateZ(hammer[1], -120, 0.3f).setLoopPingPong().setLoopCount(2).setEase(LeanTweenType.easeInOutSine);
		
		yield return new WaitForSeconds(0.3f);
		yield return new WaitForSeconds(0.2f);
		Christmas1EventEnd();
	}

	private void Christmas1EventEnd()
	{
		hammer[1].SetActive(false);
	}

	public void Christmas2Event(float posX, float posY)
	{
		hammer[2].SetActive(true);
        
		if (MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF == false)
			hammer[2].GetComponent<AudioSource>().Play();
        float startY = 15.0f;
		hammer[2].transform.position = new Vector3(25, startY, 57);

		LeanTween.rotateAround(hammer[2], Vector3.forward, 360, 1);
		LeanTween.moveLocal(hammer[2], new Vector3[]{hammer[2].transform.position,new Vector3((25 - (posX + 1.3f)) / 2, (startY - (posY + 0.7f)) / 2, 57),
	   new Vector3(posX+5.3f ,startY - (posY + 0.7f) , 57),new Vector3(posX, posY - 0.3f, 57)} , 1.0f).setOnComplete(Christmas2Event2);
	}
	private void Christmas2Event2()
	{
		LeanTween.cancel(hammer[2]);
		hammer[2].transform.localRotation = Quaternion.identity;

		StartCoroutine("Christmas2Event3");
	}

	IEnumerator Christmas2Event3()
	{
		LeanTween.rotateZ(hammer[2], -120, 0.3f).setLoopPingPong().setLoopCount(2).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.3f);
		yield return new WaitForSeconds(0.2f);
		Christmas2EventEnd();
	}

	private void Christmas2EventEnd()
	{
		hammer[2].SetActive(false);
	}

	public void Christmas3Event(float posX, float posY)
	{
		hammer[3].SetActive(true);

		if (MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF == false)
			hammer[3].GetComponent<AudioSource>().Play();
        float startY = 15.0f;
		hammer[3].transform.position = new Vector3(25, startY, 58);

		LeanTween.rotateAround(hammer[3], Vector3.forward, 360, 1);
		LeanTween.moveLocal(hammer[3], new Vector3[]{hammer[3].transform.position, new Vector3((25 - (posX + 1.3f)) / 3, (startY - (posY + 0.7f)) / 3, 58),
				new Vector3( posX+4.3f ,startY - (posY + 0.7f),58) , new Vector3(posX,posY - 0.3f, 58)}, 1.0f).setOnComplete(Christmas3Event2);
	}
	private void Christmas3Event2()
	{
		LeanTween.cancel(hammer[3]);
		hammer[3].transform.localRotation = Quaternion.identity;

		StartCoroutine("Christmas3Event3");

	}

	IEnumerator Christmas3Event3()
	{
		LeanTween.rotateZ(hammer[3], -120, 0.3f).setLoopPingPong().setLoopCount(2).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.3f);
		yield return new WaitForSeconds(0.2f);
		Christmas3EventEnd();
	}

	private void Christmas3EventEnd()
	{
		hammer[3].SetActive(false);
	}

	public void Christmas4Event(float posX, float posY)
	{
		hammer[4].SetActive(true);
        
		if (MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF == false)
			hammer[4].GetComponent<AudioSource>().Play();
        float startY = 15.0f;
		hammer[4].transform.position = new Vector3(25, startY, 56);

		LeanTween.rotateAround(hammer[4], Vector3.forward, 360, 1);
		LeanTween.moveLocal(hammer[4], new Vector3[]{hammer[4].transform.position, new Vector3 ((25 - (posX + 1.3f))/2, (startY - (posY+0.7f))/2, 56),
	   new Vector3(posX+7.3f ,startY - (posY + 0.7f) , 56), new Vector3(posX,posY - 0.3f, 56)} , 1.0f).setOnComplete(Christmas4Event2);
	}

	private void Christmas4Event2()
	{
		LeanTween.cancel(hammer[4]);
		hammer[4].transform.localRotation = Quaternion.identity;
		
		StartCoroutine("Christmas4Event3");
	}

	IEnumerator Christmas4Event3()
	{
		LeanTween.rotateZ(hammer[4], -120, 0.3f).setLoopPingPong().setLoopCount(2).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.3f);
		yield return new WaitForSeconds(0.2f);
		Christmas4EventEnd();
	}

	private void Christmas4EventEnd()
	{
		hammer[4].SetActive(false);
	}

	#endregion

	#region Mouse

	public void OriCheeseEvent(float posX, float posY)
	{
	}

	/// <summary>
	/// 마우스
	/// </summary>
	public void mouseOn(float posY)
	{
		mouse.SetActive(true);

		if (MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF == false)
			mouse.GetComponent<AudioSource>().Play();

        mouse.transform.position = new Vector3(25, posY, 60);

		LeanTween.moveLocalX(mouse, -25, 2.0f).setOnComplete(mouseOff);
	}

	void mouseOff()
	{
		LeanTween.cancel(mouse);

		mouse.GetComponent<AudioSource>().Stop();
		mouse.SetActive(false);
	}

	#endregion

    #region 타임 모드

	/// <summary>
	/// Replaces the current clip on this object's AudioSource, which Awake started with the level
	/// music, by TimeModeSound and restarts playback.
	/// </summary>
	public void StartRankGameWarningSound()
	{
		GalsafenDebug.Log("TimeModeSoundChange");
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().clip = TimeModeSound;
		GetComponent<AudioSource>().Play();
	}

    /// <summary>
    /// Replays TimeModeSound back to back for as long as the coroutine runs, waiting one clip
    /// length between plays.
    /// </summary>
    IEnumerator WarningSound()
    {
        while(true)
		{
			GetComponent<AudioSource>().PlayOneShot(TimeModeSound);
			yield return new WaitForSeconds(TimeModeSound.length);
        }
    }

    #endregion
    #region 예쁜 맵 만들기 시스템
    /// <summary>
    /// 변수 값들 초기화
    /// </summary>
    private void Score_Init()
  	{


		// Loads the theme's object count and cost table, then the saved object index and remaining
		// cost for slot nThemeIndex - 1. Game_Start_Shield_Check and ScoreEvent depend on all of
		// these.
		nMapObjectCount = MonoSingleton<MainSystem>.inst.pThemeData.ObjectCount;
		nThemeIndex = MonoSingleton<MainSystem>.inst.pThemeData.ThemeIndex;
		World_Object_Open_Score = new int[nMapObjectCount];
		for (int _i = 0; _i < nMapObjectCount; _i++)
		{
			World_Object_Open_Score[_i] = MonoSingleton<MainSystem>.inst.pThemeData.Objects[_i];
		}

		Current_Opening_Object_Index = MonoSingleton<MainSystem>.inst.pThemeIndex.GetThemeIndex(nThemeIndex - 1);
		Current_Opening_Object_Score = MonoSingleton<MainSystem>.inst.pThemeScore.GetThemeScore(nThemeIndex - 1);
		// The saved index lies inside World_Object_Open_Score: the level grid starts no level for a
		// theme that is already fully opened (MissionFrameManager.MissionClick).
		Current_Object_Max_Score = World_Object_Open_Score[Current_Opening_Object_Index];

		// A saved remaining cost above the full cost is shown as a full bar. Otherwise the bar
		// shows the share already paid; for example, 300 left of 1000 gives 100 - 30 = 70.
		if (Current_Opening_Object_Score > Current_Object_Max_Score)
		{
			fPercent = 100;
		}
		else
		{
			fPercent = 100 - ((float)Current_Opening_Object_Score / (float)Current_Object_Max_Score) * 100;
		}

		EXP_FILL.Pos = true;
		EXP_FILL.Value = fPercent / 100;
		// The int cast drops the fraction, so 70.6 is shown as 70.
		Extensions.SetText( EXP_TEXT , string.Format("{0:0}", (int)fPercent  ) );
		// Two separate copies of the theme model THEME_{n-1} are made, one under each result
		// panel, each at 0.6 scale.
		SUCCESS_THEME_MAIN = GameObject.Instantiate(Resources.Load(string.Format("THEME_{0}", nThemeIndex - 1))) as GameObject;
		SUCCESS_THEME_MAIN.transform.parent = SUCCESS_THEME.transform;
		SUCCESS_THEME_MAIN.transform.localScale = Vector3.one * 0.6f;
		SUCCESS_THEME_MAIN.transform.localPosition = Vector3.zero;
		FAIL_THEME_MAIN = GameObject.Instantiate(Resources.Load(string.Format("THEME_{0}", nThemeIndex - 1))) as GameObject;
		FAIL_THEME_MAIN.transform.parent = FAIL_THEME.transform;
		FAIL_THEME_MAIN.transform.localScale = Vector3.one * 0.6f;
		FAIL_THEME_MAIN.transform.localPosition = Vector3.zero;
		
		// The 3D model of the object being built, loaded from THEME_OBJECT/{theme}/{index}. Its
		// height depends on the screen: aspect above 0.5 uses 2.5, narrower screens use 5.
		ThemeObject3D = GameObject.Instantiate(Resources.Load(string.Format("THEME_OBJECT/{0}/{1}", nThemeIndex - 1, Current_Opening_Object_Index.ToString()))) as GameObject;
		ThemeObject3D.transform.parent = THEME_OBJECT_MAIN.transform;
		if (Camera.main.aspect > 0.5f)
		{
			ThemeObject3D.transform.localPosition = Vector3.zero.sY(2.5f);
		}
		else
		{
			ThemeObject3D.transform.localPosition = Vector3.zero.sY(5);
		}
		if (ThemeObject3D != null)
		{
			if (ThemeObject3D.transform.Find("AXIS") != null)
			{
				RotateAxisObject = ThemeObject3D.transform.Find("AXIS").gameObject;
			}
		}
		// The AXIS child turns once every 30 s and repeats forever. It uses estimated time, so it
		// keeps turning when Time.timeScale changes.
		LeanTween.rotateAroundLocal(RotateAxisObject, Vector3.up, 360, 30).setUseEstimatedTime(true).setRepeat(-1);

	}


    /// <summary>
    /// 최초 수집 장수 최초화
    /// </summary>
    /// <param name="nIndex"></param>
    /// <returns></returns>
    private int Get_Init_Score(int nIndex)
    {
        int nReturn = 10000;

        // Returns the cost of object nIndex from the table loaded in Score_Init. The initial 10000
        // is always replaced, and an index outside the table throws.
        nReturn = World_Object_Open_Score[nIndex];

        return nReturn;

    }
    #endregion

	void Awake()
	{
		// The level music is chosen by the index MainSystem returns, so bgm must hold at least
		// that many clips.
		GetComponent<AudioSource>().clip = bgm[ MonoSingleton<MainSystem>.inst.InGameBGM() ];
		GetComponent<AudioSource>().Play();
		
		rc_Trophy = new ObjectRecycler(pf_Trophy, 15, null);
		// Time.timeScale is global and survives scene loads, so it is set back to 1 for the new
		// level.
		Time.timeScale = 1.0f;

        ArrivedCount1 = new int[4];
        DesCount1 = new int[4];

        // Score_Init must run first, because Game_Start_Shield_Check divides by the full cost it
        // loads.
        Score_Init();

        Game_Start_Shield_Check();

		// This confetti animation is found under gm and kept hidden until GreatEvent shows it.
		GreatParticle3 = gm.transform.Find("SpineParticle").GetComponent<Spine.Unity.SkeletonAnimation>();

		GreatParticle3.gameObject.SetActive(false);

    }

    /// <summary>
    /// After Delay seconds, stops the given object's tweens, resets its rotation and hides it.
    /// </summary>
    IEnumerator RubyOff(GameObject Ruby, float Delay)
    {
        yield return new WaitForSeconds(Delay);
        LeanTween.cancel(Ruby);

        Ruby.transform.localRotation = Quaternion.identity;
        Ruby.SetActive(false);
    }

	#region 미션 도착
	/// <summary>
	/// Sends one pooled piece from the board to slot DesObjectNum. The piece starts 6 units nearer
	/// the camera and ends 15 units in front of the slot icon. The flight takes 0.3 +
	/// delay*random(0.2 to 0.4) s, so with the delay of 1 used by DesCountUp it lasts 0.5 to 0.7 s.
	/// A random side offset of up to 5 units spreads pieces collected together.
	/// </summary>
	public void ObjectEvent(int spriteID, int DesObjectNum, Vector3 pos, float delay)
	{
		GameObject target = rc_Object.nextFree;
		target.GetComponent<tk2dSprite>().spriteId = spriteID;
		target.transform.position = pos + Vector3.back * 6;

		#region baxscatter

		float time = 0.3f + delay * UnityEngine.Random.Range(0.2f, 0.4f);

		Vector3 pos1 = target.transform.position;
		Vector3 pos2 = MissionObject[DesObjectNum].transform.position;


		float sideOffset = UnityEngine.Random.Range(-5f, 5f);
		LeanTween.move(target, new Vector3[]
		{
			pos1,
			new Vector3(pos2.x + sideOffset , (pos2.y - pos1.y) / 3, pos2.z - 15),
			new Vector3(pos2.x + sideOffset/2 , (pos2.y - pos1.y) / 2, pos2.z - 15),
			pos2.pZ(-15)
		}, time).setOrientToPath(false);

		StartCoroutine(ObjectOff(target, time, DesObjectNum));

		#endregion
	}

	IEnumerator ObjectOff(GameObject target, float delaytime, int DesObjectNum)
	{
		// Waits slightly longer than the flight so the piece has landed before the counter
		// updates. ArrivedCount1 counts arrivals, while DesCount1 was already raised when the
		// piece was collected.
		yield return new WaitForSeconds(delaytime + 0.05f);

		ArrivedCount1[DesObjectNum] += 1;

		// Each slot case pulses the slot sprite to 1.2 unless the slot object is already tweening.
		// Completion is tested on DesCount1, so the check mark can appear before the last flying
		// pieces land. Otherwise the label shows the goal minus arrivals (goal 20 with 7 arrived
		// shows 13) and the number bounces to 1.5.
		switch (DesObjectNum)
		{
			case 0:
				if (LeanTween.isTweening(MissionObject[DesObjectNum]) == false)
				{
					LeanTween.scale(DesMission01.gameObject, Vector3.one * 1.2f, 0.1f).setLoopPingPong();
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount01.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				else
				{
					Extensions.SetText( DesMissionCount01, ( MissionCount1[DesObjectNum] - ArrivedCount1[DesObjectNum]).ToString() ) ;
					LeanTween.scale(MissionNumScaleObject[DesObjectNum], Vector3.one * 1.5f, 0.1f).setLoopPingPong().setRepeat(2);
				}
				break;
			case 1:
				if (LeanTween.isTweening(MissionObject[DesObjectNum]) == false)
				{
					LeanTween.scale(DesMission02.gameObject, Vector3.one * 1.2f, 0.1f).setLoopPingPong();
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount02.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				else
				{
					Extensions.SetText(DesMissionCount02, (MissionCount1[DesObjectNum] - ArrivedCount1[DesObjectNum]).ToString());
					LeanTween.scale(MissionNumScaleObject[DesObjectNum], Vector3.one * 1.5f, 0.1f).setLoopPingPong().setRepeat(2);
				}
				break;
			case 2:
				if (LeanTween.isTweening(MissionObject[DesObjectNum]) == false)
				{
					LeanTween.scale(DesMission03.gameObject, Vector3.one * 1.2f, 0.1f).setLoopPingPong();
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount03.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				else
				{
					Extensions.SetText( DesMissionCount03 , (MissionCount1[DesObjectNum] - ArrivedCount1[DesObjectNum]).ToString() );
					LeanTween.scale(MissionNumScaleObject[DesObjectNum], Vector3.one * 1.5f, 0.1f).setLoopPingPong().setRepeat(2);
				}
				break;
			case 3:
				if (LeanTween.isTweening(MissionObject[DesObjectNum]) == false)
				{
					LeanTween.scale(DesMission04.gameObject, Vector3.one * 1.2f, 0.1f).setLoopPingPong();
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount04.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				else
				{
					Extensions.SetText(DesMissionCount04, (MissionCount1[DesObjectNum] - ArrivedCount1[DesObjectNum]).ToString());
					LeanTween.scale(MissionNumScaleObject[DesObjectNum], Vector3.one * 1.5f, 0.1f).setLoopPingPong().setRepeat(2);
				}
				break;
		}

		// After the particle burst at the landing point, the piece's tween is cancelled and the
		// piece is hidden.
		Instantiate(MissionParticle, target.transform.position, Quaternion.identity);

		LeanTween.cancel(target);
		target.SetActive(false);



		// After 0.1 s the pulse tweens are cancelled and both scales are set back to one, so the
		// next arrival pulses from rest. The completion test is repeated in case it became true
		// meanwhile.
		yield return new WaitForSeconds(0.1f);

		switch (DesObjectNum)
		{
			case 0:
				if (LeanTween.isTweening(DesMission01.gameObject))
				{
					LeanTween.cancel(DesMission01.gameObject);
				}
				if (LeanTween.isTweening(MissionNumScaleObject[DesObjectNum]))
				{
					LeanTween.cancel(MissionNumScaleObject[DesObjectNum]);
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount01.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				DesMission01.transform.localScale = Vector3.one;
				MissionNumScaleObject[DesObjectNum].transform.localScale = Vector3.one;
				break;
			case 1:
				if (LeanTween.isTweening(DesMission02.gameObject))
				{
					LeanTween.cancel(DesMission02.gameObject);
				}
				if (LeanTween.isTweening(MissionNumScaleObject[DesObjectNum]))
				{
					LeanTween.cancel(MissionNumScaleObject[DesObjectNum]);
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount02.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				DesMission02.transform.localScale = Vector3.one;
				MissionNumScaleObject[DesObjectNum].transform.localScale = Vector3.one;
				break;
			case 2:
				if (LeanTween.isTweening(DesMission03.gameObject))
				{
					LeanTween.cancel(DesMission03.gameObject);
				}
				if (LeanTween.isTweening(MissionNumScaleObject[DesObjectNum]))
				{
					LeanTween.cancel(MissionNumScaleObject[DesObjectNum]);
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount03.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				DesMission03.transform.localScale = Vector3.one;
				MissionNumScaleObject[DesObjectNum].transform.localScale = Vector3.one;
				break;
			case 3:
				if (LeanTween.isTweening(DesMission04.gameObject))
				{
					LeanTween.cancel(DesMission04.gameObject);
				}
				if (LeanTween.isTweening(MissionNumScaleObject[DesObjectNum]))
				{
					LeanTween.cancel(MissionNumScaleObject[DesObjectNum]);
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount04.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				DesMission04.transform.localScale = Vector3.one;
				MissionNumScaleObject[DesObjectNum].transform.localScale = Vector3.one;
				break;
		}
	}
	#endregion

	/// <summary>
	/// Same flight as ObjectEvent. Here ObjectOff2 handles the landing, waits only the flight time
	/// and relabels from the collected count.
	/// </summary>
	public void ObjectEvent2(int spriteID, int DesObjectNum, Vector3 pos, float delay)
	{
		GameObject target = rc_Object.nextFree;
		target.GetComponent<tk2dSprite>().spriteId = spriteID;
		target.transform.position = pos + Vector3.back * 6;

		#region baxscatter

		float time = 0.3f + delay * UnityEngine.Random.Range(0.2f, 0.4f);

		Vector3 pos1 = target.transform.position;
		Vector3 pos2 = MissionObject[DesObjectNum].transform.position;


		float sideOffset = UnityEngine.Random.Range(-5f, 5f);
		LeanTween.move(target, new Vector3[]
		{
			pos1,
			new Vector3(pos2.x + sideOffset , (pos2.y - pos1.y) / 3, pos2.z - 15),
			new Vector3(pos2.x + sideOffset/2 , (pos2.y - pos1.y) / 2, pos2.z - 15),
			pos2.pZ(-15)
		}, time).setOrientToPath(false);
		StartCoroutine(ObjectOff2(target, time, DesObjectNum));

		#endregion
	}

	/// <summary>
	/// Unlike ObjectOff, the incomplete branch only bounces the number and leaves the label text to
	/// the "D" loop below.
	/// </summary>
	IEnumerator ObjectOff2(GameObject target, float delaytime, int DesObjectNum)
	{
		yield return new WaitForSeconds(delaytime);



		switch (DesObjectNum)
		{
			case 0:
				if (LeanTween.isTweening(MissionObject[DesObjectNum]) == false)
				{
					LeanTween.scale(DesMission01.gameObject, Vector3.one * 1.2f, 0.1f).setLoopPingPong();
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount01.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				else 
				{
					LeanTween.scale(MissionNumScaleObject[DesObjectNum], Vector3.one * 1.5f, 0.1f).setLoopPingPong().setRepeat(2);
				}
				break;
			case 1:
				if (LeanTween.isTweening(MissionObject[DesObjectNum]) == false)
				{
					LeanTween.scale(DesMission02.gameObject, Vector3.one * 1.2f, 0.1f).setLoopPingPong();
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount02.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				else 
				{
					LeanTween.scale(MissionNumScaleObject[DesObjectNum], Vector3.one * 1.5f, 0.1f).setLoopPingPong().setRepeat(2);
				}
				break;
			case 2:
				if (LeanTween.isTweening(MissionObject[DesObjectNum]) == false)
				{
					LeanTween.scale(DesMission03.gameObject, Vector3.one * 1.2f, 0.1f).setLoopPingPong();
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount03.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				else 
				{
					LeanTween.scale(MissionNumScaleObject[DesObjectNum], Vector3.one * 1.5f, 0.1f).setLoopPingPong().setRepeat(2);
				}
				break;
			case 3:
				if (LeanTween.isTweening(MissionObject[DesObjectNum]) == false)
				{
					LeanTween.scale(DesMission04.gameObject, Vector3.one * 1.2f, 0.1f).setLoopPingPong();
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount04.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				else 
				{
					LeanTween.scale(MissionNumScaleObject[DesObjectNum], Vector3.one * 1.5f, 0.1f).setLoopPingPong().setRepeat(2);
				}
				break;
		}

		// Character k of LevelManager's GameType is the goal letter of slot k, the same layout
		// GameEndMissionCheck reads.
		for (int k = 0; k < LevelManager.inst.MissionObjectNum; k++)
		{
			// Only "D" slots are relabelled here, from the goal minus DesCount1. ObjectOff2 does
			// not touch ArrivedCount1.
			if (LevelManager.inst.GameType.Substring(k, 1) == "D")
			{
				tk2dTextMesh countText = null;

				// Goal minus collected; for example, goal 15 with 9 collected shows 6.
				int nCount = MissionCount1[k] - DesCount1[k];

				switch (k)
				{
					case 0:
						countText = DesMissionCount01;
						break;
					case 1:
						countText = DesMissionCount02;
						break;
					case 2:
						countText = DesMissionCount03;
						break;
					case 3:
						countText = DesMissionCount04;
						break;
				}
				Extensions.SetText( countText , nCount.ToString() );

			}
		}

		Instantiate(MissionParticle, target.transform.position, Quaternion.identity);

		LeanTween.cancel(target);
		target.SetActive(false);



		yield return new WaitForSeconds(0.1f);

		switch (DesObjectNum)
		{
			case 0:
				if (LeanTween.isTweening(DesMission01.gameObject))
				{
					LeanTween.cancel(DesMission01.gameObject);
				}
				if (LeanTween.isTweening(MissionNumScaleObject[DesObjectNum]))
				{
					LeanTween.cancel(MissionNumScaleObject[DesObjectNum]);
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount01.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				DesMission01.transform.localScale = Vector3.one;
				MissionNumScaleObject[DesObjectNum].transform.localScale = Vector3.one;
				break;
			case 1:
				if (LeanTween.isTweening(DesMission02.gameObject))
				{
					LeanTween.cancel(DesMission02.gameObject);
				}
				if (LeanTween.isTweening(MissionNumScaleObject[DesObjectNum]))
				{
					LeanTween.cancel(MissionNumScaleObject[DesObjectNum]);
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount02.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				DesMission02.transform.localScale = Vector3.one;
				MissionNumScaleObject[DesObjectNum].transform.localScale = Vector3.one;
				break;
			case 2:
				if (LeanTween.isTweening(DesMission03.gameObject))
				{
					LeanTween.cancel(DesMission03.gameObject);
				}
				if (LeanTween.isTweening(MissionNumScaleObject[DesObjectNum]))
				{
					LeanTween.cancel(MissionNumScaleObject[DesObjectNum]);
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount03.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				DesMission03.transform.localScale = Vector3.one;
				MissionNumScaleObject[DesObjectNum].transform.localScale = Vector3.one;
				break;
			case 3:
				if (LeanTween.isTweening(DesMission04.gameObject))
				{
					LeanTween.cancel(DesMission04.gameObject);
				}
				if (LeanTween.isTweening(MissionNumScaleObject[DesObjectNum]))
				{
					LeanTween.cancel(MissionNumScaleObject[DesObjectNum]);
				}
				if (DesCount1[DesObjectNum] >= MissionCount1[DesObjectNum])
				{
					DesMissionCount04.gameObject.SetActive(false);
					MissionCheck[DesObjectNum].SetActive(true);

					if (MissionCheck[DesObjectNum].transform.parent.Find("S") != null)
					{
						MissionCheck[DesObjectNum].transform.parent.Find("S").gameObject.SetActive(false);
					}
				}
				DesMission04.transform.localScale = Vector3.one;
				MissionNumScaleObject[DesObjectNum].transform.localScale = Vector3.one;
				break;
		}
	}

	/// <summary>
	/// Raises the collected count of slot index at once, so GameEndMissionCheck sees it before the
	/// piece lands, then starts the flight. The index must be 0 to 3.
	/// </summary>
	public void DesCountUp(int index, int spriteNumber, Vector3 piecePos)
	{
		DesCount1[index] += 1;

		this.ObjectEvent(spriteNumber, index, piecePos, 1);
	}

	/// <summary>
	/// DesCountUp1 to DesCountUp4 are the same as DesCountUp with the slot fixed at 0 to 3.
	/// </summary>
	public void DesCountUp1(int spriteNumber, Vector3 piecePos)
	{
		DesCount1[0] += 1;

		this.ObjectEvent(spriteNumber, 0, piecePos, 1);
	}

	public void DesCountUp2(int spriteNumber, Vector3 piecePos)
	{
		DesCount1[1] += 1;

		this.ObjectEvent(spriteNumber, 1, piecePos, 1);
	}

	public void DesCountUp3(int spriteNumber, Vector3 piecePos)
	{
		DesCount1[2] += 1;

		this.ObjectEvent(spriteNumber, 2, piecePos, 1);
	}

	public void DesCountUp4(int spriteNumber, Vector3 piecePos)
	{
		DesCount1[3] += 1;

		this.ObjectEvent(spriteNumber, 3, piecePos, 1);
	}

	/// <summary>
	/// Flight only: it changes no counter. The slot label is recomputed when the piece lands.
	/// </summary>
	public void DesEventCount(int spriteNumber, int PosNum, Vector3 piecePos)
	{
		ObjectEvent2(spriteNumber, PosNum, piecePos, 1);
	}

	#region Game success complete

	/// <summary>
	/// Marks the level ended and starts FailBoardOn unless one is already running.
	/// </summary>
	public void GameOver()
	{
		isEnd = true;

		if (FailBoardEvent == null)
			FailBoardEvent = StartCoroutine("FailBoardOn");
	}

	/// <summary>
	/// Returns true when any slot's goal is unmet. Collection slots (O, S, D) compare DesCount1
	/// with MissionCount1. Obstacle slots fail while their counter is above zero, with F and G
	/// sharing StonePanelCount. The first T slot uses treasure index 0 and any later T uses index
	/// 1. Letters not listed add nothing, and zero slots give false.
	/// </summary>
	bool GameEndMissionCheck()
	{
		bool isFailed = false;
		int treasureGoalsSeen = 0;
		for (int i = 0; i < LevelManager.inst.MissionObjectNum; i++)
		{
			switch (LevelManager.inst.GameType.Substring(i, 1))
			{
				case "O":   //mouse
				case "S":   //squid
				case "D":
					if (DesCount1[i] < MissionCount1[i])
					{
						isFailed = true;
					}
					break;
				case "B":
					if (BoxPanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "I":
					if (IcePanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "W":
					if (WebPanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "T":
					var wc = gm.GetComponent<WinningConditions>();
					int numTreasure = treasureGoalsSeen == 0 ? wc.numOfTreasures[0] - wc.treasuresCollected[0]
													: wc.numOfTreasures[1] - wc.treasuresCollected[1];
					treasureGoalsSeen++;
					if (numTreasure > 0)
					{
						isFailed = true;
					}
					break;
				case "U":
					if (WaterPanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "F":   //stone
				case "G":
					if (StonePanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "M":
					if (BombPanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "H":
					if (MousePanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "L":
					if (DungsPanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "5":
					if (GhostPanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "6":
					if (IceBagPanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "J":
					if (ChocoPanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "%":
					if (SpiderCavePanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "^":
					if (HoneyPanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "?":
					if (FengPanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "N":
					if (Ice2PanelCount > 0)
					{
						isFailed = true;
					}
					break;

				case "f":
					if (  MayorSmallPanelCount > 0)
					{
						isFailed = true;
					}
					break;

				case "g":
					if ( MayorLargePanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "k":
					if (YellowJamPanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "l":
					if ( BlueJamPanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "m":
					if ( OrangeJamPanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "n":
					if ( GreenJamPanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "o":
					if ( PinkJamPanelCount > 0)
					{
						isFailed = true;
					}
					break;
				case "p":
					if ( PurpleJamPanelCount > 0)
					{
						isFailed = true;
					}
					break;

				case "q":
					if ( BeeUPPanelCount > 0)
					{
						isFailed = true;

					}
					break;

				case "s":
					if (HeatherSmallPanelCount > 0)
					{
						isFailed = true;
					}
					break;

                case "t":
					if (HeatherLargePanelCount > 0)
					{
						isFailed = true;
					}
					break;
				
				}
		}

		return isFailed;
    }

	/// <summary>
	/// Sets isSuccess when all goals are met but never sets it back to false.
	/// </summary>
	public void LastMissionCheck()
	{
		bool isFailed = GameEndMissionCheck();
		if (isFailed == false)
		{
			isSuccess = true;
		}
	}

	/// <summary>
	/// 게임을 강제 종료시 미션이 실패인지 성공인지 체크하는 함수
	/// </summary>
	public bool GameSuccess()
	{
        // The version check runs once per tenth level and is cleared here, before any end logic.
        if (bMapCheck)
        {
            StartCoroutine(MonoSingleton<MainSystem>.inst.CheckVersion());
            bMapCheck = false;
        }

		// Everything below is skipped once isEnd is set, so later calls return false until a
		// continue path clears it.
		if (isEnd == false)
		{
			failed = GameEndMissionCheck();
			
			if (m_moveCheck.MoveCount <= 0)
			{
				Debug.Log("Game clear3 MoveCount : " + m_moveCheck.MoveCount + ", EndingEvent : " + gm.EndingEvent);

                MonoSingleton<ItemManager>.inst.ITEM_CANCEL();

                // Leftover bombs go off before the verdict. Rows of the level object list are
                // scanned, and the first BOMB cell whose BombPanel durability is 0 is set to -1,
                // so it is not picked again, and then clicked. Returning false leaves the verdict
                // to a later call after the explosion.
                if (BombPanelCount > 0)
				{
					int[,] levelObjectList = LevelManager.inst.GetLevelObjectList();
										
					// The level object list is read as rows of three values: type, x, y.
					// Length/ELEMENT.MAX is the row count. For example, 12 entries make 4 rows.
					for(int k = levelObjectList.Length, i=0; i< k/(int)ELEMENT.MAX ; i++ )
                    {

                        if (levelObjectList[i, (int)ELEMENT.TYPE] == (int)LevelObject.BOMB)
                        {
                            int bombX = levelObjectList[i, 1];
                            int bombY = levelObjectList[i, 2];

                        if ( gm.board[bombX,bombY].panel.pnd is BombPanel && gm.board[bombX, bombY].panel.durability == 0 )
                            {

                                gm.board[bombX, bombY].panel.durability = -1;
                                int[] dest = new int[2];
                                dest[0] = bombX;
                                dest[1] = bombY;
                                gm.BombClick(dest);
                                return false;
                            }
                        }
                    }
				}

				// Goals may already be met once checkShaded runs, so they are checked again. A
				// pass raises the success event only from INIT. A fail sets gm.EndingEvent so the
				// ending does not wait for it, and stops the gravity animation.
				if (failed )
				{
					gm.wc.checkShaded();
					bool isFailed = GameEndMissionCheck();
					if (isFailed == false)
					{
                        UnityEngine.Debug.Log("Fail -> Successed");
                        isSuccess = true;
						if (nEndingState == EndState.INIT)
						{
                            UnityEngine.Debug.Log("Success Event Call 1");
                            gm.wc.SuccessEvent();
							gm.GetComponent<BoardLayout>().StopGravityAnimation();
						}
					}
					else
					{
                        UnityEngine.Debug.Log("Fail -> Failed");
                        gm.EndingEvent = true;
						gm.GetComponent<BoardLayout>().StopGravityAnimation();
                    }
				}
				else
				{
                    UnityEngine.Debug.Log("Success -> Successed");
                    isSuccess = true;
					if (nEndingState == EndState.INIT)
					{
                        UnityEngine.Debug.Log("Success Event Call 2");
                        gm.wc.SuccessEvent();
						gm.GetComponent<BoardLayout>().StopGravityAnimation();
					}
				}

				// The ad balloon is handed back only on the first call that leaves INIT. The state
				// then moves to EndingStart, so these one-time steps are skipped on repeat calls.
				if (nEndingState == EndState.INIT)
				{
					MonoSingleton<MainSystem>.inst.ADBALLOON_RETURN();
				}

				nEndingState = EndState.EndingStart;

				Debug.Log( "GameSuccess1" );

				// GameEndingEvent is started only once through its handle. True is returned
				// whenever EndingEvent is set, even if the coroutine was already running.
				if (gm.EndingEvent)
				{
					if (_gameEndingEvent == null)
					{
						nEndingState = EndState.EndingEvent;
                        Debug.Log("GameSuccess2");

                        Debug.Log("Game clear1 move : " + m_moveCheck.MoveCount);
						_gameEndingEvent = StartCoroutine("GameEndingEvent");

					}

					return true;
				}
			}
			else if(failed == false)
			{
				MonoSingleton<ItemManager>.inst.ITEM_CANCEL();

				Debug.Log("Game clear2 MoveCount : " + m_moveCheck.MoveCount + ", EndingEvent : " + gm.EndingEvent);

                isSuccess = true;

                if (nEndingState == EndState.INIT)
				{
                    UnityEngine.Debug.Log("Success Event Call 3");
                    gm.wc.SuccessEvent();
					gm.GetComponent<BoardLayout>().StopGravityAnimation();
				}
				if (nEndingState == EndState.INIT)
				{
					MonoSingleton<MainSystem>.inst.ADBALLOON_RETURN();
				}

                nEndingState = EndState.EndingStart;
				Debug.Log("GameSuccess3");
   
                if (m_moveCheck.MoveCount <= 0 && gm.EndingEvent)
				{
					if (_gameEndingEvent == null)
					{
						nEndingState = EndState.EndingEvent;

                        Debug.Log("GameSuccess4");
                        _gameEndingEvent = StartCoroutine("GameEndingEvent");

					}

					return true;
				}
			}
		}

		return false;
	}

	IEnumerator GameEndingEvent()
	{
        Debug.Log("GameEndingEvent");

        // Waits 0.4 s, then waits in 0.3 s polls until isPlaying is empty, dropping null entries
        // at the head. A live object at the head keeps the loop waiting.
        yield return new WaitForSeconds(0.4f);

		for (int i = 0; i < isPlaying.Count; i++)
		{
			if (isPlaying[i] == null)
			{
				isPlaying.Remove(isPlaying[i]);
			}
		}

		while (isPlaying.Count != 0)
		{
			if (isPlaying[0] == null)
			{
				isPlaying.RemoveAt(0);
			}
			yield return new WaitForSeconds(0.3f);
		}

		// The timeout trips once the counter passes 50, after 51 polls of 0.2 s, which is about 10
		// s.
		while (gm.EndingEvent == false)
		{
			//if timeout while loop break
			if (EndingEventCount > 50)
			{
				gm.EndingEvent = true;
			}
			EndingEventCount++;
            yield return new WaitForSeconds(0.2f);
        }

		// Waits for gm to finish its possible-move check, polling every 0.3 s.
		while (gm.checkedPossibleMove == false)
		{
            yield return new WaitForSeconds(0.3f);
        }

		//if something is still playing, the ending starts over, with the goals read again
		if (isPlaying.Count > 0)
		{
			failed = GameEndMissionCheck();

			StopCoroutine("GameEndingEvent");
			StartCoroutine("GameEndingEvent");

			yield break;
		}

		// On a failing choco level, the end chocolate is created once. The two instance flags stop
		// a restarted ending from creating it again.
		if (gm.isChocoPanel && !gm.isChocoInstance && failed)
		{
			gm.EndChocoCreate();
			gm.isChocoInstance = true;
			gm.isChocoEndInstance = true;
		}

		// A loss shows the fail board after 0.2 s unless FailBoardOn is already running; the state
		// moves to EndingEnd first.
		if (failed)
		{
			Debug.Log("Game failed");
			if (FailBoardEvent == null)
			{
				yield return new WaitForSeconds(0.2f);
				isEnd = true;
                nEndingState = EndState.EndingEnd;

                Debug.Log("GameEndingEvent1");
                FailBoardEvent = StartCoroutine("FailBoardOn");
			}
		}
		else
		{
			Debug.Log("Game Successed, gm.checkedPossibleMove : " + gm.checkedPossibleMove);

			isSuccess = true;

			while (gm.checkedPossibleMove == false)
			{
				yield return new WaitForSeconds(0.2f);
			}

			if (SUCCESS_PANEL.activeSelf == false && gm.EndingEvent)
			{
				Debug.Log("Game clear1");
				isEnd = true;
                nEndingState = EndState.EndingEnd;

                Debug.Log("GameEndingEvent2");
                StartCoroutine("SuccessBoardOn");
			}
		}
	}
	#endregion

	#region Start Loading

	/// <summary>
	/// 스타트 로딩 -> Scene 이동
	/// </summary>
	/// <param name="Scene"> Scene </param>
	/// <returns></returns>
	IEnumerator StartLoading(string Scene)
	{
		// Shows the shared loading screen, forces a garbage collection, waits 1 s, then loads the
		// named scene with the legacy async API and keeps the operation in async until it
		// finishes.
		MonoSingleton<MainSystem>.inst.LoadingOn();

		System.GC.Collect();
		yield return new WaitForSeconds(1.0f);

		async = Application.LoadLevelAsync(Scene);
		yield return async;
	}

	AsyncOperation async;
	#endregion

	#region 버튼

	/// <summary>
	/// Shared one-shot latch for BtnBack, FailBack and NoSellBtn. Nothing in this class clears it,
	/// so after the first of these runs the others exit at once.
	/// </summary>
	bool DontTouch = false;

	/// <summary>
	/// Restores time scale and clears isEventPay, then after 0.1 s loads Store. From GameScene it
	/// goes through OnNextPopup, which loads Store as well.
	/// </summary>
	public IEnumerator BtnBack()
	{

        if (DontTouch) yield break;

        _processSell = false;
        DontTouch = true;

		Time.timeScale = 1.0f;

		isEventPay = false;
		
		yield return new WaitForSeconds(0.1f);

		if (UnityEngine.Application.loadedLevelName.Equals("GameScene"))
		{
			OnNextPopup();
		}
		else
		{
            StartCoroutine("StartLoading", "Store");
        }
    }

	public void OnNextPopup()
	{
		StartCoroutine("StartLoading", "Store");
	}

	/// <summary>
	/// 실패스테이지 무료상자 Close버튼
	/// </summary>
	public void BtnFailX()
	{
		StartCoroutine("FailBack");
	}

	public IEnumerator FailBack()
	{
		if (DontTouch) yield break;

		DontTouch = true;

		Time.timeScale = 1.0f;

		yield return new WaitForSeconds(0.1f);

		StartCoroutine("StartLoading", "Store");
	}


	/// <summary>
	/// 실패스테이지 판매상품
	/// </summary>
	public void NoSellXBtn()
	{
		StartCoroutine("NoSellBtn");
	}

	/// <summary>
	///  실패스테이지 판매상품
	/// </summary>
	/// <returns></returns>
	public IEnumerator NoSellBtn()
	{
		if (DontTouch == false)
		{
			DontTouch = true;
		}
		else
		{
			yield break;
		}

		int iStarCount = 0;
		int nowMoves = m_moveCheck.MoveCount;

		// Stars from remaining moves: 6 or more gives 3, 3 to 5 gives 2, and fewer gives 1; for
		// example, 4 moves give 2.
		if (nowMoves >= 6) // 6~10
		{
			iStarCount = 3;
		}
		else if (nowMoves >= 3) // 3 ~ 5
		{
			iStarCount = 2;
		}
		else // 0 ~ 2
		{
			iStarCount = 1;
		}

		yield return new WaitForSeconds(0.1f);

		StartCoroutine("StartLoading", "Store");
	}

	/// <summary>
	/// 다시하기
	/// </summary>
	private void ReGame()
	{
        Time.timeScale = 1.0f;
        MonoSingleton<MainSystem>.inst.StartCoroutine("StartLoad", "GameScene");
	}

	/// <summary>
	///  다시하기
	/// </summary>
	private IEnumerator BtnRe(tk2dUIItem cObject)
	{
		cObject.enabled = false;
        Time.timeScale = 1.0f;

        yield return new WaitForSeconds(1.0f);

		MonoSingleton<MainSystem>.inst.StartCoroutine("StartLoad", "GameScene");
	}

    /// <summary>
    /// On a finished ad, EventScene reloads itself and every other scene reloads GameScene. A
    /// failed ad does nothing.
    /// </summary>
    void OnFinishRetryAd(bool bSuccess)
    {
        if(bSuccess)
        {
            Time.timeScale = 1.0f;

            if (Application.loadedLevelName == "EventScene")
            {
                StartCoroutine("StartLoading", "EventScene");
            }
            else
            {
                StartCoroutine("StartLoading", "GameScene");
            }
        }
        else
        {

        }
    }
    #endregion

	/// <summary>
	/// Move Check
	/// </summary>
	public void MoveCheck()
	{
		m_moveCheck.MoveChange();
	}

	#region Fail/Success Board Coroutine
	/// <summary>
	/// Decides whether a stopped level is really lost. It waits out gear delays, and moves plus
	/// suggested matches (without a bee failure) send play back to the board. A level whose slot
	/// check marks all show goes through GameSuccess instead, and otherwise the move-up offer or
	/// the fail panel follows.
	/// </summary>
	private IEnumerator FailBoardOn()
	{
        UnityEngine.Debug.Log("**********************Game Failed*************************");

		while (gm.isGearDelay)
		{
			UnityEngine.Debug.Log("Game Failed1");
			yield return new WaitForSeconds(0.2f);
		}

		while (gm.isCheckingPossibleMoves)
		{
			UnityEngine.Debug.Log("Game Failed2");
			yield return new WaitForSeconds(0.2f);
			// The flag is forced off after one 0.2 s wait, so this loop waits at most one step.
			gm.isCheckingPossibleMoves = false;
		}

		int SuggestedPiecesCount = gm.findSuggestedPiecesCount();

		// The loop body always ends in yield break, so it acts as an if. relayGame hands control
		// back and the handles are cleared for the next stop.
		while (m_moveCheck.MoveCount > 0 && SuggestedPiecesCount != 0 && isBeeUpFailed == false)
		{
			isEnd = false;
			_gameEndingEvent = null;
			gm.relayGame();
			UnityEngine.Debug.Log("Game Failed3");
			yield break;
		}

		PlayerPrefs.SetInt("CurPlayLevel", 0);

		// The mouse and spider are cleared before the result, so neither is left moving on screen.
		mouseOff();
		spiderOff();

		yield return new WaitForSeconds(0.5f);

		// Victory here is read from the check marks that ObjectOff shows. After gm.EndingEvent,
		// isEnd is cleared so GameSuccess runs its full path, and the state is then reset to INIT
		// with the ending handle cleared.
		switch (LevelManager.inst.MissionObjectNum)
		{
			case 1:
				if (MissionCheck[0].activeSelf == true)
				{
					isSuccess = true;
					while (gm.EndingEvent == false)
					{
						UnityEngine.Debug.Log("Game Failed4");
						yield return new WaitForSeconds(0.2f);
					}

					isEnd = false;
					GameSuccess();
					nEndingState = EndState.INIT;
                    UnityEngine.Debug.Log("FailBoardOn1");
					_gameEndingEvent = null;
					yield break;
				}
				break;
			case 2:
				if (MissionCheck[0].activeSelf == true && MissionCheck[1].activeSelf == true)
				{
					isSuccess = true;
					while (gm.EndingEvent == false)
					{
						UnityEngine.Debug.Log("Game Failed5");
						yield return new WaitForSeconds(0.2f);
					}

					isEnd = false;
					GameSuccess();
					nEndingState = EndState.INIT;
                    UnityEngine.Debug.Log("FailBoardOn2");
					_gameEndingEvent = null;
					yield break;
				}
				break;
			case 3:
				if (MissionCheck[0].activeSelf == true && MissionCheck[1].activeSelf == true &&
					MissionCheck[2].activeSelf == true)
				{
					isSuccess = true;
					while (gm.EndingEvent == false)
					{
						UnityEngine.Debug.Log("Game Failed6");
						yield return new WaitForSeconds(0.2f);
					}

					isEnd = false;
					GameSuccess();
					nEndingState = EndState.INIT;
                    UnityEngine.Debug.Log("FailBoardOn3");
					_gameEndingEvent = null;
					yield break;
				}
				break;
			case 4:
				if (MissionCheck[0].activeSelf == true && MissionCheck[1].activeSelf == true &&
					MissionCheck[2].activeSelf == true && MissionCheck[3].activeSelf == true)
				{
					isSuccess = true;
					while (gm.EndingEvent == false)
					{
						UnityEngine.Debug.Log("Game Failed7");
						yield return new WaitForSeconds(0.2f);
					}

					isEnd = false;
					GameSuccess();
					nEndingState = EndState.INIT;
                    UnityEngine.Debug.Log("FailBoardOn4");
					_gameEndingEvent = null;
					yield break;
				}
				break;
		}

		// While gm.LastCheck is false, the coroutine restarts itself by name after 1 s and checks
		// everything again from the top.
		if (gm.LastCheck() == false)
		{
			UnityEngine.Debug.Log("Game Failed8");
			yield return new WaitForSeconds(1.0f);
			StopCoroutine("FailBoardOn");
			StartCoroutine("FailBoardOn");
			yield break;
		}

		gm.isGameOver = true;

		Debug.Log("m_moveCheck.MoveCount ? : " + m_moveCheck.MoveCount + "   nEndingState : " + nEndingState);

        // With moves at exactly zero and no move-up popup open, an already visible fail panel goes
        // straight to the fail tally through MovesUpPopupCancel. Otherwise the move-up offer
        // opens.
        if (MonoSingleton<MainSystem>.inst.MovesUpPopup.activeSelf == false &&
            m_moveCheck.MoveCount == 0)
        {
            if (FAIL_PANEL.activeSelf )
            {
                MonoSingleton<MainSystem>.inst.ADBALLOON_RETURN();
                MonoSingleton<MainSystem>.inst.MovesUpPopupClose();
                MonoSingleton<GameManager1>.inst.MovesUpPopupCancel();
            }
            else
            {
                MonoSingleton<MainSystem>.inst.MovesUpPopupOpen();
            }
        }
    }

	/// <summary>
	/// Entry point used when the move-up offer is declined; it runs the fail panel sequence.
	/// </summary>
	public void MovesUpPopupCancel()
	{
		StartCoroutine("FailBoardAction");
	}

	/// <summary>
	/// Slides the top panel out, and 1 s later the fail panel in. After another second it starts
	/// the fail tally, which counts points without the success doubling.
	/// </summary>
	IEnumerator FailBoardAction()
	{
		SUCCESS_PANEL.SetActive(false);

		MonoSingleton<MainSystem>.inst.SceneAnimationOut(TOP_PANEL);

		yield return new WaitForSeconds(1.0f);
		MonoSingleton<MainSystem>.inst.SceneAnimationInTOP(FAIL_PANEL);		//전시관-->팝업으로
        yield return new WaitForSeconds(1.0f);
		FailGetScoreButton();
	}

	/// <summary>
	/// After 0.7 s, each cloud restarts from scale one and breathes to 1.05 with its own random 0.8
	/// to 1.2 s period.
	/// </summary>
	IEnumerator FailCloudEvent()
	{
		yield return new WaitForSeconds(0.7f);

		for (int i = 0; i < FailCloud.Length; i++)
		{
			LeanTween.cancel(FailCloud[i].gameObject);
			FailCloud[i].transform.localScale = Vector3.one;
			LeanTween.scale(FailCloud[i].gameObject, Vector3.one * 1.05f, UnityEngine.Random.Range(0.8f, 1.2f)).setLoopPingPong().setUseEstimatedTime(true);
		}
	}

	IEnumerator SuccessBoardOn()
	{
		// Waits for gears, for isPlaying to empty and for gm.EndingEvent before doing anything
		// else.
		while (gm.isGearDelay)

		{
			yield return new WaitForSeconds(0.2f);
		}

		while (isPlaying.Count > 0)
		{
			if (isPlaying[0] == null)
			{
				isPlaying.RemoveAt(0);
			}

			yield return new WaitForSeconds(0.3f);
		}
		while (gm.EndingEvent == false)
		{
			yield return new WaitForSeconds(0.2f);
		}
		gm.isGameOver = true;

		mouseOff();
		spiderOff();

		yield return new WaitForSeconds(1f);
        
        // Adds a heart when HeartLimitedCheck returns false, then raises and saves the level
        // before the panels change.
        if ( HeartSystem.HeartLimitedCheck() == false )
            HeartSystem.HeartUP();

        //Level Up
        MonoSingleton<MainSystem>.inst.Level += 1;
        MonoSingleton<MainSystem>.inst.LevelSave();
        MonoSingleton<MainSystem>.inst.ADBALLOON_RETURN();
		
		MonoSingleton<MainSystem>.inst.SceneAnimationOut(TOP_PANEL);
		yield return new WaitForSeconds(1.0f);
		MonoSingleton<MainSystem>.inst.SceneAnimationInTOP( SUCCESS_PANEL );
		yield return new WaitForSeconds(1.0f);

		StartCoroutine("SuccessGetScoreBaseEvent");
	}

	/// <summary>
	/// Set by ScoreEvent when the last object of the theme is paid. Next and replay then load
	/// ThemeScene without spending a heart, and the tallies show CompletePopup.
	/// </summary>
	bool isThemeComplete = false;

	/// <summary>
	/// True while ScoreEvent runs. The tally coroutines poll it, and the buttons refuse to act
	/// while it is set.
	/// </summary>
	bool isScoreEvent = false;
	/// <summary>
	/// ScoreEvent sets this and waits each frame until BuildUpEvent clears it on a tap.
	/// </summary>
	bool isBuildUp = false;

    /// <summary>
    /// 게임 종료 후 자동 수집 관련
    /// </summary>
    /// <param name="isAD"></param>
    /// <returns></returns>
	IEnumerator SuccessGetScoreEvent(bool isAD = false)
	{
        // Slides the bottom bar down and hides Next, then runs ScoreEvent and waits on
        // isScoreEvent in 0.2 s polls.
        LeanTween.moveLocalY( SUCCESS_BOTTOM, -30 , 0.3f).setUseEstimatedTime(true);
        SUCCESS_NEXT_BUTTON.SetActive(false);
        
		 //테마 관련
		isScoreEvent = true;
        base.StartCoroutine("ScoreEvent");
		SUCCESS_THEME_MAIN.SetActive(false);

		while (isScoreEvent)
		{
			yield return new WaitForSeconds(0.2f);
		}


		SUCCESS_THEME_MAIN.SetActive(true);

		if (isAD)
		{
			EXP_BOARD.SetActive(false);

			LeanTween.moveLocalY(ThemeObject3D, 40, 1).setUseEstimatedTime(true);
			LeanTween.moveLocalY(THEME_SHIELD, 40, 1).setUseEstimatedTime(true);
			LeanTween.moveLocalY(CLEAR_IMG, 40, 1).setUseEstimatedTime(true);
			LeanTween.moveLocalY(SUCCESS_SCOREBOARD, -40, 1).setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true);
			LeanTween.moveLocalY(SUCCESS_THEME, 2, 1).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutSine);
			// Random.Range with int bounds excludes the upper one, so the key is one of complete9
			// to complete30.
			string strCompleteValue = string.Format("complete{0}", UnityEngine.Random.Range(9, 31));

			string strTEXT = MonoSingleton<MainSystem>.inst.pXmlManager.Get_XmlString(strCompleteValue);

			SUCCESS_THEME.transform.Find("THEME_COMPLETE_TEXT").GetComponent<ClampContentText>().CheckTextFontSizeChange(strTEXT);

            SUCCESS_THEME.transform.Find("NEXT").gameObject.SetActive(false);
		}

		yield return new WaitForSeconds(1.0f);

		// On a finished theme, the panel rises, the particle plays and CompletePopup appears.
		// isGetScore and isScoreEvent are left set in this branch, so every button that checks
		// them stays inert.
		if (isThemeComplete)
		{
			EXP_BOARD.SetActive(false);

			LeanTween.moveLocalY(SUCCESS_THEME, 2, 1).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutSine);
			yield return new WaitForSeconds(1);

			ParticleEffect.transform.parent = SUCCESS_THEME.transform;
			ParticleEffect.transform.position = SUCCESS_THEME.transform.position.pZ(-20);
			ParticleEffect.SetActive(true);
			yield return new WaitForSeconds(1);

			CompletePopup.SetActive(true);
		}
		else
		{
			// Next slides in from -40 to -11, and the bottom bar returns before QuestTutoEvent
			// runs. Clearing both flags re-enables the buttons.
			if (isAD == false)
			{
				SUCCESS_NEXT_BUTTON.transform.localPosition = SUCCESS_NEXT_BUTTON.transform.localPosition.sY(-40);
				SUCCESS_NEXT_BUTTON.SetActive(true);
				LeanTween.moveLocalY(SUCCESS_NEXT_BUTTON, -11, 0.3f).setUseEstimatedTime(true);

				LeanTween.moveLocalY(SUCCESS_BOTTOM, 0, 0.3f).setUseEstimatedTime(true).setOnComplete(QuestTutoEvent);
			}
			else
			{
				LeanTween.moveLocalY(SUCCESS_BOTTOM, 0, 0.3f).setUseEstimatedTime(true).setOnComplete(QuestTutoEvent);
				SUCCESS_NEXT_BUTTON.SetActive(true);
				EXP_BOARD.SetActive(false);
			}
			isGetScore = false;
			isScoreEvent = false;
		}
	}

    /// <summary>
    /// Success 스테이지 점수 계산 관련
    /// </summary>
	bool isGetScore = false;

    /// <summary>
    /// Success 스테이지 점수 계산 관련
    /// </summary>
	IEnumerator SuccessGetScoreBaseEvent()
	{
		// Skips the count-up if a tally is already in progress.
		if (isGetScore)
		{
			yield break;
        }

        yield return new WaitForSeconds(0.5f);

        LeanTween.moveLocalX(ClearBonusObject, 0, 0.3f).setEase(LeanTweenType.easeOutExpo).setUseEstimatedTime(true);
        LeanTween.moveLocalX(ClearBonusNumObject, 3.5f, 0.3f).setEase(LeanTweenType.easeOutExpo).setUseEstimatedTime(true);

        yield return new WaitForSeconds(0.3f);

        // Counts from the base score up to double. The step depends on the gap left: above 10000
        // adds 2420, above 1000 adds 260, above 100 adds 40, otherwise 10, one step per frame. For
        // example, 50 pieces count from 500 to 1000 in ten +40 steps to 900 and ten +10 steps.
        iScore = nDestroyCount * 10;
        TotalGetScore = (nDestroyCount * 10) * 2;

        #region 스코어 계산
        gm.audioScript.playSound(PlayFx.SCOREUP);
        while (iScore < TotalGetScore)
        {
            if (TotalGetScore - iScore > 10000) iScore += 2420;
            else if (TotalGetScore - iScore > 1000) iScore += 260;
            else if (TotalGetScore - iScore > 100) iScore += 40;
            else iScore += 10;
            Extensions.SetText( SUCCESS_Score_Current, iScore.ToString() );
            yield return new WaitForEndOfFrame();
        }
        // The exact total is written after the loop, because a step can pass it.
        Extensions.SetText(SUCCESS_Score_Current, TotalGetScore.ToString());
        yield return new WaitForSeconds(0.5f);

		#endregion

		SuccessGetScoreButton();
	}
	
    /// <summary>
    /// 버튼으로 수집(상자) 관련
    /// </summary>
	private void SuccessGetScoreButton()
	{
        // Runs at most once per tally. It sets the doubled total before starting the success
        // presentation without the ad branch.
        if (isGetScore) return;
        if (isScoreEvent) return;

        isGetScore = true;

        #region AD
        TotalGetScore = MonoSingleton<GameManager1>.inst.nDestroyCount * 10 * 2;
        base.StartCoroutine(SuccessGetScoreEvent(false));
        #endregion
    }

	private void SuccessGetScoreButtonAD()
	{
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
	}

    /// <summary>
    /// AD SUCCESS AD RESULT CALLBACK
    /// </summary>
    /// <param name="_success"></param>
	private void SuccessBonusAD_Finish(bool _success)
	{
		if (_success)
		{
			isGetScore = true;
			SuccessADButtonObject.SetActive(false);

			if (isScoreEvent) return;

			StartCoroutine(SuccessGetScoreEvent(true));
		}
	}

    /// <summary>
    /// 실패 시 수집(상자) 관련
    /// </summary>
	private void FailGetScoreButton()
	{
        if (isGetScore) return;
        if (isScoreEvent) return;

        isGetScore = true;

        TotalGetScore = MonoSingleton<GameManager1>.inst.nDestroyCount * 10;
        StartCoroutine(FailGetScoreEvent(false));
    }
	
    /// <summary>
    /// 실패 시 수집(상자) 관련
    /// </summary>
	private void FailGetScoreButtonAD()
	{
        if (isGetScore) return;
        if (isScoreEvent) return;

		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
	}
	
    /// <summary>
    /// 실패 수집 관련 FINISH 광고
    /// </summary>
    /// <param name="_success"></param>
	private void FailBonusAD_Finish(bool _success)
	{
		if (_success)
		{
			isGetScore = true;
			FailADButtonObject.SetActive(false);
			TotalGetScore = MonoSingleton<GameManager1>.inst.nDestroyCount * 10;

			StartCoroutine(FailGetScoreEvent(true));
		}
	}

	/// <summary>
	/// Mirror of the success presentation for the fail panel. Here both flags are cleared at the
	/// end on every branch, including a finished theme.
	/// </summary>
	IEnumerator FailGetScoreEvent(bool isAD = false)
	{
		FAIL_RETRY_BUTTON.SetActive(false);
		LeanTween.moveLocalY(FAIL_BOTTOM, -30, 0.3f).setUseEstimatedTime(true);

        gm.audioScript.playSound(PlayFx.SCOREUP);

        isScoreEvent = true;
        StartCoroutine("ScoreEvent");
		FAIL_THEME_MAIN.SetActive(false);

		while (isScoreEvent)
			yield return new WaitForSeconds(0.2f);

		FAIL_THEME_MAIN.SetActive(true);

		yield return new WaitForSeconds(1f);

		if (isAD)
		{
			EXP_BOARD.SetActive(false);

			LeanTween.moveLocalY(ThemeObject3D, 40, 1).setUseEstimatedTime(true);
			LeanTween.moveLocalY(THEME_SHIELD, 40, 1).setUseEstimatedTime(true);
			LeanTween.moveLocalY(FAIL_IMG, 40, 1).setUseEstimatedTime(true);
            
            gm.audioScript.playSound(PlayFx.SCOREEND);
			LeanTween.moveLocalY(FAIL_SCOREBOARD, -40, 1).setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true);
			LeanTween.moveLocalY(FAIL_THEME, 2, 1).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutSine);
			string strCompleteValue = string.Format("complete{0}", UnityEngine.Random.Range(9, 31));

			string strTEXT = MonoSingleton<MainSystem>.inst.pXmlManager.Get_XmlString(strCompleteValue);

			FAIL_THEME.transform.Find("THEME_COMPLETE_TEXT").GetComponent<ClampContentText>().CheckTextFontSizeChange(strTEXT);

            FAIL_THEME.transform.Find("NEXT").gameObject.SetActive(false);

            yield return new WaitForSeconds(1f);
		}

		if (isThemeComplete)
		{
			EXP_BOARD.SetActive(false);

			LeanTween.moveLocalY(FAIL_THEME, 2, 1).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutSine);
			yield return new WaitForSeconds(1);


			ParticleEffect.transform.parent = FAIL_THEME.transform;
			ParticleEffect.transform.position = FAIL_THEME.transform.position.pZ(-20);
			ParticleEffect.SetActive(true);
			yield return new WaitForSeconds(1);

			CompletePopup.SetActive(true);
		}
		else
		{
			if (isAD == false)
			{
				FAIL_RETRY_BUTTON.transform.localPosition = FAIL_RETRY_BUTTON.transform.localPosition.sY(-40);
				FAIL_RETRY_BUTTON.SetActive(true);
				LeanTween.moveLocalY(FAIL_RETRY_BUTTON, -11, 0.3f).setUseEstimatedTime(true);
				LeanTween.moveLocalY(FAIL_BOTTOM, 0, 0.3f).setUseEstimatedTime(true).setOnComplete(QuestTutoEvent);
			}
			else
			{
				EXP_BOARD.SetActive(false);

				FAIL_RETRY_BUTTON.SetActive(true);
				LeanTween.moveLocalY(FAIL_BOTTOM, 0, 0.3f).setUseEstimatedTime(true).setOnComplete(QuestTutoEvent);
			}
		}
		isGetScore = false;
		isScoreEvent = false;
	}

	/// <summary>
	/// Plays the fireworks in sequence at 0, 0.5, 0.9 and 1.1 s.
	/// </summary>
	IEnumerator SpineParticleEvent()
	{
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.FireWork);
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.PaperFirework);
		SpineParticleAnim[0].state.SetAnimation(0, "animation", false);

		yield return new WaitForSeconds(0.5f);
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.PaperFirework);
		SpineParticleAnim[1].state.SetAnimation(0, "animation", false);

		yield return new WaitForSeconds(0.4f);
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.PaperFirework);
		SpineParticleAnim[2].state.SetAnimation(0, "animation", false);

		yield return new WaitForSeconds(0.2f);
		SpineParticleAnim[3].gameObject.SetActive(true);
		SpineParticleAnim[3].state.SetAnimation(0, "animation", false);

	}

	/// <summary>
	/// Pays TotalGetScore into the theme. While the points cover the remaining cost, the object is
	/// paid, its bar filled to 100, it is revealed on the panel's theme model and the index
	/// advances. The leftover then lowers the next object's remaining cost. For example, 1000
	/// points against 300 left and next costs 500 and 800 pay two objects and leave 600 of 800,
	/// which is 25%.
	/// </summary>
	IEnumerator ScoreEvent()
	{
		int levelScore = (MonoSingleton<GameManager1>.inst.nDestroyCount) * 10;
		// MaxScore keeps the best base level score, not the possibly doubled tally.
		if (MonoSingleton<MainSystem>.inst.MaxScore <= levelScore)
			MonoSingleton<MainSystem>.inst.MaxScore = levelScore;


		// Copied on entry, so TotalGetScore must already be set by the caller.
		int nScore = TotalGetScore;

		yield return new WaitForSeconds(0.1f);

		EXP_BOARD.SetActive(true);

		float fFillTime = 1.0f;
		float fWaitSecond = 0.03f;

		SUCCESS_THEME_MAIN.SetActive(true);
		FAIL_THEME_MAIN.SetActive(true);

		StartCoroutine("SpineParticleEvent");

		float fScoreSound = 0;
		fScoreSound = Time.realtimeSinceStartup;

		while (nScore >= Current_Opening_Object_Score)
		{
			if (nScore >= Current_Opening_Object_Score)
			{
				nScore -= Current_Opening_Object_Score;

				// This is the percent added per step so the bar fills in about fFillTime seconds.
				// For example, from 40% the step is 60/(1/0.03) = 1.8 per 0.03 s wait, which takes
				// about 33 steps.
				float fFillStep = ((100 - fPercent) / (fFillTime / fWaitSecond));
                gm.audioScript.playSound(PlayFx.SCOREUP);
                while (fPercent < 100)
				{
					// Every fill step launches a pooled trophy from the trophy prefab's position
					// to the percent label, hidden when it arrives. SCOREUP plays at most once per
					// 0.2 s of real time.
					GameObject trophy = rc_Trophy.nextFree;
					trophy.transform.position = Extensions.pZ(pf_Trophy.transform.position, -0.1f);

					Vector3 _startPos = Extensions.pZ(pf_Trophy.transform.position, -1);
					Vector3 _endPos = Extensions.sZ(EXP_TEXT.transform.position, pf_Trophy.transform.position.z - 1);
					float _distance = Vector2.Distance(_startPos, _endPos);

					Vector3[] _vTrophyPos = new Vector3[]
					{
						_startPos,
						new Vector3(_startPos.x - 4,  _startPos.y + _distance/2, _startPos.z),
						new Vector3(_startPos.x - 4, _startPos.y + _distance/2, _startPos.z),
						_endPos
					};


					LeanTween.move(trophy, _vTrophyPos, 0.4f).setUseEstimatedTime(true).onComplete += () =>
					{
						trophy.SetActive(false);
					};

					if (Time.realtimeSinceStartup - fScoreSound > 0.2f)
					{
						fScoreSound = Time.realtimeSinceStartup;
						gm.audioScript.playSound(PlayFx.SCOREUP);
					}

					fPercent += fFillStep;

					// Clamped so the last step cannot push the bar past 100.
					if (fPercent >= 100) { fPercent = 100; }

					int percentShown = (int)fPercent;

					EXP_FILL.Value = fPercent / 100;

					Extensions.SetText(EXP_TEXT, string.Format("{0:0}", percentShown));

					SHIELD_Update(percentShown);
					yield return new WaitForSeconds(fWaitSecond);

				}

                gm.audioScript.playSound(PlayFx.SCOREEND);
                ParticleEffect.transform.parent = THEME_OBJECT_MAIN.transform;
				ParticleEffect.transform.position = ThemeObject3D.transform.position.pZ(-10);
				ParticleEffect.SetActive(true);

				SpineParticleAnim[4].transform.position = ThemeObject3D.transform.position.pZ(-10);
				StartCoroutine("BuildUP_Particle");

				MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CircleFirework);

				yield return new WaitForSeconds(2.0f);

				EXP_BOARD.SetActive(false);

				LeanTween.moveLocalY(ThemeObject3D, 40, 0.5f).setUseEstimatedTime(true);
				LeanTween.moveLocalY(THEME_SHIELD, 40, 0.5f).setUseEstimatedTime(true);
				string strCompleteValue = string.Format("complete{0}", UnityEngine.Random.Range(9, 31));

				string strTEXT = MonoSingleton<MainSystem>.inst.pXmlManager.Get_XmlString(strCompleteValue);

				// Whichever result panel is active decides which theme view rises and shows the
				// completion text.
				if (SUCCESS_PANEL.activeSelf)
				{
					LeanTween.moveLocalY(CLEAR_IMG, 40, 0.5f).setUseEstimatedTime(true);
					LeanTween.moveLocalY(SUCCESS_SCOREBOARD, -40, 0.5f).setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true);
					LeanTween.moveLocalY(SUCCESS_THEME, 2, 0.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutSine);
					SUCCESS_THEME.transform.Find("THEME_COMPLETE_TEXT").GetComponent<ClampContentText>().CheckTextFontSizeChange(strTEXT);
					SUCCESS_THEME.transform.Find("NEXT").gameObject.SetActive(true);
                }
				else if (FAIL_PANEL.activeSelf)
				{
					LeanTween.moveLocalY(FAIL_IMG, 40, 0.5f).setUseEstimatedTime(true);
					LeanTween.moveLocalY(FAIL_SCOREBOARD, -40, 0.5f).setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true);
					LeanTween.moveLocalY(FAIL_THEME, 2, 0.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutSine);
					FAIL_THEME.transform.Find("THEME_COMPLETE_TEXT").GetComponent<ClampContentText>().CheckTextFontSizeChange(strTEXT);
					FAIL_THEME.transform.Find("NEXT").gameObject.SetActive(true);
                }

				yield return new WaitForSeconds(0.5f);

				if (SUCCESS_PANEL.activeSelf)
				{
					// The particle sits on the first child of AXIS/THEME/{index} in the active
					// panel's theme model, and Update keeps moving it there while the model turns.
					ThemeParticle.transform.position = SUCCESS_THEME_MAIN.transform.Find("AXIS/THEME/" + Current_Opening_Object_Index.ToString()).GetChild(0).position;
                }
				else if (FAIL_PANEL.activeSelf)
				{
					ThemeParticle.transform.position = FAIL_THEME_MAIN.transform.Find("AXIS/THEME/" + Current_Opening_Object_Index.ToString()).GetChild(0).position;
                }

                MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CircleFirework);

                SpineParticleAnim[4].transform.position = ThemeParticle.transform.position.pZ(-10);
				StartCoroutine("BuildUP_Particle");

				ThemeParticle.SetActive(true);
				yield return new WaitForSeconds(1.0f);

                gm.audioScript.playSound(PlayFx.BUILD);

                if (SUCCESS_PANEL.activeSelf)
				{
					// NewObjectInit is given the index of the object just paid. The build-up then
					// waits for a tap through BuildUpEvent.
					SUCCESS_THEME_MAIN.GetComponent<THEME_ROTATION>().NewObjectInit(Current_Opening_Object_Index);
					yield return new WaitForSeconds(1.0f);

					isBuildUp = true;
					while (isBuildUp)
					{
						yield return new WaitForEndOfFrame();
					}

					LeanTween.moveLocalY(SUCCESS_THEME, 40, 0.5f).setUseEstimatedTime(true);
					SUCCESS_THEME.transform.Find("THEME_COMPLETE_TEXT").GetComponent<ClampContentText>().CheckTextFontSizeChange("");
					SUCCESS_THEME.transform.Find("NEXT").gameObject.SetActive(false);
				}
				else if (FAIL_PANEL.activeSelf)
				{
					FAIL_THEME_MAIN.GetComponent<THEME_ROTATION>().NewObjectInit(Current_Opening_Object_Index);
					yield return new WaitForSeconds(1.0f);

					isBuildUp = true;
					while (isBuildUp)
					{
						yield return new WaitForEndOfFrame();
					}

					LeanTween.moveLocalY(FAIL_THEME, 40, 0.5f).setUseEstimatedTime(true);
					FAIL_THEME.transform.Find("THEME_COMPLETE_TEXT").GetComponent<ClampContentText>().CheckTextFontSizeChange("");
					FAIL_THEME.transform.Find("NEXT").gameObject.SetActive(false);
				}

				ThemeParticle.SetActive(false);

				yield return new WaitForSeconds(0.5f);

				// Resets for the next object. The bar restarts at 0 and the paid model is hidden.
				fPercent = 0;
				Current_Opening_Object_Index += 1;
				Current_Opening_Object_Score = 0;

				ThemeObject3D.SetActive(false);

				yield return new WaitForSeconds(1.0f);
				Debug.Log("Current_Opening_Object_Index : " + Current_Opening_Object_Index);

				StartCoroutine("SpineParticleEvent");

				// Past the last object, the theme is opened, its state saved as 2 and the next
				// theme's as 1. The saved index is one past the last object with a remaining cost
				// of 0, and isThemeComplete ends the loop.
				if (Current_Opening_Object_Index >= nMapObjectCount)
				{
					MonoSingleton<MainSystem>.inst.OpenTheme(nThemeIndex);

					nScore = 0;

					EXP_BOARD.SetActive(false);

					gm.audioScript.playSound(PlayFx.SCOREEND);
                    
					MonoSingleton<MainSystem>.inst.pThemeIndex.SetThemeIndex(nThemeIndex - 1, Current_Opening_Object_Index);
					MonoSingleton<MainSystem>.inst.pThemeScore.SetThemeScore(nThemeIndex - 1, Current_Opening_Object_Score);
					MonoSingleton<MainSystem>.inst.pThemeState.SetThemeState(nThemeIndex - 1, 2);
					MonoSingleton<MainSystem>.inst.pThemeState.SetThemeState(nThemeIndex, 1);
					

					PlayerPrefs.SetString("themeindex", MonoSingleton<MainSystem>.inst.pThemeIndex.Encode());
					PlayerPrefs.SetString("themeScore", MonoSingleton<MainSystem>.inst.pThemeScore.Encode());
					PlayerPrefs.SetString("themeState", MonoSingleton<MainSystem>.inst.pThemeState.Encode());

					isThemeComplete = true;
					isScoreEvent = false;

					Debug.Log("CLEAR THEME COMPLETE");
					yield break;
				}

				// The next object loads at local height 40 and slides down to 2.5 or 5, the same
				// aspect rule as Score_Init.
				ThemeObject3D = GameObject.Instantiate(Resources.Load(string.Format("THEME_OBJECT/{0}/{1}", nThemeIndex - 1, Current_Opening_Object_Index.ToString()))) as GameObject;
				ThemeObject3D.transform.parent = THEME_OBJECT_MAIN.transform;
				if (Camera.main.aspect > 0.5f)
				{
					ThemeObject3D.transform.localPosition = Vector3.zero.sY(40);
					LeanTween.moveLocalY(ThemeObject3D, 2.5f, 0.5f).setUseEstimatedTime(true);
					LeanTween.moveLocalY(THEME_SHIELD, 2.5f, 0.5f).setUseEstimatedTime(true);
					if (SUCCESS_PANEL.activeSelf)
                    {
						LeanTween.moveLocalY(CLEAR_IMG, 2.5f, 0.5f).setUseEstimatedTime(true);
					}
					else
					{
						LeanTween.moveLocalY(FAIL_IMG, 2.5f, 0.5f).setUseEstimatedTime(true);
					}

				}
				else
				{
					ThemeObject3D.transform.localPosition = Vector3.zero.sY(40);
					LeanTween.moveLocalY(ThemeObject3D, 5, 0.5f).setUseEstimatedTime(true);
					LeanTween.moveLocalY(THEME_SHIELD, 5, 0.5f).setUseEstimatedTime(true);
					if (SUCCESS_PANEL.activeSelf)
					{
						LeanTween.moveLocalY(CLEAR_IMG, 2.5f, 0.5f).setUseEstimatedTime(true);
					}
					else
					{
						LeanTween.moveLocalY(FAIL_IMG, 2.5f, 0.5f).setUseEstimatedTime(true);
					}
				}

				yield return new WaitForSeconds(0.5f);
				if (ThemeObject3D != null)
				{
					if (ThemeObject3D.transform.Find("AXIS") != null)
					{
						RotateAxisObject = ThemeObject3D.transform.Find("AXIS").gameObject;
					}
				}
				EXP_BOARD.SetActive(true);
				LeanTween.rotateAroundLocal(RotateAxisObject, Vector3.up, 360, 30).setUseEstimatedTime(true).setRepeat(-1);

				// The new object starts with its full cost both as the maximum and as still owed.
				Current_Object_Max_Score = Current_Opening_Object_Score = World_Object_Open_Score[Current_Opening_Object_Index];

				// All 31 shield pieces are shown again for the new object, so THEME_SHIELD needs
				// at least 31 children.
				for (int i = 0; i < 31; i++)
				{
					THEME_SHIELD.transform.GetChild(i).gameObject.SetActive(true);
				}
			}
		}

		// The leftover points reduce the remaining cost, and the bar animates from the current
		// percent to the new one.
		Current_Opening_Object_Score -= nScore;
		float newfPercent = 100 - ((float)Current_Opening_Object_Score / (float)Current_Object_Max_Score) * 100;
		// The step is the gap divided by about 33 steps (1 s / 0.03 s), floored to hundredths. For
		// example, 0 to 37.5 gives 1.12, and a gap too small to yield a positive step gets at
		// least 0.01.
		float fStep = Mathf.Floor(((newfPercent - fPercent) / (fFillTime / fWaitSecond) * 100)) * 0.01f;
        gm.audioScript.playSound(PlayFx.SCOREUP);
        if (fStep <= 0)
		{
			fStep = 0.01f;
		}
		while (fPercent < newfPercent)
            {
			GameObject trophy = rc_Trophy.nextFree;

			trophy.transform.position = pf_Trophy.transform.position.sZ(EXP_TEXT.transform.position.z);


			Vector3 _startPos = Extensions.pZ(pf_Trophy.transform.position, -1);
			Vector3 _endPos = Extensions.sZ(EXP_TEXT.transform.position, pf_Trophy.transform.position.z - 1);
			float _distance = Vector2.Distance(_startPos, _endPos);

			Vector3[] _vTrophyPos = new Vector3[]
			{
						_startPos,
						new Vector3(_startPos.x - 4,  _startPos.y + _distance/2, _startPos.z),
						new Vector3(_startPos.x - 4, _startPos.y + _distance/2, _startPos.z),
						_endPos
			};

			LeanTween.move(trophy, _vTrophyPos, 0.4f).setUseEstimatedTime(true).onComplete += () =>
			{
				trophy.SetActive(false);
			};

            if (Time.realtimeSinceStartup - fScoreSound > 0.2f)
            {
                fScoreSound = Time.realtimeSinceStartup;
                gm.audioScript.playSound(PlayFx.SCOREUP);
            }
				fPercent += fStep;
				int percentShown = (int)fPercent;

				EXP_FILL.Value = fPercent / 100;
				// While filling, the shown percent stays within 1 to 99. A value between 99 and
				// 100 shows 99, and below 1 shows 1.
				if ( fPercent > 99 && fPercent < 100 )
				{
					percentShown = 99;
				}

				if (percentShown < 1)
				{
					percentShown = 1;
				}

				Extensions.SetText(EXP_TEXT, string.Format("{0:0}", percentShown));

				SHIELD_Update(percentShown);
				yield return new WaitForSeconds(fWaitSecond);
			}

        gm.audioScript.playSound(PlayFx.SCOREEND);

        // Saves the object index and remaining cost to PlayerPrefs, then waits 1 s before clearing
        // isScoreEvent so the callers continue.
        MonoSingleton<MainSystem>.inst.pThemeIndex.SetThemeIndex(nThemeIndex - 1, Current_Opening_Object_Index);
		MonoSingleton<MainSystem>.inst.pThemeScore.SetThemeScore(nThemeIndex - 1, Current_Opening_Object_Score);

		PlayerPrefs.SetString("themeindex", MonoSingleton<MainSystem>.inst.pThemeIndex.Encode());
		PlayerPrefs.SetString("themeScore", MonoSingleton<MainSystem>.inst.pThemeScore.Encode());

		yield return new WaitForSeconds(1.0f);

		isScoreEvent = false;
	}

	IEnumerator BuildUP_Particle()
	{
		// Plays the build-up bursts 0.1 s apart, two of them at random offsets within 2 units.
		yield return new WaitForSeconds(0.1f);
		SpineParticleAnim[4].gameObject.SetActive(true);
		SpineParticleAnim[4].state.SetAnimation(0, "animation", false);
		SpineParticleAnim[6].state.SetAnimation(0, "animation", false);
		yield return new WaitForSeconds(0.1f);
		SpineParticleAnim[7].state.SetAnimation(0, "animation", false);
		SpineParticleAnim[7].transform.localPosition = new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f), -0.1f);
		yield return new WaitForSeconds(0.1f);
		SpineParticleAnim[8].state.SetAnimation(0, "animation", false);
		SpineParticleAnim[8].transform.localPosition = new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f), -0.1f);
	}

	/// <summary>
	/// Tap handler for the build-up step. It does something only while ScoreEvent is waiting on
	/// isBuildUp.
	/// </summary>
	private void BuildUpEvent()
	{
		if (isBuildUp)
		{
            MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
			isBuildUp = false;
		}
	}

	#endregion

	#region Scene 이동
	public void GoStore()
	{
		Time.timeScale = 1.0f;

		StartCoroutine("StartLoading", "Store");
	}

	public bool isGo = false;

	/// <summary>
	/// The isGo latch makes the trip to Store happen only once.
	/// </summary>
	public void GoVillage()
	{
		if (isGo == false)
		{
			isGo = true;
			StartCoroutine("StartLoading", "Store");
		}
	}

	/// <summary>
	/// Leaves any rank mode before loading RunwayScene.
	/// </summary>
	public void Start_Runway()
	{
		LevelManager.inst.eRankMode = RankMode.eNone;
		StartCoroutine("StartLoading", "RunwayScene");
	}

	public bool Starting = false;
	IEnumerator Btn_Academy()
	{
		if (Starting)
		{
			yield return new WaitForSeconds(1.0f);
		}

		Starting = true;
		StartCoroutine("StartLoading", "GameScene");

	}

	#endregion

	public tk2dTextMesh PlayMoneyText;

	public GameObject MissionBuyBoard;
	public GameObject MissionBuyBoardBlack;
	public GameObject StarBoard;

	public void Btn_MissionBuyBoardOn(int Data, int DDungNum)
	{
		// Level number from the two arguments: Data*10 + DDungNum + 1; for example, Data 2 and
		// DDungNum 4 give 25.
		int level = (Data * 10) + DDungNum + 1;
		LevelManager.inst.SetLevel(level, true);
		MissionBuyBoard.SetActive(true);
		MissionBuyBoardBlack.SetActive(true);
	}

	public void Btn_MissionBuyBoardExit()
	{
		Destroy(StarBoard);
	}

	public void MissionBlack(int missionIndex)
	{
		if (MissionCheck[missionIndex].transform.parent.Find("S") != null)
		{
			MissionCheck[missionIndex].transform.parent.Find("S").gameObject.SetActive(false);
		}
	}

	public IEnumerator Sheck_Camera()
	{
		// Shakes the camera by up to 0.2 units every 0.01 s while the counter drops from 0.4 by
		// 0.03, about 14 offsets. It then restores the starting position and clears isShake.
		float shake = 0.4f;
		float shakeAmount = 0.2f;

		Vector3 originalPos = Camera.main.transform.localPosition;

		while (shake > 0)
		{
			Camera.main.transform.localPosition = originalPos + UnityEngine.Random.insideUnitSphere * shakeAmount;
			shake -= 0.03f;

			yield return new WaitForSeconds(0.01f);
		}

		Camera.main.transform.localPosition = originalPos;

		isShake = false;
	}

	private bool bShake = false;
	private float ShakePower;

	/// <summary>
	/// Keeps ThemeParticle on the object being revealed while the theme model turns, using the same
	/// child path as ScoreEvent.
	/// </summary>
	void Update()
	{
		if ( ThemeParticle.activeSelf )
		{
			if ( SUCCESS_PANEL.activeSelf )
			{
				ThemeParticle.transform.position = SUCCESS_THEME_MAIN.transform.Find("AXIS/THEME/" + Current_Opening_Object_Index.ToString()).GetChild(0).position;

            }
			else if ( FAIL_PANEL.activeSelf )
			{
				ThemeParticle.transform.position = FAIL_THEME_MAIN.transform.Find("AXIS/THEME/" + Current_Opening_Object_Index.ToString()).GetChild(0).position;

            }
		}
	}

	/// <summary>
	/// The camera is first set to (0, 0, -200), so that point is where the shake starts and ends.
	/// isShake blocks overlapping shakes.
	/// </summary>
	public void CameraShake()
	{
		if (isShake == false)
		{
			Camera.main.transform.localPosition = new Vector3(0, 0, -200);
			isShake = true;
			StartCoroutine(Sheck_Camera());
		}
	}

	private bool isShake = false;

	private Coroutine ProtoSceneChange = null;
	#region event zone
	public GameObject PreStartPopupObject, p3D_Camera, p3D_Object, p3D_ObjectMain;

	/// <summary>
	/// Whichever of the success or fail panel is active decides which theme view ScoreEvent, Update
	/// and QuestTutoEvent work on.
	/// </summary>
	public GameObject TOP_PANEL, SUCCESS_PANEL, FAIL_PANEL;
	public GameObject FAIL_SCOREBOARD;
	public GameObject FAIL_THEME;
	public GameObject FAIL_OK_BUTTON, FAIL_RETRY_BUTTON, FAIL_ADDMOVE_BUTTON, FAIL_BOTTOM;

	public GameObject SUCCESS_THEME;
	public GameObject SUCCESS_SCOREBOARD;
	public GameObject SUCCESS_BOTTOM;
	public GameObject SUCCESS_OK_BUTTON, SUCCESS_NEXT_BUTTON;

	/// <summary>
	/// The current object's 3D model, replaced in ScoreEvent each time an object is paid.
	/// </summary>
	public GameObject ThemeObject3D;
	/// <summary>
	/// The AXIS child of that model, spun continuously and pulsed by RotateObject.
	/// </summary>
	private GameObject RotateAxisObject;
	public GameObject ParticleEffect;

	float fScaleTime = 0;

	public RPGTextMesh STAGE_TEXT;
	public tk2dTextMesh SUCCESS_Score_Current, FAIL_Score_Current, EXP_TEXT;

	public GameObject EXP_BOARD;
	public tk2dUIProgressBar EXP_FILL;


	public GameObject THEME_MAIN;
	public GameObject Current_THEME;
	public GameObject PauseBack;
	public GameObject PauseOption;
	public GameObject ThemeParticle;
	public GameObject ObjectParticle;
	public GameObject CompletePopup;
	public GameObject pf_SmallEffect;
	ObjectRecycler rc_SmallEffect;

	public GameObject pfGreatObject;
	Spine.Unity.SkeletonAnimation GreatParticle1, GreatParticle2, GreatParticle3;
	public GameObject pfGreatScoreObject;
	Spine.Unity.SkeletonAnimation GreatObject;

	/// <summary>
	/// The 31 pieces of the shield over the object, in child order from 0. SHIELD_Update hides them
	/// as the bar fills, and Game_Start_Shield_Check hides the already paid share at start.
	/// </summary>
	public GameObject THEME_SHIELD;

    #region ItemTuto
    public GameObject ItemTutoPopup;
    public GameObject ItemTutoTransform;
    public GameObject TopItemTutoPopup;
    public ClampContentText TopItemText;
    public GameObject TopItemTutoTransform;
    #endregion

    /// <summary>
    /// Blocked during a map check or a tally. Without hearts (and HeartLimitedCheck false) it opens
    /// the no-heart popup. Otherwise it resets the retry count, and it spends a heart to load
    /// GameScene, or loads ThemeScene with no heart spent once the theme is complete.
    /// </summary>
    void ProtoScene_Next()
	{
		if (MonoSingleton<MainSystem>.inst.bMapCheck == true) return;
        if (isGetScore) return;

        if (HeartSystem.HeartNum() <= 0 && HeartSystem.HeartLimitedCheck() == false)
        {
            MonoSingleton<MainSystem>.inst.NoHeartPopupOpen();
            return;
        }

        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);

        MonoSingleton<MainSystem>.inst.iRetryCount = 0;

        if (isThemeComplete == false)
        {
			HeartSystem.HeartMinus();
            StartCoroutine("StartLoading", "GameScene");
        }
        else
        {
            StartCoroutine("StartLoading", "ThemeScene");
        }
    }

	IEnumerator NEXT_ANIMATION()
	{
		MonoSingleton<MainSystem>.inst.SceneAnimationOut(SUCCESS_PANEL);//전시관-->팝업으로
		yield return new WaitForSeconds(1.0f);

		MonoSingleton<MainSystem>.inst.SceneAnimationIn(PreStartPopupObject);

	}

	/// <summary>
	/// A finished theme goes straight to ThemeScene. Otherwise it checks hearts and waits for no
	/// running tally, animates the fail panel out, counts a retry, spends a heart and reloads
	/// GameScene.
	/// </summary>
	IEnumerator ProtoScene_Replay()
	{
		if (isGetScore) yield break;

		if (isThemeComplete)
		{
			StartCoroutine("StartLoading", "ThemeScene");
		}
		else
		{
			MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);

			if (HeartSystem.HeartNum() <= 0 && HeartSystem.HeartLimitedCheck() == false)
			{
				MonoSingleton<MainSystem>.inst.NoHeartPopupOpen();
				yield break;
			}

			if (isScoreEvent) yield break;


			MonoSingleton<MainSystem>.inst.SceneAnimationOut(FAIL_PANEL);//전시관-->팝업으로
			yield return new WaitForSeconds(1.0f);

			MonoSingleton<MainSystem>.inst.iRetryCount += 1;
			HeartSystem.HeartMinus();
			StartCoroutine("StartLoading", "GameScene");
		}

	}

	/// <summary>
	/// Retry without animation. It checks hearts, returns the ad balloon, counts a retry, spends a
	/// heart and reloads.
	/// </summary>
	private void GameRetry()
	{
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);

		if (HeartSystem.HeartNum() <= 0 && HeartSystem.HeartLimitedCheck() == false)
		{
			MonoSingleton<MainSystem>.inst.NoHeartPopupOpen();
			return;
		}

		MonoSingleton<MainSystem>.inst.ADBALLOON_RETURN();

		MonoSingleton<MainSystem>.inst.iRetryCount += 1;
		HeartSystem.HeartMinus();
		StartCoroutine("StartLoading", "GameScene");
	}

	/// <summary>
	/// Spends a heart and reloads without the heart check that GameRetry makes.
	/// </summary>
	private void SceneChange()
	{
		HeartSystem.HeartMinus();
		StartCoroutine("StartLoading", "GameScene");
	}
    

    /// <summary>
    /// Closes the no-heart popup a frame later, counts a retry and reloads without spending a heart
    /// here.
    /// </summary>
    public IEnumerator RetryScene()
    {
        yield return null;
		MonoSingleton<MainSystem>.inst.NoHeartPopupClose();
		MonoSingleton<MainSystem>.inst.iRetryCount += 1;

        StartCoroutine("StartLoading", "GameScene");
    }




	public void SceneChange2()
    {
        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
        StartCoroutine("StartLoading", "ThemeScene");
    }

    /// <summary>
    /// Moves the 3D camera back and up while tilting it to -80 over 2 s. When the tilt ends, fog is
    /// turned off and the 3D objects and camera are hidden.
    /// </summary>
    private void Event3DCameraHide()
    {
        LeanTween.moveLocalZ(p3D_Camera, 20, 2).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutSine);
        LeanTween.moveLocalY(p3D_Camera, 2, 0.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutSine);
        LeanTween.moveLocalY(p3D_Camera, 30, 1.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutSine).setDelay(0.5f);
        LeanTween.rotateX(p3D_Camera, -80, 2).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutSine).onComplete += () =>
        {
            RenderSettings.fog = false;
            p3D_ObjectMain.SetActive(false);
            p3D_Object.SetActive(false);
            p3D_Camera.SetActive(false);
        };
    }

	/// <summary>
	/// Tap on the object. At most once per 0.5 s of real time it spawns an effect offset by
	/// Random.Range(-5, 5), an integer from -5 to 4 on each axis, and pulses the axis to 1.1.
	/// SHIELD_CHECK runs on every tap.
	/// </summary>
	public void RotateObject()
	{
		if (Time.realtimeSinceStartup - fScaleTime > 0.5f)
		{
			fScaleTime = Time.realtimeSinceStartup;
			GameObject Effect = rc_SmallEffect.nextFree;
			Effect.transform.position = ThemeObject3D.transform.position.pXYZ(UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-5, 5), -40);
			if (RotateAxisObject != null)
			{
				RotateAxisObject.transform.localScale = Vector3.one;
				LeanTween.scale(RotateAxisObject, Vector3.one * 1.1f, 0.1f).setUseEstimatedTime(true).setLoopPingPong().setRepeat(2);
			}
		}

		SHIELD_CHECK();
	}

	public void PauseOn()
	{
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
		PauseBack.SetActive(true);
		PauseOption.SetActive(true);
	}

	public void PauseOff()
	{
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.EXIT);
		PauseBack.SetActive(false);
		PauseOption.SetActive(false);
	}

	private void CompleteClick()
	{
		SceneChange2();
	}

	/// <summary>
	/// Refuses while a tally is pending or ScoreEvent is running, so theme progress is saved before
	/// leaving.
	/// </summary>
	public void BackButton_GoThemeScene()
	{
        if (isGetScore) return;
		if (isScoreEvent) return;
        StartCoroutine("StartLoading", "ThemeScene");
    }


    #region Quest
    /// <summary>
    /// Runs as the completion of the bottom bar's slide. When QuestCheck is true, QuestTuto is
    /// called on the OPTION child of the active panel's bottom bar. Only the first time, while
    /// QUEST_TUTO is 0, the flag is saved and the quest success popup opens.
    /// </summary>
    private void QuestTutoEvent()
    {
        if (PlayerPrefs.GetInt("QUEST_TUTO", 0) == 0)
        {
            if (MonoSingleton<MainSystem>.inst.QuestCheck() == true)
            {
                if (SUCCESS_PANEL.activeSelf == true)
                {
                    if (SUCCESS_BOTTOM.transform.Find("OPTION") != null &&
                        SUCCESS_BOTTOM.transform.Find("OPTION").GetComponent<MatchEarth_OPTION>() != null)
                    {
                        SUCCESS_BOTTOM.transform.Find("OPTION").GetComponent<MatchEarth_OPTION>().QuestTuto();
                    }
                }
                else if (FAIL_PANEL.activeSelf == true)
                {
                    if (FAIL_BOTTOM.transform.Find("OPTION") != null &&
                        FAIL_BOTTOM.transform.Find("OPTION").GetComponent<MatchEarth_OPTION>() != null)
                    {
                        FAIL_BOTTOM.transform.Find("OPTION").GetComponent<MatchEarth_OPTION>().QuestTuto();
                    }
                }
                PlayerPrefs.SetInt("QUEST_TUTO", 1);
                PlayerPrefs.Save();

                MonoSingleton<MainSystem>.inst.QuestSuccess_popupOpen();
            }
        }
        else
        {
            if (MonoSingleton<MainSystem>.inst.QuestCheck() == true)
            {
                if (SUCCESS_PANEL.activeSelf == true)
                {
                    if (SUCCESS_BOTTOM.transform.Find("OPTION") != null &&
                        SUCCESS_BOTTOM.transform.Find("OPTION").GetComponent<MatchEarth_OPTION>() != null)
                    {
                        SUCCESS_BOTTOM.transform.Find("OPTION").GetComponent<MatchEarth_OPTION>().QuestTuto();
                    }
                }
                else if (FAIL_PANEL.activeSelf == true)
                {
                    if (FAIL_BOTTOM.transform.Find("OPTION") != null &&
                        FAIL_BOTTOM.transform.Find("OPTION").GetComponent<MatchEarth_OPTION>() != null)
                    {
                        FAIL_BOTTOM.transform.Find("OPTION").GetComponent<MatchEarth_OPTION>().QuestTuto();
                    }
                }
            }
        }
    }
    #endregion
    #endregion

    #region Great event

    /// <summary>
    /// The confetti is looked up on every call, and GreatEvent is stopped and restarted by name, so
    /// a repeat call starts the sequence over.
    /// </summary>
    public void GreatAction()
    {
        GreatParticle1 = gm.transform.Find("Confetti_3_1").GetComponent<Spine.Unity.SkeletonAnimation>();
        GreatParticle2 = gm.transform.Find("Confetti_3_2").GetComponent<Spine.Unity.SkeletonAnimation>();

        StopCoroutine("GreatEvent");
        StartCoroutine("GreatEvent");
    }

    /// <summary>
    /// The banner grows from zero with an overshoot and the confetti plays; after 1.5 s the banner
    /// hides and 100 pieces, 1000 points at 10 each, are added.
    /// </summary>
    IEnumerator GreatEvent()
    {
        pfGreatObject.transform.localScale = Vector3.zero;
        pfGreatObject.SetActive(true);
        pfGreatObject.GetComponent<tk2dSprite>().color = Color.white;

        GreatParticle1.state.SetAnimation(0, "animation", false);

        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.PaperFirework);
        GreatParticle3.gameObject.SetActive(true);
        GreatParticle3.state.SetAnimation(0, "animation", false);
        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.Gift);

        LeanTween.scale(pfGreatObject, Vector3.one, 0.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.5f);

        GreatParticle2.state.SetAnimation(0, "animation", false);
        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.PaperFirework);
        yield return new WaitForSeconds(1.0f);

        pfGreatObject.SetActive(false);
        nDestroyCount += 100;
    }

    /// <summary>
    /// Sends ten pooled trophies, 0.2 s apart, from the great-score object to the score label, each
    /// hidden on arrival.
    /// </summary>
    IEnumerator ScoreUP_ACTION()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject trophy = rc_Trophy.nextFree;
            trophy.transform.position = pfGreatScoreObject.transform.position.pZ(-0.1f);

            Vector3 _startPos = pfGreatScoreObject.transform.position.pZ(-1);
            Vector3 _endPos = CurrentScore.transform.position.sZ(pfGreatScoreObject.transform.position.z - 1);
            float _distance = Vector2.Distance(_startPos, _endPos);

            Vector3[] _vTrophyPos = new Vector3[]
            {
                        _startPos,
                        new Vector3(_startPos.x - 4,  _startPos.y + _distance/2, _startPos.z),
                        new Vector3(_startPos.x - 4, _startPos.y + _distance/2, _startPos.z),
                        _endPos
            };

            LeanTween.move(trophy, _vTrophyPos, 0.4f).setUseEstimatedTime(true).onComplete += () =>
            {
                trophy.SetActive(false);
            };

            yield return new WaitForSeconds(0.2f);
        }
    }

    #endregion

    #region SHIELD SYSTEM

    /// <summary>
    /// Called from RotateObject, so the shield also reflects points earned during this level before
    /// any tally.
    /// </summary>
    public void SHIELD_CHECK()
    {
        Debug.Log("Current_Opening_object_score : " + Current_Opening_Object_Score + "   Current_Object_Max_Score : " + Current_Object_Max_Score);

        // nRemaining is the object's remaining score minus the points earned so far this level, at
        // 10 per destroyed piece. Zero or less means the object is already paid off, so only the
        // last shield piece, child 30, is hidden.
        int nRemaining = Current_Opening_Object_Score - nDestroyCount * 10;
        if (nRemaining <= 0)
        {
            THEME_SHIELD.transform.GetChild(30).gameObject.SetActive(false);
        }
        else
        {
            // Maps the points still needed onto the 31 shield pieces, counting from the top. With
            // a max of 1000, a remaining score of 700 and nDestroyCount 20, the remainder is 500,
            // so 31*500/1000 = 15 and piece 30-15 = 15 is hidden. Integer division runs before the
            // subtraction, so a small remainder gives 0 and hides nothing; nothing paid yet gives 31,
            // which hides nothing either.
            int nCheckNum = 31 * ( Current_Opening_Object_Score - nDestroyCount * 10 ) / Current_Object_Max_Score;

            if ( nCheckNum > 0 && nCheckNum < 31 )
            {
                THEME_SHIELD.transform.GetChild(30 - nCheckNum).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Maps a percent onto one piece to hide: 31*p/100 - 1. For example, 50 gives 14 and 100 gives
    /// 30, and 3 gives -1, which hides piece 0. Each call hides one piece, and small fill steps
    /// reach the pieces in order.
    /// </summary>
    public void SHIELD_Update(int nPercent)
    {
        int nCheckNum = 31 * nPercent / 100 - 1;
        if (nCheckNum <= 0)
        {
            THEME_SHIELD.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            THEME_SHIELD.transform.GetChild(nCheckNum).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the share already paid at level start. Remaining 400 of 1000 gives 31*400/1000 = 12,
    /// so pieces 0 to 18 are hidden. A negative result becomes 0 and hides all 31, and a remaining
    /// cost above the full cost hides none.
    /// </summary>
    public void Game_Start_Shield_Check()
    {
        int nCheckNum = 31 * Current_Opening_Object_Score / Current_Object_Max_Score;
        if (nCheckNum < 0)
        {
            nCheckNum = 0;
        }
        for (int i = 0; i < 31 - nCheckNum; i++)
        {
            THEME_SHIELD.transform.GetChild(i).gameObject.SetActive(false);
        }
    }


    #endregion

    #region ItemTuto

    /// <summary>
    /// Hides the loading screen either way, then shows the item tutorial only once per level
    /// through ITEMTUTO_{level}. The marker moves over item _num's x and y, and its mark spins once
    /// a second without end.
    /// </summary>
    IEnumerator ItemTutoOpen(int _num)
    {
        Invoke("LoadingHide", 0.2f);

        string TutoString = "ITEMTUTO_" + MonoSingleton<MainSystem>.inst.Level.ToString();

        if (PlayerPrefs.GetInt(TutoString, 0) == 1)
            yield break;

        yield return new WaitForSeconds(0.1f);

        PlayerPrefs.SetInt(TutoString, 1);
        PlayerPrefs.Save();
        
        Vector3 itemPos = MonoSingleton<ItemManager>.inst.ItemObjectArray[_num].transform.position;

        ItemTutoTransform.transform.position = ItemTutoTransform.transform.position.sXY(itemPos.x, itemPos.y);

        LeanTween.rotateAroundLocal(ItemTutoTransform.transform.Find("ItemSelectMark").gameObject, Vector3.back, 360, 1).setUseEstimatedTime(true).setRepeat(-1);

        ItemTutoPopup.SetActive(true);
    }

    /// <summary>
    /// Levels 7 to 12 map to items 0 to 5; any other level uses item 0.
    /// </summary>
    public void ItemSelect()
    {
        int itemIndex = 0;

        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
        ItemTutoPopup.SetActive(false);
        switch (MonoSingleton<MainSystem>.inst.Level)
        {
            case 7:
                itemIndex = 0;
                break;
            case 8:
                itemIndex = 1;
                break;
            case 9:
                itemIndex = 2;
                break;
            case 10:
                itemIndex = 3;
                break;
            case 11:
                itemIndex = 4;
                break;
            case 12:
                itemIndex = 5;
                break;
        }

        MonoSingleton<ItemManager>.inst.ItemTuto(itemIndex);
    }

    /// <summary>
    /// Once per level through TOPITEMTUTO_{level}, places the marker on the shuffle button for
    /// level 13 or the move-up button for level 14, with the matching help text.
    /// </summary>
    IEnumerator TopItemTutoOpen()
    {
        Invoke("LoadingHide", 0.2f);

        string TutoString = "TOPITEMTUTO_" + MonoSingleton<MainSystem>.inst.Level.ToString();

        if (PlayerPrefs.GetInt(TutoString, 0) == 1)
            yield break;

        yield return new WaitForSeconds(0.1f);

        PlayerPrefs.SetInt(TutoString, 1);
        PlayerPrefs.Save();

        Vector3 itemPos = Vector3.zero;
        if(MonoSingleton<MainSystem>.inst.Level == 13)
        {
            itemPos = MonoSingleton<ADItemSystem>.inst.SHUFFLE.transform.position;
            TopItemText.CheckTextFontSizeChange(MonoSingleton<MainSystem>.inst.pXmlManager.Get_XmlString("shufflehelp"));
        }
        else if(MonoSingleton<MainSystem>.inst.Level == 14)
        {
            itemPos = MonoSingleton<ADItemSystem>.inst.MOVEUP.transform.position;
            TopItemText.CheckTextFontSizeChange(MonoSingleton<MainSystem>.inst.pXmlManager.Get_XmlString("moveuphelp"));
        }
        TopItemTutoTransform.transform.position = TopItemTutoTransform.transform.position.sXY(itemPos.x, itemPos.y);

        LeanTween.rotateAroundLocal(TopItemTutoTransform.transform.Find("ItemSelectMark").gameObject, Vector3.back, 360, 1).setUseEstimatedTime(true).setRepeat(-1);

        TopItemTutoPopup.SetActive(true);
    }

    /// <summary>
    /// Set by TopItemSelect so the next ShuffleEvent or AdMoveUP is a free tutorial use; those
    /// methods clear it.
    /// </summary>
    private bool isTopItemTuto = false;

    /// <summary>
    /// The flag is set before the item is used, so the call runs its free tutorial branch.
    /// </summary>
    public void TopItemSelect()
    {
        isTopItemTuto = true;

        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
        TopItemTutoPopup.SetActive(false);
        switch (MonoSingleton<MainSystem>.inst.Level)
        {
            case 13:
                ShuffleEvent();
                break;
            case 14:
                AdMoveUP();
                break;
        }
    }
    #endregion
}
