/*
 * Chooses at most one obstacle info card each time this panel is enabled, and only a card not seen
 * before: card N's PlayerPrefs flag "SelectObjectN" is set to 1 and saved as soon as the card is
 * chosen. Priority runs from a "T" in the level's game type (card 20), to the first level-object
 * row whose matching ID maps to an unseen card, to the gear card 30, then the warp card 31. If
 * nothing qualifies, the panel disables itself. Otherwise it shows the card's object, its
 * localized text and its HP count.
 */
using UnityEngine;

public class ObjectInfoManager : MonoBehaviour {

	/// <summary>
	/// Card N sits at index N-1. All 31 are switched off on each enable, so only the chosen card
	/// ends up active, and every slot must be assigned or SetActive throws.
	/// </summary>
	public GameObject[] GimmickList = new GameObject[31]; //order by index

	/// <summary>
	/// Refilled from LevelManager on each enable. When it is null, only the game-type check can
	/// pick a card, because the gear and warp checks sit inside the same null test.
	/// </summary>
	private int[,] levelObjects;
	public GameObject MainObject;
	public GameObject BlackObject;
	public ClampContentText ObjectInfoText;
	public GameObject ObjectHP_Img;
	public ClampContentText ObjectHP_Text;

	/// <summary>
	/// 0 means no card. 1 to 31 is the card number, one more than its index in GimmickList and
	/// GimmickHP.
	/// </summary>
	private int SelectObject;
	/// <summary>
	/// HP shown on each card, indexed like GimmickList (card N at N-1). A 0 entry, as for cards 20,
	/// 30 and 31, hides the HP icon.
	/// </summary>
	private int[] GimmickHP = new int[] {
		3,
		6,
		3,
		9,
		1,
		1,
		1,
		5,
		1,
		0,
		1,
		0,
		5,
		5,
		4,
		4,
		4,
		5,
		6,
		0,
		7,
		4,
		7,
		4,
		7,
		15,
		15,
		3,
		2,
		0,
		0
	};
	void OnEnable(){
		// Reset so a card chosen on an earlier enable is not shown again.
		SelectObject = 0;

		for(int i = 0 ; i < 31 ; i ++){
			GimmickList[i].SetActive(false);
		}

		levelObjects = LevelManager.inst.GetLevelObjectList();
		// Checks one GameType character per mission object. GameType must be at least
		// MissionObjectNum characters long, or Substring throws.
		for(int i = 0 ; i < LevelManager.inst.MissionObjectNum ; i ++)
		{
            if (LevelManager.inst.GameType.Substring(i, 1) == "T")
			{
				// The flag is set before anything is displayed, which is what makes each card
				// appear only once.
				if(PlayerPrefs.GetInt("SelectObject20",0) == 0)
				{
					PlayerPrefs.SetInt("SelectObject20",1);
					PlayerPrefs.Save();
					SelectObject = 20;
				}else
				{
					SelectObject = 0;
				}
				// Only the first "T" counts. If card 20 was already seen, SelectObject stays 0 and
				// the level objects are tried next.
				break;
			}

		}

		// Card 20 outranks every level-object, gear and warp card.
		if(SelectObject != 20)
		{
			if(levelObjects != null)
			{
				// levelObjects.Length / ELEMENT.MAX gives the row count because each row has three
				// columns; column ELEMENT.TYPE holds the obstacle matching ID.
				for(int i = 0 ; i < levelObjects.Length / (int)ELEMENT.MAX ; i ++){
					int _objectMatchingID = levelObjects[i, (int)ELEMENT.TYPE];

					if(levelObjects != null)
					{
						// Several matching IDs share one card (6–8, 17–20, 27–30, 36–39 and so
						// on), and card numbers do not follow ID order. IDs with no case, and 58,
						// leave SelectObject at 0.
						switch(_objectMatchingID)
						{
						case 0:
							if(PlayerPrefs.GetInt("SelectObject1",0) == 0)
							{
								PlayerPrefs.SetInt("SelectObject1",1);
								PlayerPrefs.Save();
								SelectObject = 1;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 1:
							if(PlayerPrefs.GetInt("SelectObject5",0) == 0)
							{
								PlayerPrefs.SetInt("SelectObject5",1);
								PlayerPrefs.Save();
								SelectObject = 5;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 2:
							if(PlayerPrefs.GetInt("SelectObject3",0) == 0)
							{
								PlayerPrefs.SetInt("SelectObject3",1);
								PlayerPrefs.Save();
								SelectObject = 3;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 3:
							if(PlayerPrefs.GetInt("SelectObject6",0) == 0)
							{
								PlayerPrefs.SetInt("SelectObject6",1);
								PlayerPrefs.Save();
								SelectObject = 6;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 4:
							if(PlayerPrefs.GetInt("SelectObject7",0) == 0)
							{
								PlayerPrefs.SetInt("SelectObject7",1);
								PlayerPrefs.Save();
								SelectObject = 7;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 5:
							if(PlayerPrefs.GetInt("SelectObject2",0) == 0)
							{
								PlayerPrefs.SetInt("SelectObject2",1);
								PlayerPrefs.Save();
								SelectObject = 2;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 6:
						case 7:
						case 8:
							if(PlayerPrefs.GetInt("SelectObject8",0) == 0)	//jelly
							{
								PlayerPrefs.SetInt("SelectObject8",1);
								PlayerPrefs.Save();
								SelectObject = 8;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 9:
							if(PlayerPrefs.GetInt("SelectObject9",0) == 0)//fire_wall
							{
								PlayerPrefs.SetInt("SelectObject9",1);
								PlayerPrefs.Save();
								SelectObject = 9;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 10:
						case 11:
							if(PlayerPrefs.GetInt("SelectObject10",0) == 0)//SourBerry,SamSoomBerry
							{
								PlayerPrefs.SetInt("SelectObject10",1);
								PlayerPrefs.Save();
								SelectObject = 10;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 12:
							if(PlayerPrefs.GetInt("SelectObject13",0) == 0)//Candy_Box
							{
								PlayerPrefs.SetInt("SelectObject13",1);
								PlayerPrefs.Save();
								SelectObject = 13;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 14:
							if(PlayerPrefs.GetInt("SelectObject14",0) == 0)//Popcorn
							{
								PlayerPrefs.SetInt("SelectObject14",1);
								PlayerPrefs.Save();
								SelectObject = 14;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 15:
							if(PlayerPrefs.GetInt("SelectObject15",0) == 0)//Glass_Plate
							{
								PlayerPrefs.SetInt("SelectObject15",1);
								PlayerPrefs.Save();
								SelectObject = 15;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 16:
							if(PlayerPrefs.GetInt("SelectObject16",0) == 0)//Torch
							{
								PlayerPrefs.SetInt("SelectObject16",1);
								PlayerPrefs.Save();
								SelectObject = 16;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 17:
						case 18:
						case 19:
						case 20:
							if(PlayerPrefs.GetInt("SelectObject18",0) == 0)//Portal A
							{
								PlayerPrefs.SetInt("SelectObject18",1);
								PlayerPrefs.Save();
								SelectObject = 18;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 21:
							if(PlayerPrefs.GetInt("SelectObject17",0) == 0)//Spiral_Spring_Bottom
							{
								PlayerPrefs.SetInt("SelectObject17",1);
								PlayerPrefs.Save();
								SelectObject = 17;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 27:
						case 28:
						case 29:
						case 30:
							if(PlayerPrefs.GetInt("SelectObject4",0) == 0)//Jam
							{
								PlayerPrefs.SetInt("SelectObject4",1);
								PlayerPrefs.Save();
								SelectObject = 4;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 31:
							if(PlayerPrefs.GetInt("SelectObject11",0) == 0)//Triple_Cream
							{
								PlayerPrefs.SetInt("SelectObject11",1);
								PlayerPrefs.Save();
								SelectObject = 11;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 32:
							if(PlayerPrefs.GetInt("SelectObject12",0) == 0)//Lollipop
							{
								PlayerPrefs.SetInt("SelectObject12",1);
								PlayerPrefs.Save();
								SelectObject = 12;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 33:
							if(PlayerPrefs.GetInt("SelectObject19",0) == 0)//Ice_Block
							{
								PlayerPrefs.SetInt("SelectObject19",1);
								PlayerPrefs.Save();
								SelectObject = 19;
							}else
							{
								SelectObject = 0;
							}
							break;

						case 34:
							if(PlayerPrefs.GetInt("SelectObject21",0) == 0)//Wrap_Candy_Red
							{
								PlayerPrefs.SetInt("SelectObject21",1);
								PlayerPrefs.Save();
								SelectObject = 21;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 35:
							if(PlayerPrefs.GetInt("SelectObject22",0) == 0)//Ice_Cubes
							{
								PlayerPrefs.SetInt("SelectObject22",1);
								PlayerPrefs.Save();
								SelectObject = 22;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 36:
						case 37:
						case 38:
						case 39:
							if(PlayerPrefs.GetInt("SelectObject23",0) == 0)//Hermit_Crab
							{
								PlayerPrefs.SetInt("SelectObject23",1);
								PlayerPrefs.Save();
								SelectObject = 23; 
							}else
							{
								SelectObject = 0;
							}
							break;
						case 40:
							if(PlayerPrefs.GetInt("SelectObject29",0) == 0)//Tornado
							{
								PlayerPrefs.SetInt("SelectObject29",1);
								PlayerPrefs.Save();
								SelectObject = 29;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 41:
							if(PlayerPrefs.GetInt("SelectObject24",0) == 0)//Jellycement
							{
								PlayerPrefs.SetInt("SelectObject24",1);
								PlayerPrefs.Save();
								SelectObject = 24;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 42:
						case 43:
						case 44:
						case 45:
							if(PlayerPrefs.GetInt("SelectObject25",0) == 0)//HoneyComb
							{
								PlayerPrefs.SetInt("SelectObject25",1);
								PlayerPrefs.Save();
								SelectObject = 25;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 47:
						case 48:
						case 49:
						case 50:
							if(PlayerPrefs.GetInt("SelectObject27",0) == 0)//ChoordComb
							{
								PlayerPrefs.SetInt("SelectObject27",1);
								PlayerPrefs.Save();
								SelectObject = 27;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 51:
						case 52:
						case 53:
						case 54:
						case 55:
						case 56:
							if(PlayerPrefs.GetInt("SelectObject28",0) == 0)//Chilled
							{
								PlayerPrefs.SetInt("SelectObject28",1);
								PlayerPrefs.Save();
								SelectObject = 28;
							}else
							{
								SelectObject = 0;
							}
							break;
						case 58:
							break;
						case 60:
						case 61:
						case 62:
						case 63:
							if(PlayerPrefs.GetInt("SelectObject26",0) == 0)//Waffle_Base
							{
								PlayerPrefs.SetInt("SelectObject26",1);
								PlayerPrefs.Save();
								SelectObject = 26;
							}else
							{
								SelectObject = 0;
							}
							break;
						}
					}
					// Stops at the first row that yields an unseen card. A row whose card was
					// already seen resets SelectObject to 0, and the scan continues.
					if(SelectObject != 0)
					{
						break;
					}
				}
				// Gears are checked before warps, so a level with both shows the gear card on that
				// entry and the warp card once the gear card has been seen.
				if(SelectObject == 0)
				{
					// The gear card is offered only when the level has at least one gear position.
					if(LevelManager.inst.GearPosition.Count > 0)
					{
						if(PlayerPrefs.GetInt("SelectObject30",0) == 0)//gear
						{
							PlayerPrefs.SetInt("SelectObject30",1);
							PlayerPrefs.Save();
							SelectObject = 30;
						}else
						{
							SelectObject = 0;
						}
					}
					// WarpPosition is an array that may be null. A null or empty array gives no
					// warp card.
					if(SelectObject == 0 && LevelManager.inst.WarpPosition != null)
					{
						Debug.Log("WarpPosition.Length? : " + LevelManager.inst.WarpPosition.Length);
						if(LevelManager.inst.WarpPosition.Length > 0)
						{
							if(PlayerPrefs.GetInt("SelectObject31",0) == 0)//Warp
							{
								PlayerPrefs.SetInt("SelectObject31",1);
								PlayerPrefs.Save();
								SelectObject = 31;
							}
							else
							{
								SelectObject = 0;
							}
						}
						else
						{
							SelectObject = 0;
						}
					}
				}
			}
		}

		// Nothing qualified, so the panel hides itself instead of showing an empty card.
		if(SelectObject == 0)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			// Example: matching ID 60 maps to card 26. Index 25 activates GimmickList[25], loads
			// text "gimmick_26" and shows "X15" with the HP icon on.
			int _cardIndex = SelectObject - 1;
			// The text key uses the card number, not the zero-based index.
			ObjectInfoText.CheckTextFontSizeChange(MonoSingleton<MainSystem>.inst.pXmlManager.Get_XmlString(string.Format("gimmick_{0}", SelectObject)));
			GimmickList[_cardIndex].SetActive(true);
			ObjectHP_Text.CheckTextFontSizeChange(string.Format("X{0}", GimmickHP[_cardIndex]));
			// A 0 HP entry hides the icon, but the "X0" text is still set.
			if(GimmickHP[_cardIndex] == 0)
				ObjectHP_Img.SetActive(false);
			else
				ObjectHP_Img.SetActive(true);
		}




	}
}
