/// <summary>
/// Stage of the end of a level: INIT while playing, then the ending starts, runs its event and ends.
/// </summary>
public enum EndState
{
	INIT, EndingStart, EndingEvent, EndingEnd
}
