using UnityEngine;
using System.Collections;

/// <summary>
/// Boss tile. It hits back while its durability is above zero, and at zero it clears a 2×2 block.
/// </summary>
[AddComponentMenu("JMF/Panels/MayorPanel")]
public class MayorPanel : PanelDefinition {

	[HideInInspector]
	public GameManager gm {
		get { return JMFUtils.gm; }
	}

	public override bool splashDamage( BoardPanel bp ) {
	
		// At zero the hit starts the defeat and takes durability below zero, so a hit during
		// MayorDestroy's one-second delay does nothing; both return false.
		if (bp.durability < 0) return false;
		if (bp.durability == 0){
			bp.durability--;
			gm.Mayor_Out(bp);
			// The coroutine is started by name, so the string must match the method name exactly.
			StartCoroutine("MayorDestroy",bp);
			return false;
		}else if (bp.durability>0){
			
			gm.MayorAttack(bp);
			
		}
		// A hit at durability 1 leaves 0, so the next hit starts the defeat.
		bp.durability--;
		playAudioVisuals (bp);
		
		return true;
	}
	/// <summary>
	/// This clears the cells (i,j), (i,j-1), (i+1,j) and (i+1,j-1). The boss must therefore not sit
	/// in the last column or at j = 0.
	/// </summary>
	IEnumerator MayorDestroy(BoardPanel bp){
		bp.master.gm.audioScript.playSound(PlayFx.PUMKINDESTROY);
		bp.master.gm.animScript.doAnim( animType.MayorLargeDie, bp.master.arrayRef[0], bp.master.arrayRef[1]);
		playAudioVisuals (bp);
		yield return new WaitForSeconds (1f);
		
		// Durability, already below zero since the hit, goes one lower here; the cells are reset below.
		bp.durability--;

		int i=bp.master.arrayRef[0];
		int j=bp.master.arrayRef[1];
		BoardPanel Panel=bp.master.gm.board[i,j].panel;
		BoardPanel BPanel=bp.master.gm.board[i,j-1].panel;
		BoardPanel RPanel=bp.master.gm.board[i+1,j].panel;
		BoardPanel BRPanel=bp.master.gm.board[i+1,j-1].panel;
		
		// Each panel's type is reset first, and its durability is set to -1 afterwards.
		Panel.setType(bp.master.gm.panelTypes[GameManager.BASIC],0);	//블록 비주얼 제거 
		BPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC],0);	//블록 비주얼 제거 
		RPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC],0);	//블록 비주얼 제거 
		BRPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC],0);	//블록 비주얼 제거 
		
		Panel.durability=-1;							//블록 제거 
		BPanel.durability=-1;						//블록 제거 
		RPanel.durability=-1;						//블록 제거 
		BRPanel.durability=-1;						//블록 제거 
		yield break;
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
	
	public override bool isStealable( BoardPanel bp ) {
		return false;
	}	
	
	public override bool isFillable( BoardPanel bp ) {
		// This returns true, unlike the jam bottles.
		return true;
	}	
	
	public override bool isSolid( BoardPanel bp ) {
		return true;
	}	
	
	public override void playAudioVisuals( BoardPanel bp ) {
		bp.master.gm.audioScript.playSound(PlayFx.PUMKINDESTROY);
		bp.master.gm.audioScript.playSound(PlayFx.PUMKINDESTROY);
		bp.master.gm.animScript.doAnim( animType.MayorLarge, bp.master.arrayRef[0], bp.master.arrayRef[1]);
	}	
	
	public override void onPanelDestroy( BoardPanel bp ) {
		 // Only the first mission slot whose GameType letter is "g" is counted, and the loop then
		 // breaks.
		 for(int k=0;k<LevelManager.inst.MissionObjectNum; k++){
			if(LevelManager.inst.GameType.Substring(k,1)=="g")
			{ MonoSingleton<GameManager1>.inst.DesEventCount(48,k,bp.master.position); break;}
		 }
	}	
}
