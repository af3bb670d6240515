using UnityEngine;

public class NoMatchItem : MonoBehaviour {

	public GameObject TextBoard;
	public GameObject Text;

	void OnEnable() {
		// The sound plays after 0.3s, matching the board's 0.3s slide; the text then slides in
		// with the same delay.
		LeanTween.moveLocalY(TextBoard, 1.5f, 0.3f).setEase(LeanTweenType.linear);
		
		Invoke("AudioPlay", 0.3f);

		Text.transform.localPosition = Text.transform.localPosition.sY(1.0f);
		LeanTween.moveLocalX (Text, 0, 0.3f).setEase (LeanTweenType.easeOutBack).setDelay (0.3f);
	}

	private void AudioPlay() {
		if (!MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF) {
			GetComponent<AudioSource> ().PlayOneShot (GetComponent<AudioSource> ().clip);
		}
	}

}
