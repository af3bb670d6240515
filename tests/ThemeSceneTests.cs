/*
 * Drives ThemeScene on a device whose PlayerPrefs are written before the profile loads, through
 * Play.ToThemeScene, and then acts on it with clicks, drags and typed text. Seen clears the
 * welcome and daily-bonus popups, so tests that leave it out get those popups. The tests wait a
 * fixed time after actions that animate, such as about 1.2 s after a theme tap and 2.2 s after a
 * level tap. They then check scene objects by path, MainSystem fields and saved prefs. The data
 * returned by ToThemeScene can be passed back in to revisit the same device.
 */
using System;
using UnityEngine;
using Xunit;

// ThemeScene (J11-J17): theme select, level grid and pre-start, welcome, daily bonus, theme unlock, level select,
// theme viewer; played through the host's builders and typed commands.
public class ThemeSceneTests
{
	const string Themes = "THEME_SCROLL/BOTTOM/THEMES/";
	static MainSystem Ms { get { return MonoSingleton<MainSystem>.inst; } }

	// A device with these prefs saved goes from the start to ThemeScene once the persistent objects exist (SPLASH),
	// loading the profile as the title's guest button does.
	static string ToThemeScene(Action prefs = null, string data = null) { return Play.ToThemeScene(prefs, data, false); }

	// The welcome and daily bonus popups out of the way.
	static void Seen()
	{
		PlayerPrefs.SetInt("WelcomePopup", 1);
		PlayerPrefs.SetString("daily_reward_date", DateTime.UtcNow.AddDays(1).ToBinary().ToString());
	}

	/// <summary>
	/// Builds the slash path from the root down, the form Play's click command takes. For example,
	/// a card under Daily/MainObject gives "Daily/MainObject/Card".
	/// </summary>
	static string PathOf(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}

	/// <summary>
	/// Also asserts that the tap reached a button, since the log then says "clicked".
	/// </summary>
	static void Tap(int theme) { Assert.Contains("clicked", Play.Do("click " + Themes + "THEME_" + theme + "/StartButton")); }

	static string ThemeName() { return Play.Find("THEME_SCROLL/TOP/ThemeName").GetComponent<RPGTextMesh>().Text; }

	[Fact]
	public void Job1_theme_select()
	{
		ToThemeScene(() =>
		{
			Seen();
			// "2,1,1" leaves theme 0 cleared, themes 1 and 2 open and theme 3 locked, as the
			// assertions below show. The selection starts on theme 2.
			PlayerPrefs.SetString("themeState", "2,1,1,0,0,0,0,0,0,0");
			PlayerPrefs.SetString("themeindex", "5,2,0,0,0,0,0,0,0,0");
		});
		Play.Wait(1.5f);
		Assert.True(Play.Shown(Themes + "THEME_2/Select"));
		Assert.False(Play.Shown(Themes + "THEME_1/Select"));
		Assert.Equal("沙漠", ThemeName());
		Assert.NotNull(Play.Find("THEME_SCROLL/TOP/THEME_TOP/THEME_2(Clone)"));
		Assert.True(Play.Shown("THEME_SCROLL/TOP/StartButton"));
		// THEME_1's counter reads its themeindex entry, 2, over 5.
		Assert.Equal("2/5", Play.Find(Themes + "THEME_1/StartButton/TextMesh").GetComponent<tk2dTextMesh>().text);
		Assert.True(Play.Shown(Themes + "THEME_3/Lock"));

		Tap(0);		// cleared
		Play.Wait(1.2f);
		Assert.True(Play.Shown(Themes + "THEME_0/Select"));
		Assert.False(Play.Shown(Themes + "THEME_2/Select"));
		Assert.Equal("森林", ThemeName());
		// Selecting another theme swaps the model shown on top for a clone of the new theme.
		Assert.NotNull(Play.Find("THEME_SCROLL/TOP/THEME_TOP/THEME_0(Clone)"));
		Assert.Null(Play.Find("THEME_SCROLL/TOP/THEME_TOP/THEME_2(Clone)"));
		Assert.True(Play.Shown("THEME_SCROLL/TOP/ClearButton"));
		Assert.False(Play.Shown("THEME_SCROLL/TOP/StartButton"));
		Assert.Equal(1, Ms.pThemeData.ThemeIndex);
		Play.Do("click THEME_SCROLL/BOTTOM/LEVELS/BOTTOM/1");	// a cleared theme's grid starts no level
		Play.Wait(2.2f);
		Assert.False(Play.Shown("PRESTART"));

		Tap(3);		// locked
		Play.Wait(1.2f);
		Assert.True(Play.Shown("THEME_SCROLL/TOP/LockOpenButton"));
		Assert.False(Play.Shown("THEME_SCROLL/TOP/ClearButton"));
		Assert.Equal("t_open", Play.Find(Themes + "THEME_3/Lock").GetComponent<tk2dSprite>().CurrentSprite.name);
	}

