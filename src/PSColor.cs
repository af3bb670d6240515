/*
 * Uses the same picker messages, but reads and writes the _TintColor property of the particle
 * system renderer's material.
 */
using UnityEngine;
using UnityEngine.UI;

public class PSColor : MonoBehaviour {
	void OnSetColor (Color color) {
		GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor ("_TintColor", color);
	}

	void OnGetColor (ColorPicker picker) {
		picker.NotifyColor (GetComponent<ParticleSystem>().GetComponent<Renderer>().material.GetColor("_TintColor"));
	}
}
