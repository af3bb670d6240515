/*
 * Drives a mouse obstacle on the board. OnEnable shows stars for its current durability.
 * MouseAnim, called with the panel the mouse sits on, runs AttackAnim: the mouse either hops to a
 * target tile and turns it into a mouse panel, or, at zero durability, is destroyed and its kill
 * is reported to the 'H' mission slot. While the attack runs, gm.canMove is false, isPlay is true
 * and the component sits in GameManager1.isPlaying; all three are cleared at the end.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class MouseSpineAnim : MonoBehaviour {
	public tk2dSprite MousePanel;
	public SkeletonAnimation StarA;
	public SkeletonAnimation StarB;
	public SkeletonAnimation StarC;

	/// <summary>
	/// Durability of the mouse, copied from the panel in MouseAnim; it decides how many stars show.
	/// </summary>
	public int _num = 2;
	
	private BoardPanel _boardPanel;
	
	public AudioClip _mouseAudio;

	public bool isPlay;

	private int _starCount;

	void OnEnable()
	{
		// At 3 no stars show. Otherwise StarAnim maps _starCount to stars: 0 gives three, 1 gives
		// two and 2 gives one.
		if(_num != 3)
		{
			_starCount = _num;
			StartCoroutine("StarAnim");
		}
		else
		{
			StarA.gameObject.SetActive(false);
			StarB.gameObject.SetActive(false);
			StarC.gameObject.SetActive(false);
		}

		StartCoroutine("BaseAnim");
	}

	/// <summary>
	/// Faces the sprite by which side of x = 0 it stands on: the x scale takes the size of the y
	/// scale, positive on the right and negated on the left.
	/// </summary>
	void Start()
	{
		if (MousePanel.transform.position.x > 0) {
			MousePanel.transform.localScale = MousePanel.transform.localScale.sX (MousePanel.transform.localScale.y);
		} else {
			MousePanel.transform.localScale = MousePanel.transform.localScale.sX (-MousePanel.transform.localScale.y);
		}
	}

	IEnumerator BaseAnim()
	{
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Starts an attack: input stays blocked until AttackAnim ends, the mouse pulses to 1.2 scale
	/// and back, and its scale is reset to one when the tween completes.
	/// </summary>
	public void MouseAnim(BoardPanel bp)
	{
		isPlay = true;
		bp.master.gm.canMove = false;
		_num = bp.durability;
		_boardPanel = bp;
		var lt = LeanTween.scale(gameObject, Vector3.one * 1.2f, 0.3f).setLoopPingPong().setRepeat(2).setUseEstimatedTime(true);
		lt.onComplete += () =>
		{
			transform.localScale = Vector3.one;
		};

		// StarAnim is stopped by name here and restarted from AttackAnim with the new durability.
		StopCoroutine("StarAnim");
		StartCoroutine("AttackAnim");
	}
	
	IEnumerator StarAnim()
	{
		StarA.gameObject.SetActive(false);
		StarB.gameObject.SetActive(false);
		StarC.gameObject.SetActive(false);
		
		// Each extra star appears 0.4 seconds after the one before; a count outside 0 to 2 leaves
		// all three hidden.
		switch(_starCount)
		{
		case 0: 
			StarA.gameObject.SetActive(true);
			StarA.state.SetAnimation (0, "starm0vie", true);
			yield return new WaitForSeconds(0.4f);
			StarB.gameObject.SetActive(true);
			StarB.state.SetAnimation (0, "starm0vie", true);
			yield return new WaitForSeconds(0.4f);
			StarC.gameObject.SetActive(true);
			StarC.state.SetAnimation (0, "starm0vie", true);
			break;
		case 1:
			StarA.gameObject.SetActive(true);
			StarA.state.SetAnimation (0, "starm0vie", true);
			yield return new WaitForSeconds(0.4f);
			StarB.gameObject.SetActive(true);
			StarB.state.SetAnimation (0, "starm0vie", true);
			break;
		case 2:
			StarA.gameObject.SetActive(true);
			StarA.state.SetAnimation (0, "starm0vie", true);
			break;
		}
	}

	IEnumerator AttackAnim()
	{
		Board target  =null;
		
		MonoSingleton<GameManager1>.inst.isPlaying.Add(this);

		// With any selected object, the target is the tile returned by BasicPanelCheck; otherwise
		// the mouse targets its own tile and stays put.
		if (MonoSingleton<GameManager1>.inst.gm.SelectObjectCount() > 0)
		{
			target = MonoSingleton<GameManager1>.inst.gm.BasicPanelCheck();
		} else {
			target = _boardPanel.master;
		}
		
		this.GetComponent<AudioSource> ().PlayOneShot (_mouseAudio);
		_starCount = _num;
		StartCoroutine("StarAnim");
			
		if(_boardPanel.durability > 0)
		{
			yield return new WaitForSeconds(1f);

			// Flips to face the target by comparing the first board index of the target with that
			// of the source.
			if (target.arrayRef [0] > _boardPanel.master.arrayRef [0]) {
				MousePanel.transform.localScale = MousePanel.transform.localScale.sX (MousePanel.transform.localScale.y);
			} else {
				MousePanel.transform.localScale = MousePanel.transform.localScale.sX (-MousePanel.transform.localScale.y);
			}

			// A tile holding a TreasurePiece is not taken: the target falls back to the mouse's
			// own tile, after the facing is already set.
			if (target.piece != null && target.piece.pd is TreasurePiece) {
				target = _boardPanel.master;
			}

			LeanTween.move (this.gameObject, target.position.pZ (-0.1f), 0.5f).setUseEstimatedTime (true);
		}
		
		// Together with the earlier one-second wait, this gives the 0.5-second move time to finish
		// before the board changes.
		yield return new WaitForSeconds(0.5f);

		// Durability is read again here, so a surviving mouse drops by one: durability 2 leaves 1
		// on the source and, through _num - 1, writes 1 to the target.
		if(_boardPanel.durability > 0)
		{
			_boardPanel.master.gm.animScript.doAnim(animType.BOMBPANELSMALL,_boardPanel.master.arrayRef[0],_boardPanel.master.arrayRef[1]);
			_boardPanel.durability--;
			_boardPanel.master.gm.audioScript.playSound(PlayFx.STAR);
			// The target tile becomes a mouse panel (panelTypes[GameManager.MOUSE]) with one less durability,
			// which moves the obstacle there.
			_boardPanel.master.gm.board[target.arrayRef [0], target.arrayRef [1]].panel.setType(_boardPanel.master.gm.panelTypes[GameManager.MOUSE],_num-1);

			if (_boardPanel.master.piece != null)
			{
				_boardPanel.master.piece.removePiece();
			}
		}
		else
		{
			// Setting -1 marks the mouse as gone, which also makes the final check below reset the
			// source tile.
			_boardPanel.durability = -1;
			_boardPanel.master.gm.animScript.doAnim(animType.GLOBALDESTROY,_boardPanel.master.arrayRef[0],_boardPanel.master.arrayRef[1]);
			_boardPanel.master.gm.board[_boardPanel.master.arrayRef[0],_boardPanel.master.arrayRef[1]].isFalling = false;

			// Only the first slot whose letter is 'H' receives the kill event.
			for(int i = 0; i < LevelManager.inst.MissionObjectNum; i++)
			{
				if(LevelManager.inst.GameType.Substring(i,1) == "H")
				{
					MonoSingleton<GameManager1>.inst.DesEventCount(PanelType.MOUSE_PANEL,i,_boardPanel.master.position);
					break;
				}
			}
		}
		
		isPlay = false;
		_boardPanel.master.gm.canMove = true;

		MonoSingleton<GameManager1>.inst.isPlaying.Remove(this);

		// The source tile returns to panelTypes[GameManager.BASIC] when the mouse moved away or was destroyed; a
		// mouse that stayed on its own tile keeps it.
		if (target != _boardPanel.master || _boardPanel.durability < 0)
		{
			_boardPanel.setType(_boardPanel.master.gm.panelTypes[GameManager.BASIC],0);
		}
	}
}
