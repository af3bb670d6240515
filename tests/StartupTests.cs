/*
 * Walks the game from INITSCENE through the splash and still cut to Title and ThemeScene, covering
 * the map download, the map error popup and the storage permission popup. Fresh or reused data
 * folders from Play.Start model first and later starts on one device, and environment variables
 * set the language, network and map server address, with finally blocks putting back the ones a
 * test changes. The local Until sleeps one real millisecond per frame, so the map server, which
 * runs on real time, can answer while frames advance the simulated clock. LevelManager.inst
 * outlives each test, so the map test reloads the bundled map before it ends.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// From the start to ThemeScene (issue 4): splash, map check, still-cut, title and guest login, the map error
// popup, the storage permission popup.
public class StartupTests
{
	// The map server answers in real time while frames run on the simulated clock: each frame gives it a moment.
	static bool Until(Func<bool> condition, float seconds = 30f)
	{
		return Play.Until(() => { Thread.Sleep(1); return condition(); }, seconds);
	}

	[Fact]
	public void First_start_plays_the_story_then_goes_to_Title()
	{
		Play.Start();
		// The intro movie is reported in the host's output within the first half second, while the
		// logo is on screen.
		Assert.Contains("movie: google_play_intro.mp4", Play.Do("wait 0.5"));
		Assert.True(Play.Shown("Main Camera/MyLogo"));
		Assert.True(Until(() => Play.Shown("STILL_CUT")));
		// The story counts as seen as soon as it shows, and that saved flag is what lets a later
		// start skip it.
		Assert.Equal(1, PlayerPrefs.GetInt("STILLCUT"));
		// Five taps over four pages; the last page goes on by itself after 2 s.
		for (int tap = 0; tap < 5; tap++)
		{
			Assert.True(Until(() => Play.Shown("STILL_CUT/Hand")));
			// A page turn is checked by its sound, printed either by the click itself or during
			// the 0.3 seconds after it.
			Assert.Contains("sound: stillcut_page", Play.Do("click STILL_CUT/NEXT") + Play.Do("wait 0.3"));
		}
		Assert.True(Until(() => Application.loadedLevelName == "Title"));
	}

	[Fact]
	public void Second_start_goes_straight_to_Title()
	{
		string folder = Play.Start();
		Assert.True(Until(() => Play.Shown("STILL_CUT")));
		// Same folder, so STILLCUT is already saved; story records whether the still cut showed on
		// any frame before Title.
		Play.Start(folder);
		bool story = false;
		Assert.True(Until(() => { story |= Play.Shown("STILL_CUT"); return Application.loadedLevelName == "Title"; }));
		Assert.False(story);
	}

	[Fact]
	public void Newer_map_on_the_server_is_downloaded_and_played()
	{
		// With load false the server and map folder come up without starting the game, so the
		// served map can be changed first.
		Play.Start(load: false);
		// The copy differs only in its version (1 to 2) and level 1's move count (26 to 11), so
		// both values reveal which map the client loaded.
		string newer = File.ReadAllText(Path.Combine(Play.MapFolder, "MapInfo.json")).Replace("\"version\":1", "\"version\":2")
			.Replace("{\"Level\":1,\"MoveCount\":26,", "{\"Level\":1,\"MoveCount\":11,");
		string served = Path.Combine(Play.MapFolder, "MapInfo2.json");
		File.WriteAllText(served, newer);
		try
		{
			Play.Start();
			Assert.True(Until(() => Play.Shown("STILL_CUT")));
			// The downloaded map is saved in persistentDataPath as MapInfo.txt, exactly as the
			// server sent it.
			Assert.Equal(newer, File.ReadAllText(Application.persistentDataPath + "/MapInfo.txt"));
			Assert.Equal(2, LevelManager.inst.MapVersion);
			Assert.Equal(11, LevelManager.inst.GetLevelInfo(1)["count"]);
		}
		finally
		{
			// LevelManager.inst outlives the test: back to the bundled map.
			File.Delete(served);
			File.Delete(Application.persistentDataPath + "/MapInfo.txt");
			LevelManager.inst.LoadLevelInfoFromClient();
		}
	}

	[Theory]
	[InlineData("Korean", "off", null, "맵 데이터를 받아오는데\n실패하였습니다.", "확인")]
	[InlineData("French", null, "http://127.0.0.1:1/maptest/", "Failed to\nget map data\nfrom server.", "Confirm")]
	public void Unreachable_map_server_shows_the_error_popup_whose_OK_reloads_the_splash(string language, string network, string mapUrl, string text, string button)
	{
		Play.Start(load: false);
		// Kept so finally can put the address back for later tests.
		string oldUrl = Environment.GetEnvironmentVariable("GAME_MAPSERVERURL");
		Environment.SetEnvironmentVariable("GAME_SYSTEMLANGUAGE", language);
		Environment.SetEnvironmentVariable("GAME_NETWORK", network);
		// The Korean case turns the network off; the French case points at port 1 on loopback,
		// where the connection is expected to fail.
		if (mapUrl != null) Environment.SetEnvironmentVariable("GAME_MAPSERVERURL", mapUrl);
		try
		{
			Application.LoadLevel("INITSCENE");
			Assert.True(Until(() => Play.Shown("MapErrorPopup")));
			Assert.Equal(text, Play.Find("MapErrorPopup/TEXT").GetComponent<tk2dTextMesh>().text);
			Assert.Equal(button, Play.Find("MapErrorPopup/Button/TEXT").GetComponent<tk2dTextMesh>().text);
			Assert.False(Play.Shown("STILL_CUT"));

			GameObject mainSystem = Play.Find("MainSystem");
			Assert.Contains("clicked", Play.Do("click MapErrorPopup/Button"));
			// OK reloads the splash at once: the old MainSystem compares equal to null as a
			// destroyed Unity object, and a new one exists.
			Assert.Equal("splash", Application.loadedLevelName);
			Assert.True(mainSystem == null);
			Assert.NotNull(Play.Find("MainSystem"));
			// With the same failing settings, the new splash fails again and shows the popup.
			Assert.True(Until(() => Play.Shown("MapErrorPopup")));
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SYSTEMLANGUAGE", null);
			Environment.SetEnvironmentVariable("GAME_NETWORK", null);
			Environment.SetEnvironmentVariable("GAME_MAPSERVERURL", oldUrl);
		}
	}

	[Fact]
	public void Title_ends_on_the_guest_button_which_loads_the_profile_and_ThemeScene()
	{
		string folder = Play.Start();
		Assert.True(Until(() => Play.Shown("STILL_CUT")));
		Play.Start(folder);
		Assert.True(Until(() => Play.Shown("pf_LOGIN/LoginBtnGuest")));
		// On a later start the title shows the guest button with the splash prefab hidden.
		Assert.False(Play.Shown("pf_SPLASH"));

		Assert.Contains("sound: click", Play.Do("click pf_LOGIN/LoginBtnGuest"));
		Assert.False(Play.Shown("pf_LOGIN/LoginBtnGuest"));
		// Three simulated seconds let the profile load and the scene change to ThemeScene.
		Play.Wait(3f);
		// DataLoadInit read the profile's ad shares.
		Assert.Equal(new[] { 10, 90, 0 }, MonoSingleton<MainSystem>.inst.lsAds_Percent.ToArray());
		Assert.Equal("ThemeScene", Application.loadedLevelName);
	}

	[Fact]
	public void Storage_permission_is_asked_on_the_splash_until_allowed()
	{
		string folder = Play.Start();
		Assert.True(Until(() => Play.Shown("PermissionPopup/BlackBack")));
		Assert.True(Play.Shown("PermissionPopup/MainObject"));
		// A first denial only shows a toast and leaves the popup up.
		Assert.Contains("toast: Storage permission is needed to save the game data.", Play.Do("permission deny"));
		Assert.True(Play.Shown("PermissionPopup/MainObject"));
		Assert.False(Play.Shown("PermissionPopup/PermissionNeverCheck"));

		// A second denial blocks the permission: the popup tells the player to allow it in the settings.
		Assert.Contains("permission: asking", Play.Do("click PermissionPopup/MainObject/OKButton"));
		Play.Do("permission deny");
		Assert.True(Play.Shown("PermissionPopup/PermissionNeverCheck"));

		// A new fresh folder, so the earlier denials are not saved there.
		folder = Play.Start();
		Assert.True(Until(() => Play.Shown("PermissionPopup/BlackBack")));
		Assert.Contains("permission allow", Play.Do("permission allow"));
		Assert.False(Play.Shown("PermissionPopup/MainObject") || Play.Shown("PermissionPopup/BlackBack"));
		// Restarting with the folder where permission was allowed: the popup object exists, but
		// its MainObject stays hidden.
		Play.Start(folder);
		Assert.True(Until(() => Play.Find("PermissionPopup") != null));
		Assert.False(Play.Shown("PermissionPopup/MainObject"));
	}

	[Fact]
	public void A_reloaded_splash_answers_a_permission_result_once()
	{
		Play.Start();
		Assert.True(Until(() => Play.Shown("PermissionPopup/BlackBack")));
		// Splitting on "toast:" gives one more piece than the number of toasts printed, so equal
		// counts mean equal numbers of toasts.
		int toasts = Play.Do("permission deny").Split("toast:").Length;
		// Half an hour in the background restarts the game from INITSCENE: a new splash asks again.
		Play.Do("pause 1801");
		Play.Wait(0.5f);
		Assert.True(Until(() => Play.Shown("PermissionPopup/BlackBack")));
		// The same toast count after the reload shows that only the new splash answered the
		// result, not also the replaced one.
		Assert.Equal(toasts, Play.Do("permission deny").Split("toast:").Length);
	}
}
