/*
 * Lets a color picker read and set this renderer's color. OnSetColor assigns a new material copied
 * from the shared one with the given color, and OnGetColor reports the current color back.
 */
using UnityEngine;

public class ObjectColor : MonoBehaviour {
	Material madeMaterial;
	void OnSetColor (Color color) {
		var material = new Material (GetComponent<Renderer>().sharedMaterial);
		material.color = color;
        GetComponent<Renderer>().material = material;
		// The material created on the previous call is destroyed once it is replaced, so only one
		// created material stays alive.
		if (madeMaterial != null) Destroy (madeMaterial);
		madeMaterial = material;
    }

	void OnGetColor (ColorPicker picker) {
		picker.NotifyColor (GetComponent<Renderer>().material.color);
	}
}
