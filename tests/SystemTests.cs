/*
 * Plays the game through the Play host as a device would. Boot seeds PlayerPrefs after Play.Start
 * and loads INITSCENE, then clicks through SPLASH and the title, and ToGame goes on from
 * ThemeScene into level 1. Each test then sends typed commands ("click", "key", "pause", "wait")
 * and asserts on the log text they return, on scene objects found by path, or on MainSystem state.
 * Settings sets the engine's environment variables and must wrap Boot, because they are read at
 * start-up. MainSystem, AudioSystem and PlayerPrefs are shared state, and each test starts it
 * again through Play.Start, directly or inside Boot.
 */
using System;
using System.Linq;
using System.Threading;
using Spine.Unity;
using UnityEngine;
using Xunit;

// Issue 7: the option bar, reset, back key, leaving the app, quests, small popups, loading screens, language,
// the roulette and the special offer / webview entry (J25-J29, J31-J38).
public class SystemTests
{
	/// <summary>
	/// Reads MainSystem.inst on every use, so after a reboot or a reset it returns whichever
	/// instance exists then.
	/// </summary>
	static MainSystem MS { get { return MainSystem.inst; } }

	// Frames until the condition holds; the map check's HTTP needs a little real time too.
	static void Until(Func<bool> condition, float seconds = 40f)
	{
		// Runs up to ceil(seconds) rounds of at most one second of frames each, with 50 ms of real
		// sleep between rounds. With the default 40 that is up to 40 rounds.
		for (float t = 0; t < seconds; t += 1f)
		{
			if (Play.Until(condition, 1f)) return;
			Thread.Sleep(50);
		}
		// Checks the condition once more, so a success on the last round still passes. On failure
		// the message names the scene the game was left in.
		Assert.True(condition(), "timed out in " + Application.loadedLevelName);
	}


	// A device that has seen the story, the welcome and today's bonus: boots to SPLASH (the permission allowed), then
	// Title, or ThemeScene by the guest login. prefs sets saved data before the start.
	static string Boot(string data = null, string to = "ThemeScene", Action prefs = null)
	{
		// The returned data is the device's save. Handing it back to a later Boot(data) restarts
		// the same device, which is how Job1 checks that settings are remembered.
		data = Play.Start(data, load: false);
		PlayerPrefs.SetInt("STILLCUT", 1);
		PlayerPrefs.SetInt("WelcomePopup", 1);
		// Stored as DateTime.ToBinary text, one day ahead, so today's bonus counts as taken and
		// its popup stays shut.
		PlayerPrefs.SetString("daily_reward_date", DateTime.UtcNow.AddDays(1).ToBinary().ToString());
		// Runs after the defaults above, so a test's prefs can override them, and before INITSCENE
		// so the boot reads them.
		prefs?.Invoke();
		Application.LoadLevel("INITSCENE");
		Until(() => Application.loadedLevelName == "SPLASH");
		Play.Do("permission allow");
		// Early exits for tests that need MainSystem but must not log in.
		if (to == "SPLASH") return data;
		Until(() => Play.Shown("pf_LOGIN/LoginBtnGuest"));
		if (to == "Title") return data;
		Play.Do("click pf_LOGIN/LoginBtnGuest");
		Until(() => Application.loadedLevelName == "ThemeScene");
		Play.Wait(0.5f);
		return data;
	}

	// From ThemeScene: level 1's start.
	static void ToGame()
	{
		// Tile index 0 of the level grid; its pre-start popup must be up before the start button
		// can be clicked.
		Play.Do("click THEME_SCROLL/BOTTOM/LEVELS/BOTTOM/0");
		Until(() => Play.Shown("PRESTART/BOTTOM/StartButton"));
		Play.Do("click PRESTART/BOTTOM/StartButton");
		Until(() => Application.loadedLevelName == "GameScene");
		Play.Wait(0.5f);
	}

	// The engine's settings GAME_SYSTEMLANGUAGE and GAME_NETWORK for the test's duration.
	sealed class Settings : IDisposable
	{
		/// <summary>
		/// The engine reads these at start-up, so a Settings must be created before Boot or
		/// Play.Start. A null value removes the variable, and "off" is what the tests use to go
		/// offline.
		/// </summary>
		public Settings(string language, string network)
		{
			Environment.SetEnvironmentVariable("GAME_SYSTEMLANGUAGE", language);
			Environment.SetEnvironmentVariable("GAME_NETWORK", network);
		}
		/// <summary>
		/// Static so a test can switch the network on and off in the middle of a run, as Job10
		/// does.
		/// </summary>
		public static void Network(string value) { Environment.SetEnvironmentVariable("GAME_NETWORK", value); }
		/// <summary>
		/// Clears both variables so a language or offline setting does not carry into the next
		/// test.
		/// </summary>
		public void Dispose() { Network(null); Environment.SetEnvironmentVariable("GAME_SYSTEMLANGUAGE", null); }
	}

