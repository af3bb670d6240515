// Stands in for 2D Toolkit's tk2dSpriteAnimator: which clip plays and from which frame (clips have no frames here).
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public string defaultClipName = "";   // the inspector's default clip, set by the host's builders
	public string currentClipName = "";
	public int currentFrame;
	public bool Playing;

	const float fps = 30f;   // tk2d's default clip rate

	public void Play()
	{
		Play(currentClipName.Length > 0 ? currentClipName : defaultClipName);
	}

	public void Play(string name)
	{
		currentClipName = name;
		currentFrame = 0;
		Playing = true;
	}

	public void PlayFrom(float clipStartTime)
	{
		Play();
		currentFrame = (int)(clipStartTime * fps);
	}

	public void PlayFromFrame(int frame)
	{
		Play();
		currentFrame = frame;
	}

	public void SetFrame(int frame)
	{
		currentFrame = frame;
	}

	public void Stop()
	{
		Playing = false;
	}
}
