/*
 * A plain panel that falls, matches, swaps, refills and can be destroyed, and is not solid. Its
 * lifecycle hooks and audio-visuals are left empty.
 */
using UnityEngine;

public class aTemplate2 : PanelDefinition
{

	public override void onGameStart(Board board)
	{

	}

	public override void onPanelCreate(BoardPanel bp)
	{
		
	}

	public override void onPanelDestroy(BoardPanel bp)
	{
		
	}

	public override void onPlayerMove(BoardPanel bp)
	{
		
	}

	public override void onBoardStabilize(BoardPanel bp)
	{
		
	}

	/// <summary>
	/// Runs the base hit logic, plays its empty audio-visuals and removes one point of durability.
	/// It reports the hit as handled by returning true.
	/// </summary>
	public override bool gotHit(BoardPanel bp)
	{
		base.gotHit(bp);
		playAudioVisuals(bp);
		bp.durability--;
		return true;
	}

	public override bool splashDamage(BoardPanel bp)
	{
		return false;
	}

	public override bool allowsGravity(BoardPanel bp)
	{
		return true;
	}

	public override bool isMatchable(BoardPanel bp)
	{
		return true;
	}

	public override bool isSwitchable(BoardPanel bp)
	{
		return true;
	}

	public override bool isDestructible(BoardPanel bp)
	{
		return true;
	}

	public override bool isStealable(BoardPanel bp)
	{
		return true;
	}

	public override bool isFillable(BoardPanel bp)
	{
		return true;
	}

	/// <summary>
	/// False lets other pieces pass or land in this cell, the opposite of the shooter panels.
	/// </summary>
	public override bool isSolid(BoardPanel bp)
	{
		return false;
	}

	public override void playAudioVisuals(BoardPanel bp)
	{
		
	}
}