	const string Bar = "HUD/OPTION/", Pause = "HUD/OPTION/OPTION_BTN/PAUSE/";

	/// <summary>
	/// The current tk2dSprite name, which is how the tests read a toggle's on or off state.
	/// </summary>
	static string Sprite(string path) { return Play.Find(path).GetComponent<tk2dSprite>().CurrentSprite.name; }

	[Fact]
	public void Job1_option_bar_pause_panel_sound_switches_and_links()
	{
		string data = Boot();
		Play.Do("click " + Bar + "OPTION_BTN");
		Assert.True(Play.Shown(Pause + "BGM"));
		Assert.Equal("menu_sound_on", Sprite(Pause + "BGM"));

		Play.Do("click " + Pause + "BGM");
		Assert.Equal("menu_sound_off", Sprite(Pause + "BGM"));
		// Turning music off mutes the bar's AudioSource, not only its icon.
		Assert.Equal(0f, Play.Find("HUD/OPTION").GetComponent<AudioSource>().volume);
		Assert.DoesNotContain("sound:", Play.Do("click " + Pause + "SOUNDFX"));   // its click follows the new setting
		Assert.Equal("menu_soundfx_off", Sprite(Pause + "SOUNDFX"));
		// Effects are still off, so the more-apps click is silent too, and its webview only shows
		// in the log after the wait.
		Assert.DoesNotContain("sound:", Play.Do("click " + Bar + "MOREAPPS"));
		Assert.Contains("webview: https://www.studio.example/cv", Play.Do("wait 0.2"));
		Play.Do("click " + Pause + "FACEBOOK");
		Assert.Contains("OpenURL: https://social.example/studio-page", Play.Do("wait 0.2"));

		// A second click on the option button folds the pause panel away.
		Play.Do("click " + Bar + "OPTION_BTN");
		Assert.False(Play.Shown(Pause + "BGM"));

		// Remembered by the next start on this device.
		Boot(data);
		Play.Do("click " + Bar + "OPTION_BTN");
		Assert.Equal("menu_sound_off", Sprite(Pause + "BGM"));
		Assert.Equal("menu_soundfx_off", Sprite(Pause + "SOUNDFX"));
		Assert.Equal(0f, Play.Find("HUD/OPTION").GetComponent<AudioSource>().volume);
		// Effects go back on first, so that the next BGM click logs its click sound.
		Play.Do("click " + Pause + "SOUNDFX");
		Assert.Contains("sound: click", Play.Do("click " + Pause + "BGM"));
		Assert.Equal("menu_sound_on", Sprite(Pause + "BGM"));
		Assert.Equal(1f, Play.Find("HUD/OPTION").GetComponent<AudioSource>().volume);

		// In a level the bar holds the lobby button.
		ToGame();
		Play.Do("click PLAY/TOP/OPTION/LOBBY");
		Until(() => Application.loadedLevelName == "ThemeScene");
	}

	[Fact]
	public void Job2_reset_deletes_the_save_and_shows_the_story_again()
	{
		// A known key is saved so the reset's wipe can be seen.
		Boot(prefs: () => PlayerPrefs.SetInt("gemcount", 40));
		Play.Do("click " + Bar + "OPTION_BTN");
		Play.Do("click " + Pause + "INIT");
		Assert.True(Play.Shown("MainSystem/INIT_POPUP/MainObject/OK"));
		Play.Do("click MainSystem/INIT_POPUP/MainObject/OK");
		// The key is gone as soon as OK is clicked, before the reboot to SPLASH.
		Assert.False(PlayerPrefs.HasKey("gemcount"));
		Until(() => Application.loadedLevelName == "SPLASH");
		Play.Do("permission allow");
		Until(() => Play.Shown("STILL_CUT"));
		// The reset removed this flag, yet it reads 1 again once the story is on screen.
		Assert.Equal(1, PlayerPrefs.GetInt("STILLCUT"));
	}

