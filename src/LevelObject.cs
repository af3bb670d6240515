/// <summary>
/// Level object types the game looks up by name.
/// </summary>
public enum LevelObject
{
	BOMB = 14
}
