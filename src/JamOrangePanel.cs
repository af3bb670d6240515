/*
 * Acts as an immovable, solid cell that collects pieces of type C_TYPE.O; it reports false for
 * gravity, matching, swapping, destruction, stealing and filling. Each time the board stabilizes,
 * it removes a matching piece from the cell at y + 1 after a short delay. Durability counts down
 * with the bottle sprite. The piece after it hits zero converts the cell to a basic panel and
 * reports one mission event.
 */
using UnityEngine;

[AddComponentMenu("JMF/Panels/JamOrangePanel")]
public class JamOrangePanel : PanelDefinition {
	private int bottleNum;
	private string[] bottleName = { "bottle_acorn_01", "bottle_acorn_02", "bottle_acorn_03", "bottle_acorn_04" };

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
		// Requires a BasicPanel at y + 1 holding a C_TYPE.O piece; any other case leaves the
		// bottle as it is.
		if ((bp.master.gm.board[x, y + 1].panel.pnd as BasicPanel) != null && bp.master.gm.board[x, y + 1].piece != null && bp.master.gm.board[x, y + 1].piece.slotNum==(int)C_TYPE.O){	
			StartCoroutine(bp.master.gm.destroyInTime( x, y + 1, destroyDelay,10));
			if(bp.durability>0){
				bp.master.gm.animScript.doAnim( animType.BOTTLE_IN, x, y);
				bp.durability--;
				// Lower durability picks a later sprite: durability 2 drops to 1, so bottleNum is
				// 1 and bottleName[1] is shown.
				bottleNum=bp.durability<0?2:2-bp.durability;
				bp.master.gm.board[x, y].panel.frontPanel.GetComponent<tk2dSprite>().spriteId = bp.master.gm.board[x, y].panel.frontPanel.GetComponent<tk2dSprite>().GetSpriteIdByName(bottleName[bottleNum]);
				bp.master.gm.audioScript.playSound(PlayFx.CHOCOCREATE);
			}
			else {
				// Setting durability to -1 and resetting to panelTypes[GameManager.BASIC] turns the full bottle
				// into a plain cell.
				bp.durability=-1;
				bp.setType( bp.master.gm.panelTypes[GameManager.BASIC],0);
				bp.master.gm.animScript.doAnim( animType.BOTTLE_IN, x, y);
				bp.master.gm.audioScript.playSound(PlayFx.CHOCOCREATE);
				// GameType has one character per mission slot; the loop stops at the first "m"
				// slot so only it is counted.
				for (int k=0;k<LevelManager.inst.MissionObjectNum; k++) {
					if(LevelManager.inst.GameType.Substring(k,1)=="m") {
						MonoSingleton<GameManager1>.inst.DesEventCount(59,k,bp.master.position);
						MonoSingleton<GameManager1>.inst.gm.isCheckingPossibleMoves=false;
						break;
					}
				}
			}			
		}
	}	
}
