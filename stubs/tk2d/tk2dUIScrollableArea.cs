// Stands in for 2D Toolkit's tk2dUIScrollableArea (no swiping here: the velocity only changes when set).
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	public float ContentLength;
	public float SwipeCurrentVelocity;
}
