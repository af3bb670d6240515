/// <summary>
/// Level object types of the fire launchers.
/// </summary>
public enum SwitchType
{
	A_FIRE = 17,
	B_FIRE = 18,
	C_FIRE = 19,
	D_FIRE = 20,
	FIRE = 28
}
