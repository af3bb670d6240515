/*
 * Shows the quest list: one theme quest per entry of pThemeMission and one score quest per entry
 * of pScoreMission, checked against thresholds of 3000 and 5000. OnEnable builds a cMissionInfo
 * per entry and gives each get button a greyed, claimable or completed look from MainSystem's
 * theme and score flags. RewardCheck is hooked only to claimable buttons. MissionPosSetting then
 * stacks the entries with claimable ones first, then unmet ones, then claimed ones. A claim in
 * RewardCheck grants items through GetItem, sets the quest flag to 1, plays a Spine effect and
 * reorders the list.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

public class MissionSystem : MonoBehaviour {
	public GameObject[]	pThemeMission;
	private cMissionInfo[]	pThemeInfo;
	
	public GameObject[]	pScoreMission;
	private cMissionInfo[]	pScoreInfo;
	
	public Transform tContents;
	
	/// <summary>
	/// Never assigned in this class, so it stays at the float default of 0 and the first entry sits
	/// at Y 0.
	/// </summary>
	private	float fStartPos;
	private	float fDistance = 4.5f;
	private	int iQuestNum;
	
	List<GameObject> PosArrayTop = new List<GameObject>();
	List<GameObject> PosArrayBottom = new List<GameObject>();
	List<GameObject> PosArraySuccess = new List<GameObject>();

	/// <summary>
	/// Thresholds for the two score quests; index i here matches pScoreMission[i] and pScoreQuest
	/// slot i.
	/// </summary>
	int[] iQuestScore = new int[2]{ 3000, 5000 };

	public SkeletonAnimation	SpineParticle;
	
	
	class cMissionInfo{
		public int			iMissionNum;
		public ClampContentText	missionTxt;
		public GameObject	GetButton;
		public tk2dSprite	GetButtonImg;
		public tk2dUIItem	GetButtonItem;
		public GameObject	ComplateObject;
	}
	
	/// <summary>
	/// A zero count skips that reward, so GetItem(3, 0, 3) gives 3 hearts and 3 move-up items and
	/// no shuffle.
	/// </summary>
	public void GetItem(int _heart = 0, int _shuffle = 0, int _moves = 0) {
		if(_heart != 0) {
			HeartSystem.GetHeartUP(_heart);
		}
		if(_shuffle != 0) {
			MonoSingleton<MainSystem>.inst.GetShuffleItem(_shuffle);
		}
		if(_moves != 0) {
			MonoSingleton<MainSystem>.inst.GetMoveUpItem(_moves);
		}
	}
	
	/// <summary>
	/// Needs at least 10 theme entries and 2 score entries, because both loops index by fixed
	/// counts. Slots are numbered in one run across all three groups.
	/// </summary>
	private void MissionPosSetting()
	{
		tContents.localPosition = Vector3.zero;
		iQuestNum = 0;

		PosArrayTop.Clear();
		PosArrayBottom.Clear();
		PosArraySuccess.Clear();

		for(int i=0; i<10; i++)
		{
			// SelectThemeInfo takes a 1-based theme number while pThemeQuest is 0-based, hence
			// i+1. A result of at least 1 makes the theme quest claimable.
			if(MonoSingleton<MainSystem>.inst.SelectThemeInfo(i+1)>=1)
			{
				if (MonoSingleton<MainSystem>.inst.pThemeQuest.Get(i)==0)
				{
					PosArrayTop.Add(pThemeMission[i]);
				}
				else {
					PosArraySuccess.Add(pThemeMission[i]);
				}
			}
			else{
				// For themes not yet cleared, a quest flag of 0 sends the entry to the middle
				// group, and any other value sends it to the bottom group.
				if (MonoSingleton<MainSystem>.inst.pThemeQuest.Get(i)==0)
				{
					PosArrayBottom.Add(pThemeMission[i]);
				}
				else {
					PosArraySuccess.Add(pThemeMission[i]);
				}
			}
		}

		for(int i=0; i<2; i++)
		{
			if(MonoSingleton<MainSystem>.inst.pScoreQuest.Get(i)==0)
			{
				if (MonoSingleton<MainSystem>.inst.MaxScore>=iQuestScore[i])
				{
					PosArrayTop.Add(pScoreMission[i]);
				}
				else {
					PosArrayBottom.Add(pScoreMission[i]);
				}
			}
			else {
				PosArraySuccess.Add(pScoreMission[i]);
			}
		}

		if (PosArrayTop.Count>0)
		{
			for(int i=0; i<PosArrayTop.Count; i++){
				// With fStartPos 0 and fDistance 4.5, the third entry placed (iQuestNum 2) gets Y
				// 0 - 9.0 = -9.0, and every entry gets Z -0.1.
				PosArrayTop[i].transform.localPosition = Vector3.zero.sYZ(fStartPos - (fDistance*iQuestNum), 0.0f - 0.1f);
				iQuestNum++;
			}
		}
		if (PosArrayBottom.Count>0)
		{
			for(int i=0; i<PosArrayBottom.Count; i++){
				PosArrayBottom[i].transform.localPosition = Vector3.zero.sYZ(fStartPos - (fDistance*iQuestNum), 0.0f - 0.1f);
				iQuestNum++;
			}
		}
		if (PosArraySuccess.Count>0)
		{
			for(int i=0; i<PosArraySuccess.Count; i++){
				PosArraySuccess[i].transform.localPosition = Vector3.zero.sYZ(fStartPos - (fDistance*iQuestNum), 0.0f - 0.1f);
				iQuestNum++;
			}
		}
	}
	
	void OnEnable() {
		// Info objects are rebuilt on each enable, so button states follow progress made while the
		// list was hidden.
		pThemeInfo = new cMissionInfo[pThemeMission.Length];
		pScoreInfo = new cMissionInfo[pScoreMission.Length];

		for(int i=0; i< pThemeInfo.Length ; i++) {
			pThemeInfo[i] = new cMissionInfo();
			pThemeInfo[i].iMissionNum = i;
			
			pThemeInfo[i].missionTxt = pThemeMission[i].transform.Find("NUTJOB_TEXT").GetComponent<ClampContentText>();
			pThemeInfo[i].GetButton = pThemeMission[i].transform.Find("GetButton").gameObject;
			pThemeInfo[i].GetButtonImg = pThemeMission[i].transform.Find("GetButton").GetComponent<tk2dSprite>();
			pThemeInfo[i].GetButtonItem = pThemeMission[i].transform.Find("GetButton").GetComponent<tk2dUIItem>();
			pThemeInfo[i].ComplateObject = pThemeMission[i].transform.Find("Complate").gameObject;

			pThemeInfo[i].missionTxt.CheckTextFontSizeChange(string.Format(MonoSingleton<MainSystem>.inst.pXmlManager.Get_XmlString("quest_theme"), i+1));

			// A theme whose SelectThemeInfo is 0 gets the greyed get_0 sprite and no handler, so
			// pressing it claims nothing.
			if(MonoSingleton<MainSystem>.inst.SelectThemeInfo(i+1) == 0) {
				pThemeInfo[i].GetButton.SetActive(true);
				pThemeInfo[i].GetButtonImg.spriteId = pThemeInfo[i].GetButtonImg.GetSpriteIdByName("button_mission_get_0");
				pThemeInfo[i].ComplateObject.SetActive(false);
			} else {
				if (MonoSingleton<MainSystem>.inst.pThemeQuest.Get(i)==0) {
					pThemeInfo[i].GetButton.SetActive(true);
					pThemeInfo[i].ComplateObject.SetActive(false);
					pThemeInfo[i].GetButtonImg.spriteId = pThemeInfo[i].GetButtonImg.GetSpriteIdByName("button_mission_get");
					// Removing before adding keeps exactly one RewardCheck on the button however
					// many times the list is enabled.
					pThemeInfo[i].GetButtonItem.OnReleaseUIItem -= RewardCheck;
					pThemeInfo[i].GetButtonItem.OnReleaseUIItem += RewardCheck;
				}
				else {
					pThemeInfo[i].GetButton.SetActive(false);
					pThemeInfo[i].ComplateObject.SetActive(true);
				}
			}
		}
		for(int i=0; i< pScoreInfo.Length ; i++) {
			pScoreInfo[i] = new cMissionInfo();
			pScoreInfo[i].iMissionNum = i;
			pScoreInfo[i].missionTxt = pScoreMission[i].transform.Find("NUTJOB_TEXT").GetComponent<ClampContentText>();

			pScoreInfo[i].GetButton = pScoreMission[i].transform.Find("GetButton").gameObject;
			pScoreInfo[i].GetButtonImg = pScoreMission[i].transform.Find("GetButton").GetComponent<tk2dSprite>();
			pScoreInfo[i].GetButtonItem = pScoreMission[i].transform.Find("GetButton").GetComponent<tk2dUIItem>();
			pScoreInfo[i].ComplateObject = pScoreMission[i].transform.Find("Complate").gameObject;

			// The score quest text fills the XML format string with its threshold, for example
			// 3000 for index 0.
			pScoreInfo[i].missionTxt.CheckTextFontSizeChange(string.Format(MonoSingleton<MainSystem>.inst.pXmlManager.Get_XmlString("quest_score"), iQuestScore[i]));
			
			if(MonoSingleton<MainSystem>.inst.pScoreQuest.Get(i) == 0) {
				if (MonoSingleton<MainSystem>.inst.MaxScore>=iQuestScore[i]) {
					pScoreInfo[i].GetButton.SetActive(true);
					pScoreInfo[i].ComplateObject.SetActive(false);
					pScoreInfo[i].GetButtonImg.spriteId = pScoreInfo[i].GetButtonImg.GetSpriteIdByName("button_mission_get");
					pScoreInfo[i].GetButtonItem.OnReleaseUIItem -= RewardCheck;
					pScoreInfo[i].GetButtonItem.OnReleaseUIItem += RewardCheck;
				} else {
					pScoreInfo[i].GetButton.SetActive(true);
					pScoreInfo[i].ComplateObject.SetActive(false);
					pScoreInfo[i].GetButtonImg.spriteId = pScoreInfo[i].GetButtonImg.GetSpriteIdByName("button_mission_get_0");
				}
			} else {
				pScoreInfo[i].GetButton.SetActive(false);
				pScoreInfo[i].ComplateObject.SetActive(true);
			}
		}

		MissionPosSetting();
	}
	
	private	void RewardCheck(tk2dUIItem _item){
		// The released button is matched by reference, theme buttons first. The index of the match
		// picks the reward row and the flag slot to set.
		for(int j = 0 ; j < pThemeInfo.Length ; j++){
			if(_item == pThemeInfo[j].GetButtonItem) {
				switch(j) {
					// Each theme reward gives 3 each of two of the three items, and the pair
					// rotates from theme to theme.
					case 0 : GetItem(3, 3, 0); 	break;
					case 1 : GetItem(3, 0, 3 ); break;
					case 2 : GetItem(0, 3, 3); 	break;
					case 3 : GetItem(3, 0, 3); 	break;
					case 4 : GetItem(0, 3, 3); 	break;
					case 5 : GetItem(3, 3, 0); 	break;
					case 6 : GetItem(3, 0, 3); 	break;
					case 7 : GetItem(0, 3, 3); 	break;
					case 8 : GetItem(3, 3, 0); 	break;
					case 9 : GetItem(3, 0, 3); 	break;
				}
				MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
				pThemeInfo[j].GetButton.SetActive(false);
				pThemeInfo[j].ComplateObject.SetActive(true);
				MonoSingleton<MainSystem>.inst.pThemeQuest.Set(j, 1);
				SpineParticle.transform.position = pThemeInfo[j].GetButton.transform.position.pZ(-5.0f);
				SpineParticle.gameObject.SetActive(true);
				SpineParticle.state.SetAnimation(0, "animation", false);
				// Cancelling first restarts the 3.7 s hide timer from the newest claim, so an
				// earlier timer cannot hide the effect early.
				CancelInvoke("HideSpineParticle");
				Invoke("HideSpineParticle", 3.7f);
				MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.Gift);
				// Reordering after the flag is set moves the claimed entry into the completed
				// group at the end.
				MissionPosSetting();
				PlayerPrefs.SetInt("QuestCompleteNum", MonoSingleton<MainSystem>.inst.QuestCompleteNum);   
				PlayerPrefs.Save();
				return;
			}
		}
		for(int j = 0 ; j < pScoreInfo.Length ; j++){
			if(_item == pScoreInfo[j].GetButtonItem) {
				switch(j) {
					// Each score quest gives 2 hearts.
					case 0 : GetItem(2, 0, 0); 	break;
					case 1 : GetItem(2, 0, 0); break;
					case 2 : GetItem(2, 0, 0); 	break;
					case 3 : GetItem(2, 0, 0); 	break;
					case 4 : GetItem(2, 0, 0); 	break;
				}
				MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
				pScoreInfo[j].GetButton.SetActive(false);
				pScoreInfo[j].ComplateObject.SetActive(true);
				MonoSingleton<MainSystem>.inst.pScoreQuest.Set(j, 1);
				SpineParticle.transform.position = pScoreInfo[j].GetButton.transform.position.pZ(-5.0f);
				SpineParticle.gameObject.SetActive(true);
				SpineParticle.state.SetAnimation(0, "animation", false);
				MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.Gift);
				CancelInvoke("HideSpineParticle");
				Invoke("HideSpineParticle", 3.7f);
				MissionPosSetting();
				return;
			}
		}
	}
	
	private void HideSpineParticle() {
		SpineParticle.gameObject.SetActive(false);
	}
}
