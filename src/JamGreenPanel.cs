/*
 * Acts as a fixed, solid cell that consumes pieces of type C_TYPE.G and never moves, matches,
 * swaps or takes damage itself. After each board stabilization it takes a qualifying piece from
 * the cell at y + 1. Each piece either lowers durability and refills the bottle sprite or, once
 * durability is zero, turns the cell basic and reports one mission event.
 */
using UnityEngine;

[AddComponentMenu("JMF/Panels/JamGreenPanel")]
public class JamGreenPanel : PanelDefinition {
	private int bottleNum;
	private string[] bottleName = { "bottle_leaf_01", "bottle_leaf_02", "bottle_leaf_03", "bottle_leaf_04" };	

	public override bool splashDamage( BoardPanel bp ) {

		return false;
	}
	
	public override bool allowsGravity( BoardPanel bp ) {		
		return false;
	}
	
	public override bool isMatchable( BoardPanel bp ) {		
		return false;
	}
	
	public override bool isSwitchable( BoardPanel bp ) {		
		return false;
	}
	
	public override bool isDestructible( BoardPanel bp ) {		
		return false;
	}
	
	public override bool isStealable ( BoardPanel bp ) {		
		return false;
	}	
	
	public override bool isFillable ( BoardPanel bp ) {		
		return false;
	}	
	
	public override bool isSolid ( BoardPanel bp ) {		
		return true;
	}	
	
	public override void playAudioVisuals( BoardPanel bp ) {
	}	
	
	public override void onBoardStabilize( BoardPanel bp ) {
		int x = bp.master.arrayRef[0];
		int y = bp.master.arrayRef[1];
		float destroyDelay = 0.15f;
		// A piece is taken only if it is C_TYPE.G and sits on a BasicPanel at y + 1; otherwise
		// nothing changes.
		if ((bp.master.gm.board[x, y + 1].panel.pnd as BasicPanel) != null && bp.master.gm.board[x, y + 1].piece != null && bp.master.gm.board[x, y + 1].piece.slotNum==(int)C_TYPE.G){	
			StartCoroutine(bp.master.gm.destroyInTime( x, y + 1, destroyDelay,10));
			if(bp.durability>0){
				bp.master.gm.animScript.doAnim( animType.BOTTLE_IN, x, y);
				bp.durability--;
				// Example: durability 1 is decremented to 0, so bottleNum is 2 - 0 = 2 and the
				// sprite becomes bottleName[2].
				bottleNum=bp.durability<0?2:2-bp.durability;
				bp.master.gm.board[x, y].panel.frontPanel.GetComponent<tk2dSprite>().spriteId = bp.master.gm.board[x, y].panel.frontPanel.GetComponent<tk2dSprite>().GetSpriteIdByName(bottleName[bottleNum]);
				bp.master.gm.audioScript.playSound(PlayFx.CHOCOCREATE);
			}
			else {
				// With durability at -1 and type panelTypes[GameManager.BASIC], the cell becomes plain once the
				// bottle is full.
				bp.durability=-1;
				bp.setType( bp.master.gm.panelTypes[GameManager.BASIC],0);
				bp.master.gm.animScript.doAnim( animType.BOTTLE_IN, x, y);
				bp.master.gm.audioScript.playSound(PlayFx.CHOCOCREATE);
				for (int k=0;k<LevelManager.inst.MissionObjectNum; k++) {
					// Each GameType character stands for one mission slot; the event goes only to
					// the first slot marked "n".
					if(LevelManager.inst.GameType.Substring(k,1)=="n") {MonoSingleton<GameManager1>.inst.DesEventCount(95,k,bp.master.position); MonoSingleton<GameManager1>.inst.gm.isCheckingPossibleMoves=false; break;}
				}
			}			
		}
	}	
}
