/*
 * On enable, switches the tk2d sprite to its name plus _zh_cn if that sprite exists, else to its
 * name plus _zh. If neither exists, it logs and leaves the sprite unchanged.
 */
using UnityEngine;

public class TextImageChanger : MonoBehaviour
{
	void OnEnable()
	{
		tk2dSprite Image = GetComponent<tk2dSprite>();
		if (Image != null)
		{
			string spriteName = Image.CurrentSprite.name;
			spriteName += "_zh_cn";
			int iSpriteIndex_ = Image.Collection.GetSpriteIdByName(spriteName, -1);
			if (iSpriteIndex_ == -1)
			{
				spriteName = Image.CurrentSprite.name + "_zh";
			}
			// Checks whichever name is now chosen; after a hit on the first lookup, this repeats
			// that lookup.
			iSpriteIndex_ = Image.Collection.GetSpriteIdByName(spriteName, -1);
			if (iSpriteIndex_ == -1)
			{
				GalsafenDebug.Log(string.Format("[{0}] can't find sprite [{1}]", Image.gameObject.name, spriteName));
				return;
			}
			Image.spriteId = Image.GetSpriteIdByName(spriteName);
		}
	}
}
