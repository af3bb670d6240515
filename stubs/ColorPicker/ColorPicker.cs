// Stands in for the ColorPicker asset: an on-screen picker showing the colour it holds.
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
	public bool useExternalDrawer;
	public int drawOrder;
	Color setColor = Color.white;

	void OnGUI()
	{
		if (!useExternalDrawer) _DrawGUI();
	}

	// No palette texture here: the picker shows the colour it holds.
	public void _DrawGUI()
	{
		GUI.Label(new Rect(0, 0, 200, 20), "color picker: " + setColor, GUI.skin.label);
	}

	public void NotifyColor(Color color)
	{
		setColor = color;
	}
}
