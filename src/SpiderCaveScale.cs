/*
 * After a 0.1 s delay, pulses this object's scale toward 0.8 and back with sine easing.
 */
using UnityEngine;

public class SpiderCaveScale : MonoBehaviour {

	// Use this for initialization
	void Start () {

		LeanTween.scale(gameObject, Vector3.one * 0.8f, 0.2f)
			.setLoopPingPong()
			.setRepeat(2)
			.setEase(LeanTweenType.easeOutSine)
			.setUseEstimatedTime(true)
			.setDelay(0.1f);
	}

}
