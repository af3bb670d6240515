/*
 * Flips a turn-direction indicator between horizontal and vertical. TurnChange toggles the
 * direction, plays its sound, pulses the arrow and gauge, and rotates the arrow 90 degrees; Init
 * then snaps scale and angle to exact values. Setting isDamage beforehand skips one flip.
 */
using UnityEngine;

public class TurnPanelManager : MonoBehaviour {

	public bool isDamage;
	public GameObject TurnObject;
	private GameObject GaugeImgObject;

	public bool isHorizontal = true;

	void Awake() {

		if (TurnObject == null && transform.Find("Turn") != null) {
			TurnObject = transform.Find("Turn").gameObject;
		}

		if (transform.Find("Gauge") != null) {
			GaugeImgObject = transform.Find("Gauge").gameObject;
		}

		isDamage = false;
		isHorizontal = true;
	}

	public void TurnChange() { //레디가 끝나고 나면 Direction 바꾸기
		if(!isDamage) {
			if(isHorizontal) {
				isHorizontal = false;
			} else {
				isHorizontal = true;
			}
				

			if (!MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF) {
				GetComponent<AudioSource> ().Play ();
			}

			//회전시
			LeanTween.scale(TurnObject, Vector3.one * 1.2f, 0.1f).setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true).setRepeat(2).setLoopPingPong();
			LeanTween.scale(GaugeImgObject, Vector3.one * 1.2f, 0.1f).setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true).setRepeat(2).setLoopPingPong();
			LeanTween.rotateAroundLocal(TurnObject, Vector3.back, 90, 0.3f).setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true).setOnComplete(Init);

		}

		// Reset on every call, so a damage flag suppresses exactly one TurnChange.
		isDamage = false;

	}

	private void Init() { //턴방향 손으로 돌리기

		TurnObject.transform.localScale = Vector3.one;
		GaugeImgObject.transform.localScale = Vector3.one;

		// The tween's end angle is overwritten: horizontal becomes 0 degrees and vertical 90,
		// whatever rotation has built up.
		if(isHorizontal) {
			TurnObject.transform.localEulerAngles = Vector3.zero;
		} else {
			TurnObject.transform.localEulerAngles = new Vector3(0, 0, 90);
		}
	}


}
