// Stands in for 2D Toolkit's tk2dUIToggleButton: a button of a toggle group; its on-state object shows while it is on.
using UnityEngine;

public class tk2dUIToggleButton : MonoBehaviour
{
	public GameObject onStateGO;

	public bool IsOn
	{
		set { onStateGO.SetActive(value); }
	}
}
