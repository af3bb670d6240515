/*
 * Shows the icon for a collected item by switching a tk2d sprite to the frame mapped from an item
 * number. Nothing changes when the sprite is unassigned or the number is outside 0 to 7.
 */
using UnityEngine;

public class GetItemEffect : MonoBehaviour {

	public tk2dSprite ItemSprite;

	public void Setting(int itemNumber) {
		if (ItemSprite != null) {
			// Numbers and frame names do not run in the same order: 1 maps to bbb0004 while 3 maps
			// to bbb0002.
			switch (itemNumber) {

			//먼지털이
			case 0:
				ItemSprite.spriteId = ItemSprite.GetSpriteIdByName("bbb0001");
				break;

				//에코백
			case 1:
				ItemSprite.spriteId = ItemSprite.GetSpriteIdByName("bbb0004");
				break;

				//파워드릴
			case 2:
				ItemSprite.spriteId = ItemSprite.GetSpriteIdByName("bbb0005");
				break;

				//방독면
			case 3:
				ItemSprite.spriteId = ItemSprite.GetSpriteIdByName("bbb0002");
				break;

				//밧줄
			case 4:
				ItemSprite.spriteId = ItemSprite.GetSpriteIdByName("bbb0003");
				break;

				//망치
			case 5:
				ItemSprite.spriteId = ItemSprite.GetSpriteIdByName("bbb0006");
				break;

				//열쇠
			case 6:
				ItemSprite.spriteId = ItemSprite.GetSpriteIdByName("bbb0007");
				break;

				//노다지곡괭이
			case 7:
				ItemSprite.spriteId = ItemSprite.GetSpriteIdByName("bbb0008");
				break;
			}
		}
	}
}
