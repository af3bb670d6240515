// Stands in for SysFontText (Unity SysFont): a text drawn with the phone's system font.
using UnityEngine;

public class SysFontText : MonoBehaviour
{
	public string Text = "";
	public int FontSize = 16;
}
