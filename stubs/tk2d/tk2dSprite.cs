// Stands in for 2D Toolkit's tk2dSprite and its sprite collection (names only: the art is left out).
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	// The host's builders fill Collection.spriteNames (sprites of one collection may share the object).
	public tk2dSpriteCollectionData Collection = new tk2dSpriteCollectionData();
	public int spriteId;
	public Color color = Color.white;

	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			var names = Collection.spriteNames;
			return new tk2dSpriteDefinition { name = spriteId >= 0 && spriteId < names.Count ? names[spriteId] : "" };
		}
	}

	public int GetSpriteIdByName(string name)
	{
		return Collection.GetSpriteIdByName(name, -1);
	}
}

public class tk2dSpriteCollectionData
{
	public List<string> spriteNames = new List<string>();

	public int GetSpriteIdByName(string name, int defaultValue)
	{
		int id = spriteNames.IndexOf(name);
		return id < 0 ? defaultValue : id;
	}
}

public class tk2dSpriteDefinition
{
	public string name;
}
