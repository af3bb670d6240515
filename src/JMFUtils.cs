/// <summary>
/// Shared handles to the board of the running game scene; GameManager sets them when it wakes.
/// </summary>
public static class JMFUtils
{
	public static GameManager gm;
	public static WinningConditions wc;
}