	[Fact]
	public void Job3_back_key_closes_the_topmost_popup_then_opens_exit()
	{
		Boot();
		// With no popup open, the back key opens the exit popup, and a second press closes it.
		Play.Do("key escape");
		Assert.True(Play.Shown("MainSystem/EXIT_POPUP/MainObject/OK"));
		Play.Do("key escape");
		Assert.False(Play.Shown("MainSystem/EXIT_POPUP"));

		Play.Do("click " + Bar + "OPTION_BTN");
		Play.Do("click " + Pause + "CREDITS");
		Assert.True(Play.Shown("MainSystem/CREDITS_POPUP"));
		// The key closes only the topmost layer: first credits, then the pause panel, then, with
		// nothing open, it opens exit.
		Play.Do("key escape");
		Assert.False(Play.Shown("MainSystem/CREDITS_POPUP"));
		Assert.True(Play.Shown(Pause + "BGM"));
		Play.Do("key escape");
		Assert.False(Play.Shown(Pause + "BGM"));
		Play.Do("key escape");
		Assert.True(Play.Shown("MainSystem/EXIT_POPUP"));   // its OK kills the process (checked from the host)
		// Closes the exit popup without OK, so the process stays alive for the level part.
		Play.Do("key escape");

		// In a level the back key pauses, and again resumes.
		ToGame();
		Play.Do("key escape");
		Assert.True(Play.Shown("RESULT/PAUSE_OPTION"));
		Play.Do("key escape");
		Assert.False(Play.Shown("RESULT/PAUSE_OPTION"));
		Assert.False(Play.Shown("MainSystem/EXIT_POPUP"));
	}

	[Fact]
	public void Job4_a_short_absence_shows_the_pause_popup_a_long_one_restarts()
	{
		Boot();
		// One second away cancels all notifications but is too short for the pause popup. Five
		// seconds shows it, so the threshold lies between 1 and 5 seconds.
		Assert.Contains("notifications: all cancelled", Play.Do("pause 1"));
		Assert.False(Play.Shown("MainSystem/PAUSE_POPUP"));
		Play.Do("pause 5");
		Assert.True(Play.Shown("MainSystem/PAUSE_POPUP"));
		Play.Do("click MainSystem/PAUSE_POPUP/MainObject/RESUME");
		Assert.False(Play.Shown("MainSystem/PAUSE_POPUP"));

		// A very long absence reloads INITSCENE at once, so the whole boot runs again.
		Play.Do("pause 2000");
		Assert.Equal("INITSCENE", Application.loadedLevelName);
		Until(() => Application.loadedLevelName == "SPLASH");
		Play.Do("pause 5");   // not in SPLASH
		Assert.False(Play.Shown("MainSystem/PAUSE_POPUP"));
	}

	[Fact]
	public void Job5_quests_give_their_reward_once_and_the_badge_follows_QuestCheck()
	{
		// Theme 2 is open (theme 1 built) and the best score is 3500.
		Boot(prefs: () => { PlayerPrefs.SetString("themeState", "1,1,0,0,0,0,0,0,0,0"); PlayerPrefs.SetInt("iMaxScore", 3500); });
		// The badge shows because quests are claimable. Opening the list hides it.
		Assert.True(Play.Shown(Bar + "DAILY/NOTI"));
		Play.Do("click " + Bar + "DAILY");
		Assert.False(Play.Shown(Bar + "DAILY/NOTI"));
		const string list = "MainSystem/DAILY_POPUP/MainObject/QUEST_LIST/Contents/";
		// "button_mission_get" marks a claimable quest and "_0" one not reached. Score 3500 meets
		// the first score quest only.
		Assert.Equal("button_mission_get", Sprite(list + "THEME_QUEST_1/GetButton"));
		Assert.Equal("button_mission_get_0", Sprite(list + "THEME_QUEST_2/GetButton"));
		Assert.Equal("button_mission_get", Sprite(list + "SCORE_QUEST_1/GetButton"));
		Assert.Equal("button_mission_get_0", Sprite(list + "SCORE_QUEST_2/GetButton"));

		int hearts = HeartSystem.HeartNum(), shuffles = MS.ShuffleItem;
		// Theme quest 1 pays 3 hearts and 3 shuffles, and its first flag in THEMEQUEST becomes 1.
		Assert.Contains("sound: gift", Play.Do("click " + list + "THEME_QUEST_1/GetButton"));
		Assert.Equal(hearts + 3, HeartSystem.HeartNum());
		Assert.Equal(shuffles + 3, MS.ShuffleItem);
		Assert.True(Play.Shown(list + "THEME_QUEST_1/Complate"));
		Assert.StartsWith("1,0,", PlayerPrefs.GetString("THEMEQUEST"));
		// A claimed quest's button no longer reacts, so nothing is paid twice.
		Assert.Contains("does not answer", Play.Do("click " + list + "THEME_QUEST_1/GetButton"));
		Play.Do("click " + list + "THEME_QUEST_2/GetButton");   // theme 2 not built: nothing
		Assert.Equal(hearts + 3, HeartSystem.HeartNum());
		Play.Do("click " + list + "SCORE_QUEST_1/GetButton");
		// Score quest 1 adds 2 hearts (3 to 5 over the start), and SCOREQUEST records it as
		// "1,0,0,0,0".
		Assert.Equal(hearts + 5, HeartSystem.HeartNum());
		Assert.Equal("1,0,0,0,0", PlayerPrefs.GetString("SCOREQUEST"));
		Play.Do("click MainSystem/DAILY_POPUP/MainObject/CLOSE");
		Assert.False(Play.Shown("MainSystem/DAILY_POPUP"));

		// Nothing new: no badge; a 6000 score finishes the second score quest: the badge is back.
		GameObject bar = Play.Find("HUD/OPTION");
		// Switching the bar off and on reruns its check, which sets the badge.
		bar.SetActive(false); bar.SetActive(true);
		Assert.False(Play.Shown(Bar + "DAILY/NOTI"));
		// 6000 reaches the second score quest, so the badge and the spinning mark return.
		MS.MaxScore = 6000;
		bar.SetActive(false); bar.SetActive(true);
		Assert.True(Play.Shown(Bar + "DAILY/NOTI"));
		Assert.True(Play.Shown(Bar + "DAILY/MARK"));
	}

