/// <summary>
/// Interface sound effects (AudioSystem.AudioPlayer).
/// </summary>
public enum SoundFx
{
	CLICK, FireWork, CircleFirework, PaperFirework, PaperFirework2, Gift, EXIT, BOMB
}
