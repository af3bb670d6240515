// MainSystem's system popups (credits, exit, reset, coming soon, pause, quests, quest success, gimmick, video error),
// the loading object, the sound player (AudioSystem), the SysFontObject prefab, and the option bar (MatchEarth_OPTION)
// that ThemeScene and GameScene hold.
using Spine.Unity;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RegisterSystemPopups()
		{
			// noadScript loads it and writes the loading message into "Text".
			Engine.RegisterPrefab("SysFontObject", () =>
			{
				GameObject go = Make("SysFontObject");
				Make("Text", go.transform).AddComponent<SysFontText>();
				return go;
			});
		}

		static partial void BuildSystemPopups(MainSystem ms, Transform root)
		{
			GameObject target = ms.gameObject;

			// One-shot effects go through the AudioSource beside AudioSystem; it lives with MainSystem so every scene has it.
			GameObject audio = Make("AudioSystem", root);
			audio.AddComponent<AudioSource>().playOnAwake = false;
			AudioSystem sfx = audio.AddComponent<AudioSystem>();
			sfx._click = new AudioClip("click", 0.2f);
			sfx._exit = new AudioClip("exit", 0.3f);
			sfx._Firework = new AudioClip("firework", 1.5f);
			sfx._CircleFirework = new AudioClip("circle_firework", 1.5f);
			sfx._PaperFirework = new AudioClip("paper_firework", 1.2f);
			sfx._PaperFirework2 = new AudioClip("paper_firework2", 1.2f);
			sfx._Gift = new AudioClip("gift", 1f);
			sfx._BOMB = new AudioClip("bomb", 0.8f);

			GameObject credits = SysPopup("CREDITS_POPUP", root);
			SysTitle("TITLE", credits.transform.GetChild(0), "title_credits");
			Button("CLOSE", credits.transform.GetChild(0), target, "CREDITS_CLOSE");
			ms.CREDITS_POPUP = credits;

			GameObject exit = SysPopup("EXIT_POPUP", root);
			SysTitle("TITLE", exit.transform.GetChild(0), "title_exit");
			Button("OK", exit.transform.GetChild(0), target, "EXIT_CLICK");
			Button("CANCEL", exit.transform.GetChild(0), target, "EXIT_CLOSE");
			ms.EXIT_POPUP = exit;

			GameObject init = SysPopup("INIT_POPUP", root);
			SysTitle("TITLE", init.transform.GetChild(0), "title_init");
			Button("OK", init.transform.GetChild(0), target, "InitPopupOk");
			Button("CANCEL", init.transform.GetChild(0), target, "InitPopupClose");
			ms.InitPopup = init;

			GameObject soon = SysPopup("COMINGSOON_POPUP", root);
			SysTitle("TITLE", soon.transform.GetChild(0), "title_comingsoon");
			Button("CLOSE", soon.transform.GetChild(0), target, "ComingSoonPopupClose");
			ms.ComingSoonPopup = soon;

			// Shown on coming back to the app; a tap goes on.
			GameObject pause = SysPopup("PAUSE_POPUP", root);
			SysTitle("TITLE", pause.transform.GetChild(0), "title_pause");
			Button("RESUME", pause.transform.GetChild(0), target, "PausePopupClose");
			ms.PAUSEPOPUP = pause;

			GameObject gimmick = SysPopup("GIMMICK_POPUP", root);
			Button("CLOSE", gimmick.transform.GetChild(0), target, "GimmickPopupClose");
			ms.GimmickPopup = gimmick;

			GameObject video = SysPopup("VIDEO_ERROR_POPUP", root);
			SysText("ERROR_TEXT", video.transform.GetChild(0), 1f, new Vector2(12, 3));
			Button("CLOSE", video.transform.GetChild(0), target, "VIDEO_ERROR_POPUP_CLOSE");
			ms.VIDEO_ERROR_POPUP = video;

			ms.DailyPopup = BuildQuestPopup(root, target);

			// After the first finished quest in GameScene: tutorial board, then the quest popup.
			GameObject success = Make("QUESTSUCCESS_POPUP", root);
			QUEST_Popup_Event questEvent = success.AddComponent<QUEST_Popup_Event>();
			questEvent.Title = SysTitle("TITLE", success.transform, "title_quest").gameObject;
			questEvent.Character = Make("CHARACTER", success.transform);
			questEvent.TextBoard = Make("TEXTBOARD", success.transform);
			questEvent.TextBoard.transform.localScale = Vector3.zero;
			Button("OK", success.transform, target, "QuestSuccess_popupClose");
			success.SetActive(false);
			ms.QUESTSUCCESS_POPUP = success;

			ms.pf_LoadingObject = BuildLoadingObject(root);
		}

		// The quest ("daily") popup: ten theme quests and two score quests, each with its text, get button and done mark.
		static GameObject BuildQuestPopup(Transform root, GameObject target)
		{
			GameObject popup = SysPopup("DAILY_POPUP", root);
			Transform main = popup.transform.GetChild(0);
			SysTitle("TITLE", main, "title_quest");
			Button("CLOSE", main, target, "DailyPopupClose");
			MissionSystem missions = popup.AddComponent<MissionSystem>();
			missions.tContents = Make("Contents", Make("QUEST_LIST", main).transform).transform;
			missions.pThemeMission = new GameObject[10];
			for (int i = 0; i < 10; i++) missions.pThemeMission[i] = QuestEntry("THEME_QUEST_" + (i + 1), missions.tContents);
			missions.pScoreMission = new GameObject[2];
			for (int i = 0; i < 2; i++) missions.pScoreMission[i] = QuestEntry("SCORE_QUEST_" + (i + 1), missions.tContents);
			missions.SpineParticle = Make("SpineParticle", main).AddComponent<SkeletonAnimation>();
			missions.SpineParticle.animationDurations["animation"] = 3.7f;
			missions.SpineParticle.gameObject.SetActive(false);
			return popup;
		}

		static GameObject QuestEntry(string name, Transform parent)
		{
			GameObject entry = Make(name, parent);
			SysText("NUTJOB_TEXT", entry.transform, 1f, new Vector2(10, 1.5f));
			tk2dUIItem get = Button("GetButton", entry.transform, null, null);
			Sprite(get.gameObject, "button_mission_get", "button_mission_get_0");
			Make("Complate", entry.transform).SetActive(false);
			return entry;
		}

		// The loading screen LoadingOn shows and each scene's start hides: a tip (LoadingInfo), hopping dots
		// (LoadingObject), jumping theme objects (LoadingTheme) and the loading message (noadScript).
		static GameObject BuildLoadingObject(Transform root)
		{
			GameObject loading = Make("LOADING", root);
			LoadingObject dots = loading.AddComponent<LoadingObject>();
			Transform jump = Make("JUMP", loading.transform).transform;
			dots.JumpObject = new GameObject[4];
			for (int i = 0; i < 4; i++) dots.JumpObject[i] = Make(i.ToString(), jump);

			GameObject info = Make("INFO", loading.transform);
			LoadingInfo tip = info.AddComponent<LoadingInfo>();
			tip.InfoImg = Sprite(Make("ITEM", info.transform), "item_02", "item_03", "item_04", "item_05", "item_06", "item_08");
			tip.InfoText = SysText("NUTJOB_TEXT", info.transform, 1.2f, new Vector2(14, 2));

			GameObject theme = Make("THEME", loading.transform);
			LoadingTheme jumping = theme.AddComponent<LoadingTheme>();
			jumping.pObjectJump = new GameObject[3];
			for (int i = 0; i < 3; i++) jumping.pObjectJump[i] = Make("OBJECT" + i, theme.transform);

			GameObject noad = Make("NOAD", loading.transform);
			noadScript message = noad.AddComponent<noadScript>();
			message.text = Sprite(Make("TEXT_IMG", noad.transform), "text_loading");
			message.fontText = Make("TEXT", noad.transform).AddComponent<tk2dTextMesh>();
			loading.SetActive(false);
			return loading;
		}

		// The option bar: shop, quests (with its badge and tutorial pointer), achievement, rank, more apps, and the
		// option button that opens the pause panel (credits, exit, reset, facebook, music, sound). GameScene's bars
		// also hold the lobby button and steer the game's music; elsewhere the bar holds the scene's music.
		static partial void BuildOptionBar(Transform parent)
		{
			bool inGame = Application.loadedLevelName == "GameScene";
			GameObject bar = Make("OPTION", parent);
			MatchEarth_OPTION option = bar.AddComponent<MatchEarth_OPTION>();
			Button("SHOP", bar.transform, null, null);
			Transform daily = Button("DAILY", bar.transform, null, null).transform;
			Button("TUTO", daily, null, null).gameObject.SetActive(false);
			Make("NOTI", daily).SetActive(false);
			Make("MARK", daily).SetActive(false);
			Button("ACHIEVEMENT", bar.transform, null, null);
			Button("RANK", bar.transform, null, null);
			Button("MOREAPPS", bar.transform, null, null);
			if (inGame) Button("LOBBY", bar.transform, null, null);
			Transform optionButton = Button("OPTION_BTN", bar.transform, null, null).transform;
			Transform pause = Button("PAUSE", optionButton, null, null).transform;
			foreach (string name in new[] { "CREDITS", "EXIT", "FACEBOOK", "INIT" }) Button(name, pause, null, null);
			Sprite(Button("BGM", pause, null, null).gameObject, "menu_sound_on", "menu_sound_off");
			Sprite(Button("SOUNDFX", pause, null, null).gameObject, "menu_soundfx_on", "menu_soundfx_off");
			pause.gameObject.SetActive(false);

			GameManager1 game = inGame ? Object.FindObjectOfType<GameManager1>() : null;
			if (game != null)
				option.BGM_AudioSource = game.GetComponent<AudioSource>() ?? game.gameObject.AddComponent<AudioSource>();
			else
			{
				// Added after the bar's script, so its Awake sets the volume before the music starts.
				option.BGM_AudioSource = bar.AddComponent<AudioSource>();
				option.BGM_AudioSource.loop = true;
				option.BGM_AudioSource.clip = new AudioClip("bgm_theme", 90f);
			}
		}

		// A popup as PopupTweenEvent opens it: inactive, its content under MainObject.
		static GameObject SysPopup(string name, Transform root)
		{
			GameObject go = Make(name, root);
			Make("MainObject", go.transform);
			go.SetActive(false);
			return go;
		}

		// A text image with its Chinese version beside it, swapped in by TextImageChanger.
		static tk2dSprite SysTitle(string name, Transform parent, string sprite)
		{
			GameObject go = Make(name, parent);
			tk2dSprite image = Sprite(go, sprite, sprite + "_zh_cn");
			go.AddComponent<TextImageChanger>();
			return image;
		}

		// A fitted text (ClampContentText over an RPGTextMesh) with its draw area and starting size.
		static ClampContentText SysText(string name, Transform parent, float size, Vector2 area)
		{
			GameObject go = Make(name, parent);
			RPGTextMesh mesh = go.AddComponent<RPGTextMesh>();
			mesh.Size = size;
			mesh.DrawSize = area;
			go.AddComponent<MeshRenderer>();
			return go.AddComponent<ClampContentText>();
		}
	}
}
