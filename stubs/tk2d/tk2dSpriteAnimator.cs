// Stands in for 2D Toolkit's tk2dSpriteAnimator: which clip plays (clips have no frames here).
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public string defaultClipName = "";   // the inspector's default clip, set by the host's builders
	public string currentClipName = "";

	public void Play()
	{
		Play(currentClipName.Length > 0 ? currentClipName : defaultClipName);
	}

	public void Play(string name)
	{
		currentClipName = name;
	}

	public void PlayFrom(float clipStartTime)
	{
		Play();
	}

	public void PlayFromFrame(int frame)
	{
		Play();
	}

	public void SetFrame(int frame)
	{
	}

	public void Stop()
	{
	}
}
