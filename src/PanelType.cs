/// <summary>
/// Goal sprite ids passed to GameManager1.DesEventCount.
/// </summary>
public static class PanelType
{
	public const int MOUSE_PANEL = 77;
}
