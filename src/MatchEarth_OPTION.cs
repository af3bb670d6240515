/*
 * Wires the buttons of an options bar. Awake finds each child by name, hooks its tk2dUIItem click
 * to a handler, and sets the sound toggles from the settings held by MainSystem. Most handlers
 * play a click sound and pass the request on to MainSystem, GameManager1 or an outside link.
 * OptionClick opens and closes the PAUSE panel, which holds the optional buttons. On enable the
 * panel is handed to MainSystem and the daily quest notice is refreshed, so a quest ready to claim
 * shows a spinning mark until the daily button is pressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using CustomRichText;


public class MatchEarth_OPTION : MonoBehaviour {

	GameObject SHOP;	
	tk2dUIItem SHOP_ITEM;
	GameObject DAILY;	
	tk2dUIItem DAILY_ITEM;
	tk2dUIItem DAILY_TUTO;
	GameObject DAILY_NOTI;
	GameObject DAILY_MARK;
	GameObject ACHIEVEMENT;
	tk2dUIItem ACHIEVEMENT_ITEM;
	GameObject RANK;
	tk2dUIItem RANK_ITEM;
	GameObject OPTION;		
	tk2dUIItem OPTION_ITEM;
	GameObject PAUSE;		
	tk2dUIItem PAUSE_ITEM;
	
	GameObject BGM;		
	tk2dSprite BGM_IMG;
	tk2dUIItem BGM_ITEM;
	GameObject SOUNDFX;		
	tk2dSprite SOUNDFX_IMG;
	tk2dUIItem SOUNDFX_ITEM;
	public AudioSource BGM_AudioSource;
	/// <summary>
	/// Open state of the PAUSE panel, flipped by OptionClick; it is kept here rather than read from
	/// the panel's active flag.
	/// </summary>
	bool _isPause = false; 
	
	GameObject CREDITS;
	tk2dUIItem CREDITS_ITEM;
	GameObject EXIT;		
	tk2dUIItem EXIT_ITEM;	
	GameObject LOBBY;		
	tk2dUIItem LOBBY_ITEM;	
	GameObject FACEBOOK;
	tk2dUIItem FACEBOOK_ITEM;
	GameObject TESTLEVEL;	
	tk2dUIItem TEST_ITEM;
	GameObject INIT;		
	tk2dUIItem INIT_ITEM;	
	GameObject MOREAPPS;
	tk2dUIItem MOREAPPS_ITEM;
	
	void OnEnable(){
		// Unity runs Awake before OnEnable, so PAUSE is already found when it is handed to
		// MainSystem here.
		MonoSingleton<MainSystem>.inst.OptionPause = PAUSE;
		QuestTuto();
	}
	/// <summary>
	/// Does nothing unless MainSystem reports a quest to claim. Then it shows the notice and spins
	/// the mark, and shows the tutorial hint only in GameScene while QUEST_TUTO is still 0 or was
	/// never stored.
	/// </summary>
	public void QuestTuto() {
		if(MonoSingleton<MainSystem>.inst.QuestCheck()) {
			if(Application.loadedLevelName == "GameScene"
				&& PlayerPrefs.GetInt("QUEST_TUTO",0) == 0) {
				DAILY_TUTO.gameObject.SetActive(true);
			}
			DAILY_NOTI.SetActive(true);
			// Cancelling and resetting the rotation first makes a repeat call restart one spin
			// instead of stacking a second endless tween on the same object.
			LeanTween.cancel(DAILY_MARK);
			DAILY_MARK.transform.localRotation = Quaternion.identity;
			DAILY_MARK.SetActive(true);
			// One full turn per second, repeated without end (-1), timed on LeanTween's estimated
			// real time rather than scaled game time.
			LeanTween.rotateAroundLocal(DAILY_MARK, Vector3.back, 360.0f, 1.0f).setUseEstimatedTime(true).setRepeat(-1);
		}
	}
	void Awake(){
		// These children must exist. Find returns null for a missing name, and reading gameObject
		// from that throws; the optional buttons below are checked first.
		SHOP = transform.Find("SHOP").gameObject;
		SHOP_ITEM = SHOP.GetComponent<tk2dUIItem>();
		SHOP_ITEM.OnClick += SHOP_CLICK;
		
		DAILY = transform.Find("DAILY").gameObject;
		DAILY_ITEM = DAILY.GetComponent<tk2dUIItem>();
		DAILY_ITEM.OnClick += DAILY_CLICK;
		DAILY_TUTO = DAILY.transform.Find("TUTO").GetComponent<tk2dUIItem>();
		DAILY_TUTO.OnClick += DAILY_TUTOCLICK;
		DAILY_NOTI = DAILY.transform.Find("NOTI").gameObject;
		DAILY_MARK = DAILY.transform.Find("MARK").gameObject;
		
		ACHIEVEMENT = transform.Find("ACHIEVEMENT").gameObject;
		ACHIEVEMENT_ITEM = ACHIEVEMENT.GetComponent<tk2dUIItem>();
		ACHIEVEMENT_ITEM.OnClick += AchievementClick;	
		
		RANK = transform.Find("RANK").gameObject;
		RANK_ITEM = RANK.GetComponent<tk2dUIItem>();
		RANK_ITEM.OnClick += RankClick;	
		
		OPTION = transform.Find("OPTION_BTN").gameObject;
		OPTION_ITEM = OPTION.GetComponent<tk2dUIItem>();
		OPTION_ITEM.OnClick += OptionClick;
		
		MOREAPPS = transform.Find("MOREAPPS").gameObject;
		MOREAPPS_ITEM = MOREAPPS.GetComponent<tk2dUIItem>();
		MOREAPPS_ITEM.OnClick += MOREAPPS_LINK;
		
		
		// PAUSE sits under OPTION_BTN, and its own click also runs OptionClick, so tapping the
		// open panel closes it.
		PAUSE = OPTION.transform.Find("PAUSE").gameObject;
		PAUSE_ITEM = PAUSE.GetComponent<tk2dUIItem>();
		PAUSE_ITEM.OnClick += OptionClick;
		
		if(PAUSE.transform.Find("CREDITS") != null) {
			CREDITS = PAUSE.transform.Find("CREDITS").gameObject;
			CREDITS_ITEM = CREDITS.GetComponent<tk2dUIItem>();
			CREDITS_ITEM.OnClick += CREDITS_OPEN;	
		}
		
		if(PAUSE.transform.Find("EXIT") != null) {
			EXIT = PAUSE.transform.Find("EXIT").gameObject;
			EXIT_ITEM = EXIT.GetComponent<tk2dUIItem>();
			EXIT_ITEM.OnClick += EXIT_OPEN;
		}
		
		if(transform.Find("LOBBY") != null) {
			LOBBY = transform.Find("LOBBY").gameObject;
			LOBBY_ITEM = LOBBY.GetComponent<tk2dUIItem>();
			LOBBY_ITEM.OnClick += LOBBY_SCENE;
		}
		
		
		if(PAUSE.transform.Find("FACEBOOK") != null) {
			FACEBOOK = PAUSE.transform.Find("FACEBOOK").gameObject;
			FACEBOOK_ITEM = FACEBOOK.GetComponent<tk2dUIItem>();
			FACEBOOK_ITEM.OnClick += FACEBOOK_LINK;
		}
		
		if(PAUSE.transform.Find("INIT") != null) {
			INIT = PAUSE.transform.Find("INIT").gameObject;
			INIT_ITEM = INIT.GetComponent<tk2dUIItem>();
			INIT_ITEM.OnClick += InitPopupOpen;
		}
		
		// The BGM icon and music volume start from MainSystem's flag. BGM_AudioSource comes from
		// the inspector and must be set whenever a BGM child exists.
		if(PAUSE.transform.Find("BGM") != null) {
			BGM = PAUSE.transform.Find("BGM").gameObject;
			BGM_IMG = BGM.GetComponent<tk2dSprite>();
			BGM_ITEM = BGM.GetComponent<tk2dUIItem>();
			BGM_ITEM.OnClick += BGM_Click;
			if(!MonoSingleton<MainSystem>.inst.isBGM_OFF) {
				BGM_IMG.spriteId = BGM_IMG.GetSpriteIdByName("menu_sound_on");
				BGM_AudioSource.volume = 1.0f;
			} else {
				BGM_IMG.spriteId = BGM_IMG.GetSpriteIdByName("menu_sound_off");	
				BGM_AudioSource.volume = 0.0f;
			}
		}
		if(PAUSE.transform.Find("SOUNDFX") != null) {
			SOUNDFX = PAUSE.transform.Find("SOUNDFX").gameObject;
			SOUNDFX_IMG = SOUNDFX.GetComponent<tk2dSprite>();
			SOUNDFX_ITEM = SOUNDFX.GetComponent<tk2dUIItem>();
			SOUNDFX_ITEM.OnClick += SOUNDFX_Click;
			if(!MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF) {
				SOUNDFX_IMG.spriteId = SOUNDFX_IMG.GetSpriteIdByName("menu_soundfx_on");
			} else {
				SOUNDFX_IMG.spriteId = SOUNDFX_IMG.GetSpriteIdByName("menu_soundfx_off");		
			}
		}
		
	}
	void SHOP_CLICK(){
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
		MonoSingleton<MainSystem>.inst.ShopOpen(MainSystem.ShopTapType.eHeart);
	}
	void DAILY_CLICK(){
		DAILY_NOTI.SetActive(false);
		LeanTween.cancel(DAILY_MARK);
		DAILY_MARK.SetActive(false);
		// Records the quest completion count seen when the notice is dismissed; Save writes it to
		// storage at once.
		PlayerPrefs.SetInt("QuestCompleteNum", MonoSingleton<MainSystem>.inst.QuestCompleteNum);
		PlayerPrefs.Save();
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
		MonoSingleton<MainSystem>.inst.DailyPopupOpen();
	}
	/// <summary>
	/// Same dismissal as DAILY_CLICK, but it also hides the tutorial hint and closes the quest
	/// success popup instead of opening the daily popup.
	/// </summary>
	void DAILY_TUTOCLICK(){
		DAILY_NOTI.SetActive(false);
		LeanTween.cancel(DAILY_MARK);
		DAILY_MARK.SetActive(false);
		DAILY_TUTO.gameObject.SetActive(false);
		PlayerPrefs.SetInt("QuestCompleteNum", MonoSingleton<MainSystem>.inst.QuestCompleteNum);
		PlayerPrefs.Save();
		MonoSingleton<MainSystem>.inst.QuestSuccess_popupClose();
	}
	void AchievementClick(){
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
		// The coroutine is started by name, so the string must match the method name exactly.
		StartCoroutine("AchievementLink");
	}
	IEnumerator AchievementLink() {
		yield return new WaitForSeconds(0.1f);
	}	
	void RankClick(){
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
		StartCoroutine("RankLink");
	}
	IEnumerator RankLink() {
		yield return new WaitForSeconds(0.1f);
	}	
		
	void LevelSelect(){
		MonoSingleton<MainSystem>.inst.LevelSelectOn();
	}	
	
	void OptionClick(){
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
		if(!_isPause) {
			PAUSE.SetActive(true);
			_isPause = true;
		} else {
			PAUSE.SetActive(false);
			_isPause = false;
		}	
	}
	void BGM_Click() {
		// ActionBGM_Btn toggles the setting and returns true when music is now off. Volume goes to
		// 0 or 1 rather than stopping the source.
		bool bgmOff = MonoSingleton<MainSystem>.inst.ActionBGM_Btn();
		if(!bgmOff) {
			BGM_IMG.spriteId = BGM_IMG.GetSpriteIdByName("menu_sound_on");
			BGM_AudioSource.volume = 1.0f;
		} else {
			BGM_IMG.spriteId = BGM_IMG.GetSpriteIdByName("menu_sound_off");	
			BGM_AudioSource.volume = 0.0f;
		}
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
	}

	void SOUNDFX_Click() {
		// Read the same way as ActionBGM_Btn: true means effects are now off. Only the icon is
		// changed here.
		bool soundFxOff = MonoSingleton<MainSystem>.inst.ActionSOUNDFX_Btn();
		if(!soundFxOff) {
			SOUNDFX_IMG.spriteId = SOUNDFX_IMG.GetSpriteIdByName("menu_soundfx_on");
		} else {
			SOUNDFX_IMG.spriteId = SOUNDFX_IMG.GetSpriteIdByName("menu_soundfx_off");	
		}
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
	}
	void CREDITS_OPEN(){
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
		MonoSingleton<MainSystem>.inst.CREDITS_OPEN();
	}
	void EXIT_OPEN(){
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
		MonoSingleton<MainSystem>.inst.EXIT_OPEN();
	}
	void LOBBY_SCENE() {
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
		MonoSingleton<GameManager1>.inst.SceneChange2();
	}	
	void FACEBOOK_LINK() {
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
		StartCoroutine("FacebookLinkDelay");
	}
	/// <summary>
	/// WaitForSeconds counts scaled game time, so the link opens 0.1 s of game time after the click
	/// sound.
	/// </summary>
	IEnumerator FacebookLinkDelay(){
		yield return new WaitForSeconds(0.1f);
		Application.OpenURL("https://social.example/studio-page");
	}	
	void InitPopupOpen() {
		MonoSingleton<MainSystem>.inst.InitPopupOpen();
	}
	void MOREAPPS_LINK(){
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
		StartCoroutine("MoreAppsLinkDelay");
	}
	IEnumerator MoreAppsLinkDelay(){
		yield return new WaitForSeconds(0.1f);
		// Opens the page in an Android web view from the Prime31 Etcetera plugin rather than in
		// the system browser.
		EtceteraAndroid.showWebView("https://www.studio.example/cv");
	}
}
