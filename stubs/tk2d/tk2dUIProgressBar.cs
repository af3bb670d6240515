// Stands in for 2D Toolkit's tk2dUIProgressBar (Pos is this game's own addition: a flag it sets on its gauges).
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
	float percent;
	public bool Pos;

	// Kept within 0..1, as tk2d does.
	public float Value
	{
		get { return percent; }
		set { percent = value < 0 ? 0 : value > 1 ? 1 : value; }
	}
}
