// Stands in for RPGTextMesh: a text mesh laid out in a fixed draw area (DrawSize, set like the inspector's).
using UnityEngine;

public class RPGTextMesh : MonoBehaviour
{
	public string Text = "";
	public float Size = 1f;
	public Vector2 DrawSize = new Vector2(1, 1);
	public Font FontType;
	public Material CustomDetailMaterial;
	public bool EnableOutline = true;
	public float WordSpacing;

	// The mesh here is the text itself (the host prints Text), so a rebuild has nothing more to lay out.
	public void RefreshMesh(bool force)
	{
	}
}
