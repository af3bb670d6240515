/*
 * Acts as a fixed, solid board cell that takes in pieces of type C_TYPE.B. Every rule query
 * returns false except isSolid, so the cell only acts in onBoardStabilize. There it removes a
 * qualifying piece from the cell at y + 1. It then either lowers durability and advances the
 * bottle sprite or, once durability is zero, becomes a basic panel and reports one mission event.
 */
using UnityEngine;

[AddComponentMenu("JMF/Panels/JamBluePanel")]
public class JamBluePanel : PanelDefinition {
	private int bottleNum;
	private string[] bottleName = { "bottle_blue_01", "bottle_blue_02", "bottle_blue_03", "bottle_blue_04" };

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
		// Only a C_TYPE.B piece resting on a BasicPanel at y + 1 is taken; any other piece or
		// panel type leaves this cell untouched.
		if ((bp.master.gm.board[x, y + 1].panel.pnd as BasicPanel) != null && bp.master.gm.board[x, y + 1].piece != null && bp.master.gm.board[x, y + 1].piece.slotNum==(int)C_TYPE.B){	
			StartCoroutine(bp.master.gm.destroyInTime( x, y + 1, destroyDelay,10));
			if(bp.durability>0){
				bp.master.gm.animScript.doAnim( animType.BOTTLE_IN, x, y);
				bp.durability--;
				// The sprite index rises as durability falls: durability 2 becomes 1, giving
				// bottleNum 1 and bottleName[1]; 1 becomes 0, giving bottleName[2].
				bottleNum=bp.durability<0?2:2-bp.durability;
				bp.master.gm.board[x, y].panel.frontPanel.GetComponent<tk2dSprite>().spriteId = bp.master.gm.board[x, y].panel.frontPanel.GetComponent<tk2dSprite>().GetSpriteIdByName(bottleName[bottleNum]);
				bp.master.gm.audioScript.playSound(PlayFx.CHOCOCREATE);
			}
			else {
				// Setting durability to -1 and resetting to panelTypes[GameManager.BASIC] turns the filled bottle
				// into a plain cell.
				bp.durability=-1;
				bp.setType( bp.master.gm.panelTypes[GameManager.BASIC],0);
				bp.master.gm.animScript.doAnim( animType.BOTTLE_IN, x, y);
				bp.master.gm.audioScript.playSound(PlayFx.CHOCOCREATE);
				for (int k=0;k<LevelManager.inst.MissionObjectNum; k++) {
					// GameType holds one character per mission slot; only the first slot marked
					// "l" is counted, since break ends the loop.
					if(LevelManager.inst.GameType.Substring(k,1)=="l") {
						MonoSingleton<GameManager1>.inst.DesEventCount(94,k,bp.master.position);
						MonoSingleton<GameManager1>.inst.gm.isCheckingPossibleMoves=false;
						break;
					}
				}
			}			
		}
	}	
}
