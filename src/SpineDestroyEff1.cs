/*
 * On each enable, plays the sound unless effects are off, runs the Spine animation "papa001" once,
 * then after delayTime clears the tracks and hides the object.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class SpineDestroyEff1 : MonoBehaviour {
	SkeletonAnimation SpineEff;

	public float delayTime = 0.5f;
	void Awake()
	{
		SpineEff = this.GetComponent<SkeletonAnimation> ();
	}

	void OnEnable()
	{
		StartCoroutine ("Action");
	}

	IEnumerator Action()
	{
		// Unlike SpineDestroyEff there is no null check here, so this object needs an AudioSource.
		if (!MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF) {
			GetComponent<AudioSource> ().Play ();
		}
		SpineEff.state.SetAnimation (0, "papa001", false);
		yield return new WaitForSeconds (delayTime);
		SpineEff.state.ClearTracks ();
		this.gameObject.SetActive (false);
	}
}
