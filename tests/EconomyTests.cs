using System;
using System.Globalization;
using UnityEngine;
using Xunit;

// Hearts, the shop, gems and the rewarded ads (J18-J24), played in ThemeScene through the host's builders.
public class EconomyTests
{
	const string Shop = "MainSystem/SHOP_POPUP/MainObject/";
	static MainSystem Ms { get { return MonoSingleton<MainSystem>.inst; } }

	// A device with these prefs goes from the start to ThemeScene (story, welcome and daily bonus seen), the profile
	// loaded as the title's guest button does.
	static string ToThemeScene(Action prefs = null, string data = null)
	{
		data = Play.ToThemeScene(prefs, data);
		Play.Wait(1.5f);
		return data;
	}

	// A device whose saved hearts are these, the next one due in 30 minutes.
	static void Hearts(int life)
	{
		var profile = new UserHeartProfile { next_life_time = DateTime.Now.AddMinutes(30) };
		profile["life"] = life;
		UserProfileUtils.WriteHeartOnDevice(profile);
	}

	// The refill and unlimited timers read the phone's wall clock, which frames do not move: moving the profile's
	// times back is the clock moving on by that much.
	static void ClockForward(TimeSpan span)
	{
		UserHeartProfile profile = HeartSystem.local_heart_profile;
		profile.next_life_time -= span;
		if (profile.unlimited_heart != default(DateTime)) profile.unlimited_heart -= span;
	}

	static string Click(string path) { string said = Play.Do("click " + path); Assert.Contains("clicked", said); return said; }
	// The heart HUD of the scene on screen.
	static string HeartText() { return HeartSystem.instance.HeartCountText.text; }
	static string GemText() { return HeartSystem.instance.gemCount.text; }
	static string TimerText() { return HeartSystem.instance.HeartCoolTimeText.Text; }
	static bool TimerShown() { return HeartSystem.instance.HeartCoolTimeBoard.activeSelf; }
	static bool UnlimitedShown() { return HeartSystem.instance.HeartUnlimitedImg.activeSelf; }
	static int TimerSeconds() { var t = TimerText().Split(':'); return int.Parse(t[0]) * 60 + int.Parse(t[1], CultureInfo.InvariantCulture); }
	static int SavedLife() { return UserProfileUtils.ReadHeartProfileFromDevice()["life"]; }
	static void StartLevel() { Click("THEME_SCROLL/TOP/StartButton"); Play.Wait(1.5f); }

	[Fact]
	public void Job1_hearts_refill_spend_regain_and_survive_a_restart()
	{
		string data = ToThemeScene();
		Assert.Equal("5", HeartText());		// a new profile has none; the refill routine fills it to lifes_limit
		Assert.False(TimerShown());

		StartLevel();
		Assert.Equal(4, SavedLife());
		data = ToThemeScene(null, data);		// a restart finds the spent heart
		Assert.Equal("4", HeartText());
		int left = TimerSeconds();
		Assert.InRange(left, 1, 60);		// refilling_time is minutes: one heart a minute
		ClockForward(TimeSpan.FromSeconds(20));
		Play.Wait(1.1f);
		Assert.InRange(TimerSeconds(), left - 21, left - 19);

		ClockForward(TimeSpan.FromSeconds(left));
		Play.Wait(1.1f);
		Assert.Equal("5", HeartText());
		Assert.False(TimerShown());
	}

	[Fact]
	public void Job2_no_heart_popup_shop_ad_and_close()
	{
		ToThemeScene(() => Hearts(0));
		Assert.Equal("0", HeartText());
		StartLevel();
		Assert.True(Play.Shown("MainSystem/NOHEART_POPUP"));
		Assert.Equal("ThemeScene", Application.loadedLevelName);

		Click("MainSystem/NOHEART_POPUP/MainObject/SHOP");
		Assert.False(Play.Shown("MainSystem/NOHEART_POPUP"));
		Assert.True(Play.Shown("MainSystem/SHOP_POPUP"));
		Assert.Equal((int)MainSystem.ShopTapType.eHeart, Play.Find(Shop + "TAP_BUTTON").GetComponent<tk2dUIToggleButtonGroup>().SelectedIndex);
		Click(Shop + "CLOSE");

		StartLevel();
		Assert.Contains("ad: showing 2", Click("MainSystem/NOHEART_POPUP/MainObject/AD"));
		Assert.Contains("ad watched", Play.Do("ad watched"));
		Play.Wait(0.5f);
		Assert.Equal("1", HeartText());
		Assert.True(Play.Shown("MainSystem/REWARD_POPUP/MainObject/HEART"));
		Click("MainSystem/REWARD_POPUP/MainObject/OK");
		Click("MainSystem/NOHEART_POPUP/MainObject/CLOSE");
		Assert.False(Play.Shown("MainSystem/NOHEART_POPUP"));
	}

