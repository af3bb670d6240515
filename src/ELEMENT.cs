/// <summary>
/// Columns of a LevelManager level object row {type, x, y}.
/// </summary>
public enum ELEMENT
{
	TYPE = 0,
	MAX = 3,
}
