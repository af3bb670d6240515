/// <summary>
/// Under eTime, the success bonus spends none of the moves left.
/// </summary>
public enum RankMode
{
	eNone,
	eStep,
	eTime,
}
