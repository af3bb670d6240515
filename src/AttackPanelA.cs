/*
 * Makes a solid, unmatchable board panel act as a charging shooter. Each splash hit on a cell adds
 * 0.2 to the progress-bar gauge sitting at that cell's position. A hit that finds the gauge at 0.8
 * fires the HORIZONTAL piece power from that cell. splashDamage does nothing until Start has
 * counted the level's type-6 objects and collected the ATTACK_A(Clone) gauges. AttackEvent holds
 * GameManager1.isPlaying and SpecialGimmickCount while it waits for the board's possible-move
 * check, then releases both.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("JMF/Panels/AttackPanelA")]
public class AttackPanelA : PanelDefinition {
	/// <summary>
	/// Start replaces this with an array of ShooterNum entries when the level object list exists.
	/// </summary>
	public tk2dUIProgressBar[] _attackGauge;

	/// <summary>
	/// Count of level objects whose TYPE is 6, set once in Start; it bounds every loop over
	/// _attackGauge.
	/// </summary>
	private int ShooterNum = 0;

	System.Collections.Generic.List<Coroutine> AttackCoroutineList = new System.Collections.Generic.List<Coroutine>();
	/// <summary>
	/// Local scale of the last gauge matched in Start; AttackEvent pulses the front panel to 1.4
	/// times this and sets it back afterwards.
	/// </summary>
	Vector3 OriginScale = Vector3.one;
	private void Start()
    {
		int[,] levelObjectList = LevelManager.inst.GetLevelObjectList();
		if(levelObjectList != null)
        {
			// The flat Length of the 2-D array divided by ELEMENT.MAX gives the number of rows,
			// one per level object.
			for(int i=0; i<levelObjectList.Length / (int)ELEMENT.MAX; i++)
            {
				int panelType = levelObjectList[i, (int)ELEMENT.TYPE];
				if(panelType == 6)
                {
					ShooterNum++;

                }
            }

			_attackGauge = new tk2dUIProgressBar[ShooterNum];

			int count = 0;
			Transform underBoard = MonoSingleton<GameManager1>.inst.gm.transform;
			for(int i=0; i<underBoard.childCount; i++)
            {
				if(underBoard.GetChild(i).GetComponent<tk2dUIProgressBar>() != null)
                {
					// Gauges are recognised only by their clone name and stored in child order.
					if(underBoard.GetChild(i).name == "ATTACK_A(Clone)")
                    {
						_attackGauge[count] = underBoard.GetChild(i).GetComponent<tk2dUIProgressBar>();
						_attackGauge[count].Pos = false;
						OriginScale = _attackGauge[count].transform.localScale;
						count++;
					}
                    
                }
            }
        }
    }


	public override bool splashDamage(BoardPanel bp)
    {
		{
			{
				for(int i=0; i<ShooterNum; i++)
                {

					// A gauge belongs to this panel only when its world x and y equal the panel's
					// position exactly.
					if (bp.master.position.x == _attackGauge[i].transform.position.x)
						if (bp.master.position.y == _attackGauge[i].transform.position.y)
						{
							// Exact float comparison: only a gauge holding 0.8f fires, and a gauge
							// left at 1.0 by a fired shot takes the else branch until AttackEvent
							// resets it.
							if (_attackGauge[i].Value == 0.8f)
							{
								_attackGauge[i].Value += 0.2f;
								Coroutine AttackCoroutine = StartCoroutine("AttackEvent", bp);
								if (!AttackCoroutineList.Contains(AttackCoroutine))
								{
									MonoSingleton<GameManager1>.inst.gm.SpecialGimmickCount++;
									AttackCoroutineList.Add(AttackCoroutine);
								}
							}
							else
								_attackGauge[i].Value += 0.2f;
							break;
						}
				}
			}
		}

		// Returns false whether or not a gauge matched.
		return false;
    }

	private IEnumerator AttackEvent(BoardPanel bp)
    {
		MonoSingleton<GameManager1>.inst.isPlaying.Add(this);

		LeanTween.scale(bp.frontPanel.gameObject, OriginScale * 1.4f, 0.1f).setLoopPingPong().setUseEstimatedTime(true);

		// Polls every 0.3 seconds until the board reports its possible-move check done.
		while (!bp.master.gm.checkedPossibleMove)
        {
			yield return new WaitForSeconds(0.3f);
		}

		int bpArrayRefX = bp.master.arrayRef[0];
		int bpArrayRefY = bp.master.arrayRef[1];
		int[] bpPos = { bpArrayRefX, bpArrayRefY };

		// The gauge at this cell drops back to 0 only here, after the wait.
		for (int i = 0; i < ShooterNum; i++)
		{

			if (bp.master.position.x == _attackGauge[i].transform.position.x)
				if (bp.master.position.y == _attackGauge[i].transform.position.y)
						_attackGauge[i].Value = 0f;
		}

		bp.master.gm.pieceTypes[GameManager.HORIZONTAL].performPower(bpPos);
		Instantiate(Resources.Load("HorizontalMouse"), bp.master.gm.board[bpArrayRefX, bpArrayRefY].position.pZ(-15f), Quaternion.identity);
		MonoSingleton<GameManager1>.inst.CameraShake();
		// After one second the pulse stops, and the flags and counters taken at the start are
		// released.
		yield return new WaitForSeconds(1.0f);
		LeanTween.cancel(bp.frontPanel.gameObject);
		bp.frontPanel.transform.localScale = OriginScale;
		MonoSingleton<GameManager1>.inst.gm.isCheckingPossibleMoves = false;
		MonoSingleton<GameManager1>.inst.isPlaying.Remove(this);
		MonoSingleton<GameManager1>.inst.gm.SpecialGimmickCount--;
	}


    public override bool allowsGravity(BoardPanel bp)
	{
		return false;
	}

	public override bool isMatchable(BoardPanel bp)
	{
		return false;
	}

	public override bool isSwitchable(BoardPanel bp)
	{
		return false;
	}

	public override bool isDestructible(BoardPanel bp)
	{
		return false;
	}

	public override bool isStealable(BoardPanel bp)
	{
		return false;
	}

	public override bool isFillable(BoardPanel bp)
	{
		return false;
	}

	public override bool isSolid(BoardPanel bp)
	{
		return true;
	}


	public override void playAudioVisuals(BoardPanel bp)
	{

	}
}