	[Fact]
	public void Job3_shop_prices_goods_and_refusal()
	{
		ToThemeScene(() => PlayerPrefs.SetInt("gemcount", 400));
		Click("HUD/HEART");
		Play.Wait(0.5f);
		Assert.True(Play.Shown("MainSystem/SHOP_POPUP"));
		Assert.False(Play.Shown(Shop + "ITEM") || Play.Shown(Shop + "PACKAGE"));	// the heart tab's page only

		Click(Shop + "HEART/0");		// 5 hearts for 50
		Click(Shop + "TAP_BUTTON/ITEM_TAB");
		Assert.False(Play.Shown(Shop + "HEART"));
		Click(Shop + "ITEM/ITEM0/0");		// 3 of item 0 for 25
		Click(Shop + "ITEM/ITEM6/1");		// 7 Shuffle for 50
		Click(Shop + "ITEM/ITEM7/2");		// 12 MoveUp for 150
		Click(Shop + "TAP_BUTTON/PACKAGE_TAB");
		Click(Shop + "PACKAGE/0");		// 5 hearts and 1 of items 0-5 for 100
		Play.Wait(0.5f);
		Assert.Equal(25, PlayerPrefs.GetInt("gemcount"));
		Assert.Equal("25", GemText());
		Assert.Equal("15", HeartText());
		Assert.Equal("4,1,1,1,1,1", PlayerPrefs.GetString("ITEMINFO"));
		Assert.Equal(7, PlayerPrefs.GetInt("ShuffleItem"));
		Assert.Equal(12, PlayerPrefs.GetInt("MoveUpItem"));

		Click(Shop + "TAP_BUTTON/HEART_TAB");
		Click(Shop + "HEART/1");		// 150: too few gems, the gem popup instead
		Click(Shop + "TAP_BUTTON/ITEM_TAB");
		Click(Shop + "ITEM/ITEM1/0");		// 50
		Play.Wait(0.5f);
		Assert.True(Play.Shown("MainSystem/GEM_POPUP"));
		Assert.Equal(25, PlayerPrefs.GetInt("gemcount"));
		Assert.Equal("15", HeartText());
		Assert.Equal("4,1,1,1,1,1", PlayerPrefs.GetString("ITEMINFO"));
	}

	[Fact]
	public void Job4_gem_popup_ad_gives_gems_and_a_closed_ad_nothing()
	{
		ToThemeScene();
		Assert.Equal("0", GemText());
		Click("HUD/HEART");
		Click(Shop + "HEART/0");
		Assert.Contains("ad: showing 1", Click("MainSystem/GEM_POPUP/MainObject/OK"));
		Assert.False(Play.Shown("MainSystem/GEM_POPUP"));
		Assert.Contains("ad watched", Play.Do("ad watched"));
		Assert.Equal("15", GemText());
		Assert.True(Play.Shown("MainSystem/REWARD_POPUP/MainObject/GEM"));
		Click("MainSystem/REWARD_POPUP/MainObject/OK");

		Click(Shop + "HEART/0");
		Assert.Contains("ad: showing 1", Click("MainSystem/GEM_POPUP/MainObject/OK"));
		Assert.Contains("ad closed", Play.Do("ad closed"));
		Assert.Equal("no ad is showing", Play.Do("ad watched").Trim());
		Assert.Equal("15", GemText());
		Assert.Equal(15, PlayerPrefs.GetInt("gemcount"));
	}

	[Fact]
	public void Job5_no_ads_package_saves_noad_and_hides_its_button()
	{
		string data = ToThemeScene();
		Click("HUD/HEART");
		Play.Wait(0.5f);
		Click(Shop + "TAP_BUTTON/PACKAGE_TAB");
		Click(Shop + "PACKAGE/4");
		Assert.False(Play.Shown(Shop + "PACKAGE/4"));
		Assert.Equal(1, PlayerPrefs.GetInt("noad"));
		Assert.Equal(0, PlayerPrefs.GetInt("gemcount"));		// the code charges nothing for it (§9)

		ToThemeScene(null, data);
		Click("HUD/HEART");
		Play.Wait(0.5f);
		Click(Shop + "TAP_BUTTON/PACKAGE_TAB");
		Assert.False(Play.Shown(Shop + "PACKAGE/4"));
	}

	[Fact]
	public void Job6_unlimited_hearts_spend_none_until_they_run_out()
	{
		ToThemeScene(() => PlayerPrefs.SetInt("gemcount", 260));
		Click("HUD/HEART");
		Click(Shop + "HEART/3");		// unlimited for 250
		Click(Shop + "CLOSE");
		Play.Wait(0.5f);
		Assert.Equal(10, PlayerPrefs.GetInt("gemcount"));
		Assert.True(UnlimitedShown());
		Assert.Equal("", HeartText());
		Assert.Equal("23:59", TimerText());

		StartLevel();
		Assert.Equal(5, SavedLife());

		ClockForward(TimeSpan.FromDays(1));
		Play.Wait(0.5f);
		Assert.False(HeartSystem.HeartLimitedCheck());
		Assert.False(UnlimitedShown());
	}

	// The refill catches up on time away: one heart per interval past, up to the limit, the next due in what is left.
	[Fact]
	public void Refill_catches_up_after_time_away()
	{
		ToThemeScene(() =>
		{
			var profile = new UserHeartProfile { next_life_time = DateTime.Now.AddSeconds(-70) };
			profile["life"] = 2;
			UserProfileUtils.WriteHeartOnDevice(profile);
		});
		Assert.Equal("4", HeartText());
		Assert.InRange(TimerSeconds(), 45, 50);
	}
}