	[Fact]
	public void Job5_the_quest_mark_spins_from_upright_each_time_the_bar_shows()
	{
		Boot(prefs: () => { PlayerPrefs.SetString("themeState", "1,1,0,0,0,0,0,0,0,0"); PlayerPrefs.SetInt("iMaxScore", 3500); });
		Transform mark = Play.Find(Bar + "DAILY/MARK").transform;
		// Within two seconds the mark has turned to somewhere between 90 and 270 degrees.
		Assert.True(Play.Until(() => mark.localEulerAngles.z > 90f && mark.localEulerAngles.z < 270f, 2f));	// half a turn or so
		GameObject bar = Play.Find("HUD/OPTION");
		// Re-enabling the bar starts the spin over from upright, and the angle then falls from
		// 360.
		bar.SetActive(false); bar.SetActive(true);
		Play.Wait(0.1f);
		Assert.InRange(mark.localEulerAngles.z, 300f, 360f);	// a tenth of a turn from upright
	}

	[Fact]
	public void Job6_credits_coming_soon_gimmick_and_video_error_open_and_close()
	{
		Boot();
		Play.Do("click " + Bar + "OPTION_BTN");
		Play.Do("click " + Pause + "CREDITS");
		Play.Wait(0.6f);
		// After 0.6 s the credits panel has grown to 0.9 scale, to two decimals.
		Assert.Equal(0.9f, Play.Find("MainSystem/CREDITS_POPUP/MainObject").transform.localScale.x, 2);
		Assert.Contains("sound: exit", Play.Do("click MainSystem/CREDITS_POPUP/MainObject/CLOSE"));
		Assert.False(Play.Shown("MainSystem/CREDITS_POPUP"));

		// These popups can be opened straight from MainSystem, and each CLOSE hides it again.
		MS.ComingSoonPopupOpen();
		Play.Do("click MainSystem/COMINGSOON_POPUP/MainObject/CLOSE");
		Assert.False(Play.Shown("MainSystem/COMINGSOON_POPUP"));
		MS.GimmickPopupOpen();
		Assert.True(Play.Shown("MainSystem/GIMMICK_POPUP"));
		Play.Do("click MainSystem/GIMMICK_POPUP/MainObject/CLOSE");
		Assert.False(Play.Shown("MainSystem/GIMMICK_POPUP"));
		MS.VIDEO_ERROR_POPUP_OPEN(MainSystem.ERROR_TYPE.NO_AD_ERROR);
		// NO_AD_ERROR fills the error text with the "video_error" string from the XML texts.
		Assert.Equal(MS.pXmlManager.Get_XmlString("video_error"),
			Play.Find("MainSystem/VIDEO_ERROR_POPUP/MainObject/ERROR_TEXT").GetComponent<RPGTextMesh>().Text);
		Play.Do("click MainSystem/VIDEO_ERROR_POPUP/MainObject/CLOSE");
		Assert.False(Play.Shown("MainSystem/VIDEO_ERROR_POPUP"));
	}

