/*
 * Defines two board elements that report to level missions. A cave panel loses durability on each
 * splash, and when it breaks it turns itself and any adjacent basic panels into web panels. A dust
 * piece registers with the win conditions and reports mission events when it is destroyed. Both
 * pick mission slots by reading single characters of LevelManager.inst.GameType and update
 * counters on the GameManager1 singleton.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

// Create a panel definition.
[AddComponentMenu("JMF/Panels/SpiderCavePanel")]
public class SpiderCavePanel : PanelDefinition {

	// Do splash immediately.
	public override bool splashDamage(BoardPanel bp){	
		// Reduce durability.
		bp.durability--;
		// Sound and animation play on every hit, not only on the one that breaks the panel.
		playAudioVisuals(bp);
		// If it's broken, change the type.
		if (bp.durability == -1) {
			// Raised here and lowered again at the end of the block, so the count only changes
			// while the conversion runs.
			MonoSingleton<GameManager1> .inst.gm.SpecialGimmickCount++;

			// Only the first slot marked "%" gets event 96 at this panel's position.
			for (int slot = 0; slot < LevelManager.inst.MissionObjectNum; slot++) {
				if (LevelManager.inst.GameType.Substring (slot, 1) == "%") {
					MonoSingleton<GameManager1> .inst.DesEventCount (96, slot, bp.master.position);
					break;
				}
			}

			int x = bp.master.arrayRef [0];
			int y = bp.master.arrayRef [1];

			// Scans the 3x3 block centred on the cave; j offsets the column and i offsets the row.
			for(int j = -1; j <2; j++)
			{
				for(int i =-1; i <2; i++)
				{
					   // Skips neighbours that are off the board, so a cave in a corner checks
					   // only 4 cells.
					   if(x + j < 0 || x + j >= bp.master.gm.boardWidth) continue;
					    if(y + i < 0 || y + i >=  bp.master.gm.boardHeight) continue;

					if( bp.master.gm.board[x+j, y+i].panel.pnd is BasicPanel ){
						bp.master.gm.board[x+j, y+i].panel.setType(bp.master.gm.panelTypes[GameManager.WEB], 0);

						if (LevelManager.inst.GameType.Contains ("W")) {
							// Slot indices are hard-coded up to 3, so Substring needs GameType to
							// be at least as long as the first "W" position plus one. Each
							// converted neighbour adds one to the first "W" slot.
							for (int slot = 0; slot < 4; slot++) {
								if (LevelManager.inst.GameType.Substring (slot, 1) == "W") {

									//試合の所
									LevelManager.inst.MissionMatchCount [slot]++;
									MonoSingleton<GameManager1> .inst.MissionCount1 [slot]++;
									break;
								}
							}
						}
					}
				}
			}

			// One more count for the cave itself, so a cave with three basic neighbours adds 4 to
			// the "W" slot.
			if (LevelManager.inst.GameType.Contains ("W")) {
				for (int slot = 0; slot < 4; slot++) {
					if (LevelManager.inst.GameType.Substring (slot, 1) == "W") {

						//試合の所
						LevelManager.inst.MissionMatchCount [slot]++;
						MonoSingleton<GameManager1> .inst.MissionCount1 [slot]++;
						break;
					}
				}
			}

			// The cave becomes a web at level 0 only after its neighbours are converted.
			bp.setType (bp.master.gm.panelTypes [GameManager.WEB], 0);

			MonoSingleton<GameManager1> .inst.gm.SpecialGimmickCount--;
		
		}
		// Reports the splash as handled whether or not the panel broke.
		return true;
		
	}
	
	
	// Doesn't fall.
	public override bool allowsGravity(BoardPanel bp){
		return false;
	}
	
	// Can't be directly matched.
	public override bool isMatchable(BoardPanel bp){
		return false;
	}
	
	// Can't be dragged.
	public override bool isSwitchable(BoardPanel bp){
		return false;
	}
	
	// Can't be destroyed. It must be damaged.
	public override bool isDestructible(BoardPanel bp){
		return false;
	}
	
	// Can't be stolen.
	public override bool isStealable(BoardPanel bp){
		return false;
	}
	
	// Pieces can't fall into this.
	public override bool isFillable(BoardPanel bp){
		return false;
	}
	
	// Pieces can't go through this panel.
	public override bool isSolid(BoardPanel bp){
		return true;
	}

	// --- Splash ---
	public override void playAudioVisuals(BoardPanel bp){
		bp.master.gm.audioScript.playSound(PlayFx.LOCKP);
		bp.master.gm.animScript.doAnim(animType.LOCKHIT, bp.master.arrayRef[0], bp.master.arrayRef[1]);
	}

	/// <summary>
	/// Does the same web spread as the break in splashDamage, with a moving web object per
	/// neighbour, but it increments only MissionMatchCount.
	/// </summary>
	private void WebInstance(BoardPanel bp)
	{
		int x = bp.master.arrayRef [0];
		int y = bp.master.arrayRef [1];
		// The flag is cleared again at the end of this method, which is before any tween callbacks
		// run.
		bp.master.gm.isCheckingPossibleMoves = true; 
		for(int j = -1; j <2; j++)
		{
			for(int i =-1; i <2; i++)
			{


				if(x + j < 0 || x + j >= bp.master.gm.boardWidth) continue;
				if(y + i < 0 || y + i >=  bp.master.gm.boardHeight) continue;
				// A fresh web object is requested for every in-bounds cell. When none is returned,
				// the else branch converts the cell at once.
				var WebObject = bp.master.gm.animScript.GetWebObject();
				if (WebObject != null) {
					if( bp.master.gm.board[x+j, y+i].panel.pnd is BasicPanel ){
						
						WebObject.transform.position = bp.master.gm.board[x,y].position; 
						WebObject.SetActive(true);

						// Moves the object from the cave to the neighbour over 0.2 seconds at z
						// -10. The conversion waits until the move completes.
						LeanTween.move(WebObject, bp.master.gm.board[x+j, y+i].position.pZ(-10), 0.2f).setOnComplete(
							()=>{
								// Each completed tween rescans the whole 3x3 block, not just its
								// own target cell.
								for(int j2 = -1; j2 <2; j2++)
								{
									for(int i2 =-1; i2 <2; i2++)
									{
										if(x + j2 < 0 || x + j2 >= bp.master.gm.boardWidth) continue;
										if(y + i2 < 0 || y + i2 >=  bp.master.gm.boardHeight) continue;

										if( bp.master.gm.board[x+j2, y+i2].panel.pnd is BasicPanel ){
											bp.master.gm.board[x+j2, y+i2].panel.setType(bp.master.gm.panelTypes[GameManager.WEB], 0);
											if (LevelManager.inst.GameType.Contains ("W")) {
												for (int slot = 0; slot < 4; slot++) {
													if (LevelManager.inst.GameType.Substring (slot, 1) == "W") {

														//試合の所
														LevelManager.inst.MissionMatchCount [slot]++;
														break;
													}
												}
											}
										}
									}
								}
								WebObject.SetActive(false);
							}
						);
					}
				}else{
					if (bp.master.gm.board [x + j, y + i].panel.pnd is BasicPanel) {
						bp.master.gm.board [x + j, y + i].panel.setType (bp.master.gm.panelTypes [GameManager.WEB], 0);
						if (LevelManager.inst.GameType.Contains ("W")) {
							for (int slot = 0; slot < 4; slot++) {
								if (LevelManager.inst.GameType.Substring (slot, 1) == "W") {

									//試合の所
									LevelManager.inst.MissionMatchCount [slot]++;
									break;
								}
							}
						}
					}
				}
			}
		}

		// The cave is converted immediately, ahead of any pending tween callbacks.
		bp.setType (bp.master.gm.panelTypes [GameManager.WEB], 0);
		bp.master.gm.isCheckingPossibleMoves = false; 

		if (LevelManager.inst.GameType.Contains ("W")) {
			for (int slot = 0; slot < 4; slot++) {
				if (LevelManager.inst.GameType.Substring (slot, 1) == "W") {

					//試合の所
					LevelManager.inst.MissionMatchCount [slot]++;
					break;
				}
			}
		}
	}

}

// Create a piece definition.
[AddComponentMenu("JMF/Pieces/DustPiece")]
public class DustPiece : PieceDefinition 
{

	private WinningConditions wc { get { return JMFUtils.wc; } }

	// Nothing.
	public override PieceDefinition chanceToSpawnThis(int x, int y){
		return null;
	}

	public override void onPieceCreated(GamePiece gp)
	{
		// Only pieces in slot 0 are added to treasureList3.
		if(gp.slotNum == 0)
			wc.treasureList3.Add(gp);
	}

	public override void onPieceDestroyed(GamePiece gp)
	{
		// Unlike the cave's "%" search, this loop does not stop at a match: every slot marked "D"
		// gets event 60 and a DesCount1 increment.
		for (int i = 0; i < LevelManager.inst.MissionObjectNum; i++) {
			if (LevelManager.inst.GameType.Substring (i, 1) == "D") {

				MonoSingleton<GameManager1> .inst.DesEventCount (60, i, gp.master.position);
				MonoSingleton<GameManager1> .inst.DesCount1 [i]++;

			}
		}

		gm.audioScript.playSound(PlayFx.TREASURECOLLECTED);
		gm.animScript.doAnim(animType.TREASURECOLLECTED, gp.master.arrayRef[0], gp.master.arrayRef[1]);
	}

	public override void SelfPower (int[] pos)
	{
	
	}


	// This is called when this piece is part of a scorable and is about to shatter.
	public override bool performPower(int[] arrayRef){
		// Dust has no power of its own.
		return false;
	}

	// This is called when this piece is part of a scorable and is about to shatter with
	// another piece.
	public override bool powerMatched(int posX1, int posY1, int posX2, int posY2, bool execute, 
									PieceDefinition thisPd, PieceDefinition otherPd){
		return false;
	}
	
	// This piece never satisfies a match condition.
	public override bool matchConditions(	int xPos, int yPos, 
		List<Board> linkedCubesX, List<Board> linkedCubesY)						{
		// Dust never forms a match.
		return false;
	}
}
