// Stands in for the ColorPicker asset: an on-screen picker that tells its receiver object the colour chosen.
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
	public GameObject receiver;   // gets OnSetColor(Color); at start it is asked OnGetColor(ColorPicker) for its colour
	public bool useExternalDrawer;
	public int drawOrder;
	Color setColor = Color.white;

	void Start()
	{
		if (receiver != null) Messages.Send(receiver, "OnGetColor", this);
	}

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
		if (receiver != null) Messages.Send(receiver, "OnSetColor", color);
	}
}
