// Stands in for 2D Toolkit's tk2dTextMesh.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	public void SetText(string value)
	{
		text = value;
	}
}
