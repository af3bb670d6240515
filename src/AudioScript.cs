using UnityEngine;

/// <summary>
/// Board sounds: plays the clip of each PlayFx on this object's AudioSource, unless sound effects are
/// off.
/// </summary>
public class AudioScript : MonoBehaviour
{
	public AudioClip[] clips;   // by PlayFx

	public void playSound(PlayFx fx)
	{
		MainSystem main = MonoSingleton<MainSystem>.inst_noneCreate;
		if (main != null && main.isSOUNDFX_OFF) return;
		AudioSource source = GetComponent<AudioSource>();
		int i = (int)fx;
		if (source != null && clips != null && i < clips.Length && clips[i] != null)
			source.PlayOneShot(clips[i]);
	}
}