	[Fact]
	public void Job1_a_drag_over_a_theme_does_not_select_it()
	{
		ToThemeScene(() => { Seen(); PlayerPrefs.SetString("themeState", "1,1,0,0,0,0,0,0,0,0"); });
		Play.Wait(1.5f);
		Assert.Contains("dragged StartButton", Play.Do("drag 360 600 360 700"));	// THEME_1, at world (0, -1)
		Play.Wait(1.2f);
		Assert.True(Play.Shown(Themes + "THEME_1/Select"));
		Tap(0);
		Play.Wait(1.2f);
		Assert.Contains("dragged StartButton", Play.Do("drag 360 600 360 700"));
		Assert.False(Play.Shown(Themes + "THEME_1/Select"));
		Assert.Equal("森林", ThemeName());
	}

	[Fact]
	public void Job2_level_grid_and_pre_start()
	{
		ToThemeScene(() =>
		{
			Seen();
			// One heart, with the next refill an hour away so none arrives during the test.
			var hearts = new UserHeartProfile { next_life_time = DateTime.Now.AddHours(1) };
			hearts["life"] = 1;
			UserProfileUtils.WriteHeartOnDevice(hearts);
		});
		Play.Wait(1.5f);
		Play.Do("click THEME_SCROLL/BOTTOM/LEVELS/BOTTOM/4");
		// Grid index 4 picks level 5, one more than the index.
		Assert.Equal(5, Ms.Level);
		Play.Wait(2.2f);
		Assert.True(Play.Shown("PRESTART"));
		// The theme scroll is destroyed while the pre-start is shown, and Back builds it again.
		Assert.Null(Play.Find("THEME_SCROLL"));
		Play.Do("click PRESTART/BOTTOM/BackButton");
		Play.Wait(1.2f);
		Assert.Null(Play.Find("PRESTART"));
		Assert.True(Play.Shown("THEME_SCROLL"));

		Play.Do("click THEME_SCROLL/BOTTOM/LEVELS/BOTTOM/1");
		Play.Wait(2.2f);
		// Play.Errors collects the errors logged while the start runs, so a build without
		// GameScene still passes on its load error.
		string errors = Play.Errors(() =>
		{
			Play.Do("click PRESTART/BOTTOM/StartButton");
			Play.Wait(1.5f);
		});
		Assert.Equal(2, Ms.Level);
		// Starting spends the one heart.
		Assert.Equal(0, HeartSystem.HeartNum());
		if (Application.CanStreamedLevelBeLoaded("GameScene")) Assert.Equal("GameScene", Application.loadedLevelName);
		else Assert.Contains("Scene 'GameScene' couldn't be loaded", errors);
	}

	[Fact]
	public void Job2_start_without_a_heart_opens_the_no_heart_popup()
	{
		ToThemeScene(() =>
		{
			Seen();
			// No life value is set, so the device has no heart to spend.
			UserProfileUtils.WriteHeartOnDevice(new UserHeartProfile { next_life_time = DateTime.Now.AddHours(1) });
		});
		Play.Wait(1.5f);
		Play.Do("click THEME_SCROLL/BOTTOM/LEVELS/BOTTOM/0");
		Play.Wait(2.2f);
		Play.Do("click PRESTART/BOTTOM/StartButton");
		Play.Wait(1.5f);
		Assert.True(Ms.NoHeartPopup.activeSelf);
		Assert.Equal("ThemeScene", Application.loadedLevelName);
		Assert.True(Play.Shown("PRESTART"));
	}

