/*
 * Builds a 4×4 grid of 16 mission buttons from a template under BOTTOM_OBJECT. Each button is
 * named by its index, so a click can turn the name back into a level number.
 */
using UnityEngine;

public class MissionFrameManager : MonoBehaviour {

	public tk2dSprite ThemeImg;
	
	public GameObject pf_MissionTemplate;
	public GameObject TOP_OBJECT;
	public GameObject BOTTOM_OBJECT;
	
	private tk2dUIItem[]	MissionButton;
	
	void Start() {
		MissionButton = new tk2dUIItem[16];
		for(int i = 0; i < 16; i++){
			GameObject missionObject = Instantiate(pf_MissionTemplate, BOTTOM_OBJECT.transform);
			missionObject.name = i.ToString();
			// Column is i % 4 and row is i / 4, so i = 5 lands at x -6.9 + 4.6 = -2.3 and y 5.7 -
			// 4.6 = 1.1.
			missionObject.transform.localPosition = new Vector3(-6.9f + (i % 4) * 4.6f, 5.7f +(i / 4) * -4.6f, 0.0f);
			missionObject.SetActive(true);
			MissionButton[i] = missionObject.GetComponent<tk2dUIItem>();
			MissionButton[i].OnClickUIItem += MissionClick;
		}
	}	
	void MissionClick(tk2dUIItem _item) {
		Debug.Log("MissionClick : " + _item.name);
		// A cleared theme has nothing left to build, so its grid starts no level.
		if (MonoSingleton<ThemeSystem>.inst.ThemeObjectInfo[MonoSingleton<MainSystem>.inst.pThemeData.ThemeIndex - 1].ClearCheck()) return;
		// Names run from 0 to 15, so button "5" starts Level 6.
		MonoSingleton<MainSystem>.inst.Level = int.Parse(_item.name) + 1;
		MonoSingleton<ThemeSystem>.inst.PreStartPopupOn();
	}	
}
