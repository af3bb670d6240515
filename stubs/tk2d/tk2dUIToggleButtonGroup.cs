// Stands in for 2D Toolkit's tk2dUIToggleButtonGroup: the toggle buttons (tabs) of which one is on. Setting
// SelectedIndex turns that one on and the others off; tapping a button selects it.
using UnityEngine;

public class tk2dUIToggleButtonGroup : MonoBehaviour
{
	public tk2dUIToggleButton[] toggleBtns;
	int selectedIndex;

	public int SelectedIndex
	{
		get { return selectedIndex; }
		set
		{
			selectedIndex = value;
			for (int i = 0; i < toggleBtns.Length; i++)
				toggleBtns[i].IsOn = i == value;
		}
	}

	void Awake()
	{
		for (int i = 0; i < toggleBtns.Length; i++)
		{
			int index = i;
			toggleBtns[i].GetComponent<tk2dUIItem>().OnClick += () => SelectedIndex = index;
		}
	}
}
