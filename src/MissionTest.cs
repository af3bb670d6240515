/*
 * Fills in a panel of up to four mission goal slots each time the object is enabled. INIT switches
 * on and spaces out the slots for LevelManager.inst.MissionObjectNum and sets each slot's goal and
 * icon. OnEnable then works out how much of each goal is done: it reads one character of
 * LevelManager.inst.GameType per slot and the matching live count from GameManager1. Each slot
 * then shows either its board (goal open) or its success object (goal met), and its label shows
 * goal minus progress. Slot k uses index k of every per-slot array, so all four arrays and the
 * four field groups must stay in step.
 */
using UnityEngine;

public class MissionTest : MonoBehaviour
{
	/// <summary>
	/// One entry per goal slot, index 0 to 3; INIT switches them on or off and spreads the active
	/// ones along x.
	/// </summary>
	public GameObject[] MissionObject;
	/// <summary>
	/// MissionBoard and MissionSuccess form a pair for each slot, shown in opposite states: the
	/// board while the goal is open, the success object once progress reaches the goal.
	/// </summary>
	public GameObject[] MissionBoard;
	public GameObject[] MissionSuccess;

	/// <summary>
	/// Each sprite, destroy-count and mission-count group belongs to one slot: m_iMissionNumK is
	/// the goal and m_iDestroyNumK the progress, and both are rebuilt on every enable.
	/// </summary>
	public tk2dSprite mission1;
	public int m_iDestroyNum1;
	public int m_iMissionNum1;
	public tk2dSprite mission2;
	public int m_iDestroyNum2;
	public int m_iMissionNum2;
	public tk2dSprite mission3;
	public int m_iDestroyNum3;
	public int m_iMissionNum3;
	public tk2dSprite mission4;
	public int m_iDestroyNum4;
	public int m_iMissionNum4;

	/// <summary>
	/// Per-slot labels that receive goal minus progress as text at the end of OnEnable.
	/// </summary>
	public tk2dTextMesh[] ChangeMissionCount;

	/// <summary>
	/// Lookup from LevelManager.inst.MissionMatchSprite values to tk2d sprite ids for the slot
	/// icons; with 37 entries, a MissionMatchSprite value must lie in 0 to 36 or the lookup throws.
	/// </summary>
	private int[] SpriteNum = new int[37]{	18,
											6,
											0,
											12,
											9,
											15,
											3,
											21,
											38,
											40,
											27,
											42,
											46,
											60,
											74,
											73,
											80,
											77,
											93,
											81,
											97,
											90,
											96,
											16,
											30,
											31,
											44,
											48,
											49,
											94,
											59,
											95,
											82,
											83,
											98,
											87,
											100
											};
	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Reads all four MissionMatchCount and MissionMatchSprite entries even when fewer slots are
	/// active, so those LevelManager arrays need at least four entries.
	/// </summary>
	void INIT()
	{
		// Active slots sit 5 units apart, centred on x = 0: two at -2.5 and 2.5, three at -5, 0
		// and 5, four from -7.5 to 7.5. A count outside 1 to 4 leaves every slot as it was.
		switch(LevelManager.inst.MissionObjectNum)
		{
			case 1:
				MissionObject[0].SetActive(true);
				MissionObject[1].SetActive(false);
				MissionObject[2].SetActive(false);
				MissionObject[3].SetActive(false);
				MissionObject[0].transform.localPosition = MissionObject[0].transform.localPosition.sX(0);
				break;
			case 2:
				MissionObject[0].SetActive(true);
				MissionObject[1].SetActive(true);
				MissionObject[2].SetActive(false);
				MissionObject[3].SetActive(false);
				MissionObject[0].transform.localPosition = MissionObject[0].transform.localPosition.sX(-2.5f);
				MissionObject[1].transform.localPosition = MissionObject[1].transform.localPosition.sX(2.5f);
				break;
			case 3:
				MissionObject[0].SetActive(true);
				MissionObject[1].SetActive(true);
				MissionObject[2].SetActive(true);
				MissionObject[3].SetActive(false);
				MissionObject[0].transform.localPosition = MissionObject[0].transform.localPosition.sX(-5);
				MissionObject[1].transform.localPosition = MissionObject[1].transform.localPosition.sX(0);
				MissionObject[2].transform.localPosition = MissionObject[2].transform.localPosition.sX(5);
				break;
			case 4:
				MissionObject[0].SetActive(true);
				MissionObject[1].SetActive(true);
				MissionObject[2].SetActive(true);
				MissionObject[3].SetActive(true);
				MissionObject[0].transform.localPosition = MissionObject[0].transform.localPosition.sX(-7.5f);
				MissionObject[1].transform.localPosition = MissionObject[1].transform.localPosition.sX(-2.5f);
				MissionObject[2].transform.localPosition = MissionObject[2].transform.localPosition.sX(2.5f);
				MissionObject[3].transform.localPosition = MissionObject[3].transform.localPosition.sX(7.5f);
				break;
		}

		m_iMissionNum1 = LevelManager.inst.MissionMatchCount[0];
		m_iMissionNum2 = LevelManager.inst.MissionMatchCount[1];
		m_iMissionNum3 = LevelManager.inst.MissionMatchCount[2];
		m_iMissionNum4 = LevelManager.inst.MissionMatchCount[3];
		
		mission1.spriteId = SpriteNum[LevelManager.inst.MissionMatchSprite[0]];
		mission2.spriteId = SpriteNum[LevelManager.inst.MissionMatchSprite[1]];
		mission3.spriteId = SpriteNum[LevelManager.inst.MissionMatchSprite[2]];
		mission4.spriteId = SpriteNum[LevelManager.inst.MissionMatchSprite[3]];
	}

