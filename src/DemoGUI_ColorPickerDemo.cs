/*
 * Each GUI pass draws two fixed text labels, 180 pixels wide, near the top-right screen corner,
 * using a copy of the skin's label style set to size 12.
 */
using UnityEngine;

public class DemoGUI_ColorPickerDemo : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnGUI () {
		var style = new GUIStyle ( GUI.skin.label );
		style.fontSize = 12;
		GUI.Label ( new Rect ( Screen.width - 180, 10, 180, 80 ), "Copyright (C) Jane Example", style  );
		GUI.Label ( new Rect ( Screen.width - 180, 30, 180, 80 ), "Website http://colorpicker.example", style  );
	}
}
