/*
 * On enable, waits 0.2 s, tweens the scale for 0.4 s, then snaps to a uniform 1.1 scale.
 */
using UnityEngine;

public class CheeseEvent : MonoBehaviour {
	void OnEnable () {
		LeanTween.scale ( gameObject , Extensions.sXY ( Vector3.one , 2.2f , 2.2f ) , 0.4f ).setEase ( LeanTweenType.linear ).setOnComplete ( CheeseSize ).setDelay ( 0.2f );
	}

	void CheeseSize () {
		transform.localScale = Vector3.one * 1.1f;
	}
}