	[Fact]
	public void Job7_a_scene_change_shows_a_tip_in_the_players_language_and_the_dots()
	{
		using (new Settings("Japanese", null))
		{
			Boot(to: "Title");
			Play.Do("click pf_LOGIN/LoginBtnGuest");
			// The guest login starts a scene change, and the loading overlay must appear within 3
			// seconds.
			Until(() => Play.Shown("MainSystem/LOADING"), 3f);
			Assert.True(Play.Shown("Waiting/MainObject"));
			// The waiting images start hidden and the dots show only after about a third of a
			// second.
			Assert.False(Play.Shown("Waiting/MainObject/Images"));
			Play.Wait(0.35f);
			Assert.True(Play.Shown("Waiting/MainObject/Images/Dots"));
			// The loading tip is taken from the Japanese texts and starts with their tip prefix.
			Assert.StartsWith("ヒント", Play.Find("MainSystem/LOADING/INFO/NUTJOB_TEXT").GetComponent<RPGTextMesh>().Text);
			Until(() => Application.loadedLevelName == "ThemeScene");
			Play.Wait(0.1f);
			// Both overlays are gone once ThemeScene is up.
			Assert.False(Play.Shown("MainSystem/LOADING"));
			Assert.False(Play.Shown("Waiting/MainObject"));
		}
	}

	[Theory]
	[InlineData("Korean", 1f, true)]
	[InlineData("Japanese", 0.85f, false)]
	[InlineData("ChineseSimplified", 0.9f, false)]
	[InlineData("English", 1.2f, false)]
	public void Job8_texts_picked_by_the_system_language(string language, float tipSize, bool koreanOnly)
	{
		using (new Settings(language, "off"))
		{
			// Offline the map check fails, so the game stays in SPLASH with MainSystem built,
			// which is all this test needs.
			Boot(to: "SPLASH");
			Until(() => Play.Shown("MapErrorPopup"));
			// HideObject keeps an object named KOREAN_ONLY active only when the language is
			// Korean.
			GameObject koreanOnlyObject = new GameObject("KOREAN_ONLY");
			koreanOnlyObject.AddComponent<HideObject>();
			Play.Wait(0.1f);
			Assert.Equal(koreanOnly, koreanOnlyObject.activeSelf);

			// The tip's text size depends on the language, from 0.85 for Japanese to 1.2 for
			// English.
			MS.LoadingOn();
			Play.Wait(0.1f);
			Assert.Equal(tipSize, Play.Find("MainSystem/LOADING/INFO/NUTJOB_TEXT").GetComponent<RPGTextMesh>().Size, 3);

			// TextImageChanger takes the Chinese text image whatever the language (the build is the Chinese one).
			MS.CREDITS_OPEN();
			Assert.Equal("title_credits_zh_cn", Sprite("MainSystem/CREDITS_POPUP/MainObject/TITLE"));
		}
	}

	[Fact]
	public void Job8_the_string_bag_gives_a_chinese_device_its_chinese_texts()
	{
		using (new Settings("ChineseSimplified", null))
		{
			Play.Start(load: false);
			// With no boot, the string bag already answers in the device's Chinese.
			Assert.Equal("加载中...", StringBag.GetString("loading"));
		}
	}

	[Fact]
	public void Job9_roulette_logs_a_hundred_weighted_rubies()
	{
		Play.Start(load: false);
		// RouletteTEST logs its draws at once, and a single wait collects the lines.
		new GameObject("Roulette").AddComponent<RouletteTEST>();
		string[] lines = Play.Do("wait 0.1").Split('\n');
		// Substring(10) skips the ten characters of "GetRuby : " and parses the amount.
		int[] rubies = lines.Where(l => l.StartsWith("GetRuby : ")).Select(l => int.Parse(l.Substring(10))).ToArray();
		Assert.Equal(100, rubies.Length);
		Assert.All(rubies, r => Assert.InRange(r, 5, 40));
		// "ABS" is the mean by integer division, so a total of 2345 logs "ABS : 23". TrimEnd drops
		// a '\r' left by CRLF line ends.
		Assert.Contains("ABS : " + rubies.Sum() / 100, lines.Select(l => l.TrimEnd('\r')));
	}

