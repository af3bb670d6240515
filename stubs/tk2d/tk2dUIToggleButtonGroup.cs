// Stands in for 2D Toolkit's tk2dUIToggleButtonGroup: which tab of the group is on.
using UnityEngine;

public class tk2dUIToggleButtonGroup : MonoBehaviour
{
	public int SelectedIndex;
}
