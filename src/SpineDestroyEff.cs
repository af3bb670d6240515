/*
 * On each enable, plays the AudioSource if there is one and sound effects are on, then hides the
 * object after delayTime seconds.
 */
using UnityEngine;
using System.Collections;

public class SpineDestroyEff : MonoBehaviour {

	public float delayTime = 0.5f;
	void OnEnable()
	{
		StartCoroutine ("Action");
	}

	IEnumerator Action()
	{
		if (GetComponent<AudioSource> () != null && !MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF) {
			GetComponent<AudioSource> ().Play ();
		}
		yield return new WaitForSeconds (delayTime);
		this.gameObject.SetActive (false);
	}
}