	[Fact]
	public void Job3_welcome_popup_on_the_first_visit_only()
	{
		// Only the bonus date is set, so the welcome popup shows on this first visit.
		string data = ToThemeScene(() => PlayerPrefs.SetString("daily_reward_date", DateTime.UtcNow.AddDays(1).ToBinary().ToString()));
		Play.Wait(0.5f);
		Assert.True(Play.Shown("WELCOME_POPUP"));
		Play.Do("click WELCOME_POPUP/YesBtn");
		Assert.Null(Play.Find("WELCOME_POPUP"));
		ToThemeScene(null, data);
		Play.Wait(0.5f);
		Assert.Null(Play.Find("WELCOME_POPUP"));
	}

	[Fact]
	public void Job4_daily_bonus()
	{
		string data = ToThemeScene(() => PlayerPrefs.SetInt("WelcomePopup", 1));
		Play.Wait(0.5f);
		Assert.True(Ms.DailyBonus.activeSelf);
		for (int i = 0; i < 4; i++) Assert.True(Ms.DailyCard[i].gameObject.activeSelf);
		int moveUp = Ms.MoveUpItem;
		// Card 1 pays 2 move-up items, and the bonus date moves to tomorrow.
		Play.Do("click " + PathOf(Ms.DailyCard[1].gameObject));
		Play.Wait(1.2f);
		Assert.Equal(moveUp + 2, Ms.MoveUpItem);
		Assert.Equal(DateTime.UtcNow.Date.AddDays(1), DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("daily_reward_date"))).Date);
		Play.Do("click " + PathOf(Ms.DailyCard[3].gameObject));	// one pick a day
		Play.Wait(1.2f);
		// The second pick pays nothing, so shuffles stay at 0.
		Assert.Equal(0, Ms.ShuffleItem);
		Play.Do("click " + PathOf(Ms.DailyBonus) + "/MainObject/CloseButton");
		Assert.False(Ms.DailyBonus.activeSelf);

		ToThemeScene(null, data);
		Play.Wait(0.5f);
		Assert.False(Ms.DailyBonus.activeSelf);
		Assert.Equal(moveUp + 2, Ms.MoveUpItem);
	}

	[Fact]
	public void Job5_theme_unlock_and_coming_soon()
	{
		ToThemeScene(() =>
		{
			Seen();
			// With themelock 3, tapping theme 4 gets "coming soon" while theme 2 gets the unlock
			// popup.
			PlayerPrefs.SetInt("themelock", 3);
			PlayerPrefs.SetString("themeState", "0,1,0,0,0,0,0,0,0,0");
		});
		Play.Wait(1.5f);
		Tap(4);
		Play.Wait(1.2f);
		Play.Do("click THEME_SCROLL/TOP/LockOpenButton");
		Assert.True(Ms.ComingSoonPopup.activeSelf);
		Assert.Null(Play.Find("THEME_OPEN_POPUP"));
		Ms.ComingSoonPopupClose();

		Tap(2);
		Play.Wait(1.2f);
		Play.Do("click THEME_SCROLL/TOP/LockOpenButton");
		Assert.True(Play.Shown("THEME_OPEN_POPUP"));
		Assert.True(Play.Shown(Themes + "THEME_0/Lock"));
		Play.Do("click THEME_OPEN_POPUP/MainObject/OKButton");
		// ThemePurchease opens theme ThemeNum, which is always 0.
		Assert.Equal(1, Ms.SelectThemeInfo(0));
		Assert.False(Play.Shown(Themes + "THEME_0/Lock"));
		// Theme 2, the one tapped, stays locked.
		Assert.Equal(0, Ms.SelectThemeInfo(2));
		Play.Do("click THEME_OPEN_POPUP/MainObject/CloseButton");
		Assert.Null(Play.Find("THEME_OPEN_POPUP"));
	}

	[Fact]
	public void Job6_level_select()
	{
		ToThemeScene(Seen);
		Play.Wait(1.5f);
		// Taps on themes 5, 7, 5, 7, 5 alone do not open level select; the next tap on 7 does.
		foreach (int theme in new[] { 5, 7, 5, 7, 5 }) Tap(theme);
		Assert.False(Ms.LevelSelect.activeSelf);
		Tap(7);
		Assert.True(Ms.LevelSelect.activeSelf);
		Play.Do("type 27");
		Play.Do("click " + PathOf(Ms.LevelSelect) + "/OKButton");
		Assert.Equal(27, Ms.Level);
		Assert.False(Ms.LevelSelect.activeSelf);

		// Text that is not a number, or no text, leaves the level at 27 and still closes the
		// panel.
		foreach (string entry in new[] { "abc", "" })
		{
			foreach (int theme in new[] { 0, 5, 7, 5, 7, 5, 7 }) Tap(theme);
			Assert.True(Ms.LevelSelect.activeSelf);
			Play.Do("type " + entry);
			Play.Do("click " + PathOf(Ms.LevelSelect) + "/OKButton");
			Assert.Equal(27, Ms.Level);
			Assert.False(Ms.LevelSelect.activeSelf);
		}
	}

	[Fact]
	public void Job7_theme_viewer_shows_the_built_objects_and_turns_them()
	{
		ToThemeScene(() =>
		{
			Seen();
			// Two objects built in theme 0: pieces 0 and 1 show, and the ground shows its stage 2.
			PlayerPrefs.SetString("themeindex", "2,0,0,0,0,0,0,0,0,0");
		});
		Play.Wait(1.5f);
		const string model = "THEME_SCROLL/TOP/THEME_TOP/THEME_0(Clone)/AXIS/THEME/";
		Assert.True(Play.Shown(model + "0") && Play.Shown(model + "1"));
		Assert.False(Play.Shown(model + "2") || Play.Shown(model + "4"));
		Assert.False(Play.Shown(model + "Earth/0") || Play.Shown(model + "Earth/1"));
		Assert.True(Play.Shown(model + "Earth/2"));

		Transform turned = Play.Find("THEME_SCROLL/TOP/THEME_TOP/THEME_0(Clone)/AXIS").transform;
		float before = turned.localEulerAngles.y;
		Assert.Contains("dragged THEME_0(Clone)", Play.Do("drag 300 1000 420 1000"));	// the model sits at world (0, 9)
		// The drag turns the model's AXIS about y while the finger moves.
		float turn = turned.localEulerAngles.y - before;
		Assert.NotEqual(0f, turn);
		Play.Wait(0.5f);
		Assert.Equal(turn, turned.localEulerAngles.y - before);	// it stops when the finger lifts
	}

	[Fact]
	public void Rules_selection_scrolls_to_its_row_and_a_theme_score_notice_replaces_the_bundled_data()
	{
		ToThemeScene(() =>
		{
			Seen();
			// Theme 7 is the open one, so the theme list scrolls its row to y 9.
			PlayerPrefs.SetString("themeState", "2,2,2,2,2,2,2,1,0,0");
			// A saved "theme8score" gives its count first and then that many values. Here 3
			// objects with 100, 200 and 300 replace the bundled data, and THEME_7 reads "0/3".
			PlayerPrefs.SetString("theme8score", "3,100,200,300");
		});
		Play.Wait(1.5f);
		Assert.Equal(9f, Play.Find("THEME_SCROLL/BOTTOM/THEMES").transform.localPosition.y, 3);
		Assert.Equal(3, Ms.pThemeData.ObjectCount);
		Assert.Equal(new[] { 100, 200, 300 }, Ms.pThemeData.Objects);
		Assert.Equal("0/3", Play.Find(Themes + "THEME_7/StartButton/TextMesh").GetComponent<tk2dTextMesh>().text);
	}
}
