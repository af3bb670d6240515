/*
 * Start gathers color pickers (from the scene when loadFromScene is set) and sorts them by
 * drawOrder from highest to lowest. It writes that order back into the array and turns on
 * useExternalDrawer for each picker. OnGUI then draws every picker in that order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DrawGUIOrderColorPicker : MonoBehaviour {
	public ColorPicker[] colorPicker;

	public bool loadFromScene = true;

	private List<ColorPicker> mColorPickerList;

	void Start () {
		if (loadFromScene) {
			colorPicker = FindObjectsOfType<ColorPicker>();
		}
		mColorPickerList = new List<ColorPicker> ();
		mColorPickerList.AddRange (colorPicker);
		mColorPickerList = mColorPickerList.OrderBy (item => item.drawOrder).ToList ();
		mColorPickerList.Reverse ();
		mColorPickerList.CopyTo(colorPicker);

		foreach (var picker in mColorPickerList) {
			picker.useExternalDrawer = true;
		}
	}

	void OnGUI () {
		foreach (var picker in mColorPickerList) {
			picker._DrawGUI ();
		}
	}

}