	/// <summary>
	/// INIT runs first so layout and icons are set before progress is computed; the chained
	/// assignment then clears all counters, and the goals are read again so the choco case below
	/// can raise them.
	/// </summary>
	void OnEnable()
	{
		INIT();

		m_iMissionNum4 = m_iDestroyNum4 = m_iMissionNum3 = m_iDestroyNum3 = m_iMissionNum2 = m_iDestroyNum2 = m_iMissionNum1 = m_iDestroyNum1 =  0;

		m_iMissionNum1 = LevelManager.inst.MissionMatchCount[0];
		m_iMissionNum2 = LevelManager.inst.MissionMatchCount[1];
		m_iMissionNum3 = LevelManager.inst.MissionMatchCount[2];
		m_iMissionNum4 = LevelManager.inst.MissionMatchCount[3];
		
		// Progress per slot starts at 0; slots beyond MissionObjectNum and letters with no case
		// keep that 0.
		int[] destroyCount = new int[4];

		// Counts 'T' slots, so the first one reads treasuresCollected[0] and any later one reads
		// treasuresCollected[1].
		int treasureGoalsSeen = 0;
		
		// GameType supplies one letter per slot, so it needs at least MissionObjectNum characters
		// or Substring throws.
		for(int i = 0; i < LevelManager.inst.MissionObjectNum; i++)
		{
			switch (LevelManager.inst.GameType.Substring(i,1))
			{
				// These letters take progress straight from DesCount1 at the same slot index.
				case "O":
				case "S":
				case "D":
					destroyCount [i] = MonoSingleton<GameManager1>.inst.DesCount1 [i];
					break;
				// Most remaining letters compare against what is still on the board, so progress
				// is goal minus remaining: a goal of 10 with IcePanelCount at 4 gives 6, and the
				// label later shows 10 - 6 = 4.
				case "B":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.BoxPanelCount;
					break; 
				case "I":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.IcePanelCount;
					break;
				case "W":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.WebPanelCount;
					// Whatever is written to m_iDestroyNum here is replaced by destroyCount after
					// the loop.
					switch(i)
					{
						case 0:
							m_iDestroyNum1 = MonoSingleton<GameManager1>.inst.WebPanelCount;
							break;
						case 1:
							m_iDestroyNum2 = MonoSingleton<GameManager1>.inst.WebPanelCount;
							break;
						case 2:
							m_iDestroyNum3 = MonoSingleton<GameManager1>.inst.WebPanelCount;
							break;
						case 3:
							m_iDestroyNum4 = MonoSingleton<GameManager1>.inst.WebPanelCount;
							break;
					}
					break;	
				// Progress here is the collected-treasure count itself; if treasuresCollected is
				// empty the slot stays at 0.
				case "T":
					if(treasureGoalsSeen == 0)	
					{
						treasureGoalsSeen++;
						if(MonoSingleton<GameManager1>.inst.gm.GetComponent<WinningConditions>().treasuresCollected.Length > 0)
						{
							destroyCount[i] = MonoSingleton<GameManager1>.inst.gm.GetComponent<WinningConditions>().treasuresCollected[0];
						}
					}
					else
					{
						if(MonoSingleton<GameManager1>.inst.gm.GetComponent<WinningConditions>().treasuresCollected.Length > 0)
						{
							destroyCount[i] = MonoSingleton<GameManager1>.inst.gm.GetComponent<WinningConditions>().treasuresCollected[1];
						}
					}
					break;
				case "U":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.WaterPanelCount;
					break;
				case "G":
				case "F":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.StonePanelCount;
					break;	
				case "M": 
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.BombPanelCount;
					break;
				case "H":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.MousePanelCount;
					break;
				case "L":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.DungsPanelCount;
					break;
				case "5":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.GhostPanelCount;
					break;
				case "6": 
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.IceBagPanelCount;
					break;
				// When more choco is on the board than the goal, progress would go negative.
				// Progress is held at 0 and the slot's goal is raised to the current
				// ChocoPanelCount, so a goal of 5 with 8 choco panels shows 8 still to clear.
				case "J":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.ChocoPanelCount;
					if(destroyCount [i] < 0)
					{
						destroyCount [i] = 0;
						switch(i)
						{
							case 0:
								m_iMissionNum1 = MonoSingleton<GameManager1>.inst.ChocoPanelCount;
								break;
							case 1:
								m_iMissionNum2 = MonoSingleton<GameManager1>.inst.ChocoPanelCount;
								break;
							case 2:
								m_iMissionNum3 = MonoSingleton<GameManager1>.inst.ChocoPanelCount;
								break;
							case 3:
								m_iMissionNum4 = MonoSingleton<GameManager1>.inst.ChocoPanelCount;
								break;
						}
					}
					break;
				case "%":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.SpiderCavePanelCount;
					break;
				case "^":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.HoneyPanelCount;
					break;
				case "?":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.FengPanelCount;
					break;
				case "N":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.Ice2PanelCount;
					break;
				case "f": 
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.MayorSmallPanelCount;
					break;
				case "g":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.MayorLargePanelCount;
					break;
				case "k":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.YellowJamPanelCount;
					break;
				case "l":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.BlueJamPanelCount;
					break;
				case "m":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.OrangeJamPanelCount;
					break;
				case "n":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.GreenJamPanelCount;
					break;
				case "o":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.PinkJamPanelCount;
					break;
				case "p":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.PurpleJamPanelCount;
					break;
				case "q":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.BeeUPPanelCount;
					break;
				case "s":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.HeatherSmallPanelCount;
					break;
				case "t":
					destroyCount [i] = LevelManager.inst.MissionMatchCount[i] - MonoSingleton<GameManager1>.inst.HeatherLargePanelCount;
					break;
			}
		}

		// Copying destroyCount here replaces anything the switch wrote into these fields.
		m_iDestroyNum1 = destroyCount[0];
		m_iDestroyNum2 = destroyCount[1];
		m_iDestroyNum3 = destroyCount[2];
		m_iDestroyNum4 = destroyCount[3];

		// A slot counts as met once progress reaches the goal; a slot past MissionObjectNum with a
		// goal of 0 also passes, since its progress is 0.
		if(m_iDestroyNum1 >= m_iMissionNum1)
		{
			MissionBoard[0].SetActive(false);
			MissionSuccess[0].SetActive(true);
		}
		else
		{
			MissionBoard[0].SetActive(true);
			MissionSuccess[0].SetActive(false);
		}

		if(m_iDestroyNum2 >= m_iMissionNum2)
		{
			MissionBoard[1].SetActive(false);
			MissionSuccess[1].SetActive(true);
		}
		else
		{
			MissionBoard[1].SetActive(true);
			MissionSuccess[1].SetActive(false);
		}

		if(m_iDestroyNum3 >= m_iMissionNum3)
		{
			MissionBoard[2].SetActive(false);
			MissionSuccess[2].SetActive(true);
		}
		else
		{
			MissionBoard[2].SetActive(true);
			MissionSuccess[2].SetActive(false);
		}

		if(m_iDestroyNum4 >= m_iMissionNum4)
		{
			MissionBoard[3].SetActive(false);
			MissionSuccess[3].SetActive(true);
		}
		else
		{
			MissionBoard[3].SetActive(true);
			MissionSuccess[3].SetActive(false);
		}

		// Each label shows what remains, goal minus progress, as a plain integer.
		ChangeMissionCount [0].SetText (string.Format ("{0}",((m_iMissionNum1 - m_iDestroyNum1))));
		ChangeMissionCount [1].SetText (string.Format ("{0}",((m_iMissionNum2 - m_iDestroyNum2))));
		ChangeMissionCount [2].SetText (string.Format ("{0}", ((m_iMissionNum3 - m_iDestroyNum3))));
		ChangeMissionCount [3].SetText (string.Format ("{0}", ((m_iMissionNum4 - m_iDestroyNum4))));
	}
}