	[Fact]
	public void Job10_special_offer_pops_in_and_out_and_webview_offline_shows_the_error()
	{
		using (new Settings(null, "off"))
		{
			Boot(to: "SPLASH");
			Until(() => Play.Shown("MapErrorPopup"));   // stays in SPLASH, MainSystem built
			// Builds the offer's hierarchy by hand, with MainObject and an inactive Black under
			// SPECIAL_OFFER and an EXIT button that sends "Exit" to the offer. The manager is
			// added last, once its children exist.
			GameObject offer = new GameObject("SPECIAL_OFFER");
			GameObject main = new GameObject("MainObject");
			main.transform.parent = offer.transform;
			GameObject black = new GameObject("Black");
			black.transform.parent = offer.transform;
			black.SetActive(false);
			tk2dUIItem exit = new GameObject("EXIT").AddComponent<tk2dUIItem>();
			exit.transform.parent = main.transform;
			exit.sendMessageTarget = offer;
			exit.SendMessageOnClickMethodName = "Exit";
			offer.AddComponent<SpecialOfferManager>();
			// Adding the manager shows the black backdrop at once. The panel reaches full scale
			// within 0.6 s.
			Assert.True(black.activeSelf);
			Play.Wait(0.6f);
			Assert.Equal(1f, main.transform.localScale.x, 2);
			Play.Do("click SPECIAL_OFFER/MainObject/EXIT");
			Play.Wait(0.3f);
			// Exit shrinks the panel to 0 within 0.3 s and hides the backdrop.
			Assert.Equal(0f, main.transform.localScale.x, 2);
			Assert.False(black.activeSelf);

			GameObject entry = new GameObject("WEBVIEW");
			entry.AddComponent<WebViewScript>();
			foreach (string method in new[] { "WebView_Product", "WebView_EventEnter" })
			{
				tk2dUIItem button = new GameObject(method).AddComponent<tk2dUIItem>();
				button.transform.parent = entry.transform;
				button.sendMessageTarget = entry;
				button.SendMessageOnClickMethodName = method;
				// Offline, each entry shows the "network_error" text in the video-error popup
				// instead of a page.
				Play.Do("click WEBVIEW/" + method);
				Assert.Equal(MS.pXmlManager.Get_XmlString("network_error"),
					Play.Find("MainSystem/VIDEO_ERROR_POPUP/MainObject/ERROR_TEXT").GetComponent<RPGTextMesh>().Text);
				Play.Do("click MainSystem/VIDEO_ERROR_POPUP/MainObject/CLOSE");
				Settings.Network(null);
				// Online the same button logs a webview open. The network is set off again for the
				// next entry, and the error popup stays closed.
				Assert.Contains("webview: ", Play.Do("click WEBVIEW/" + method));   // online: the (empty) page opens
				Settings.Network("off");
				Assert.False(Play.Shown("MainSystem/VIDEO_ERROR_POPUP"));
			}
		}
	}

	[Fact]
	public void Sound_effects_follow_the_switch_and_quest_check_counts_claimed_quests()
	{
		// A best score of 5200 with score quest 1 already claimed.
		Boot(prefs: () => { PlayerPrefs.SetInt("iMaxScore", 5200); PlayerPrefs.SetString("SCOREQUEST", "1,0,0,0,0"); });
		Assert.Equal("sound: exit", CaptureSound(SoundFx.EXIT).Trim());
		MS.isSOUNDFX_OFF = true;
		// With effects off, AudioPlayer prints nothing at all.
		Assert.Equal("", CaptureSound(SoundFx.CLICK));
		MS.isSOUNDFX_OFF = false;

		// One score quest claimed earlier, the second one open: two counted, none seen yet.
		Assert.True(MS.QuestCheck());
		Assert.Equal(2, MS.QuestCompleteNum);
		// Once the saved seen count matches the completed count, QuestCheck reports nothing new.
		PlayerPrefs.SetInt("QuestCompleteNum", 2);
		Assert.False(MS.QuestCheck());
	}

	static string CaptureSound(SoundFx fx)
	{
		// AudioPlayer's console line is captured by swapping Console.Out. The finally block
		// restores the old writer even if the player throws.
		var old = Console.Out;
		var sw = new System.IO.StringWriter();
		Console.SetOut(sw);
		try { AudioSystem.inst.AudioPlayer(fx); } finally { Console.SetOut(old); }
		return sw.ToString();
	}
}
