/*
 * Drives the game's network layer against the local game server that Play.Start brings up,
 * checking what reaches the server and how failures surface in NetworkManager's fail popup. Each
 * test first calls Started, which loads INITSCENE and waits for the persistent MainSystem and
 * NetworkManager. Requests go either through MainSystem's own calls or through Send, which wraps a
 * packet in a NetworkProcess and runs frames until its callback fires. The failure tests repoint
 * GAME_GAMESERVERURL at a socket that never answers or that refuses, and rely on the next request
 * using the new value. The notice tests reset the process-wide NoticeManager, feed it a fixed
 * packet and drive its boards by their buttons.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The game server stand-in (§8): saving goods, server failures; notices and remote options (J30); the new-version board (J31).
public class ServerTests
{
	// A started game in SPLASH, with the persistent MainSystem and NetworkManager.
	static MainSystem Started(string dataFolder = null)
	{
		// A null folder gives a fresh temp data folder; passing the same folder again models a
		// restart of the same device.
		Play.Start(dataFolder);
		// Both objects appear a few frames after INITSCENE loads, so the singletons are read only
		// after this wait, which uses Until's default of 30 simulated seconds.
		Assert.True(Play.Until(() => Play.Find("NetworkManager") != null && Play.Find("MainSystem") != null));
		return MonoSingleton<MainSystem>.inst;
	}

	/// <summary>
	/// Returns the answered process, or null when no answer came within 10 simulated seconds.
	/// </summary>
	static NetworkManager.NetworkProcess Send(Hashtable packet)
	{
		NetworkManager.NetworkProcess answered = null;
		MonoSingleton<NetworkManager>.inst.StartProcess(new NetworkManager.NetworkProcess("galsafen", packet, p => answered = p));
		// The callback runs inside a frame, so stepping frames with Play.Until is what carries the
		// request through to its answer.
		Play.Until(() => answered != null, 10f);
		return answered;
	}


	[Fact]
	public void Job1_SaveGoodsInfo_keeps_hearts_and_unlimited_time_on_the_server()
	{
		MainSystem ms = Started();
		HeartSystem.HeartDataLoad();
		HeartSystem.GetHeartUP(3);
		HeartSystem.SetUnlimitedHeart();
		NetworkManager.NetworkProcess answered = null;
		ms.SaveGoodsInfo(p => answered = p);
		Assert.True(Play.Until(() => answered != null));
		Assert.True((bool)answered._responseJson["result"]);

		// Asked again (the login answer carries the kept userdata): the same hearts and time.
		Hashtable kept = (Hashtable)Send(NetworkManager.CreatePacket(NetworkStringKeys.Game.login))._responseJson["userdata"];
		// Gold is compared as text because the Hashtable holds whatever numeric type the JSON
		// parser produced, which need not match nGold's type.
		Assert.Equal(ms.nGold.ToString(), kept["gold"].ToString());
		Assert.Equal(ms.strUnlimitedHeart, kept["unlimited"]);
		Assert.False(Play.Shown("NetworkManager/NetworkFailPopup"));
	}

	[Fact]
	public void Job2_a_refused_request_shows_the_fail_popup_retry_resends_it_OK_goes_to_the_splash()
	{
		Started();
		// A request type the server does not take.
		var process = new NetworkManager.NetworkProcess("galsafen", NetworkManager.CreatePacket(NetworkStringKeys.Rank.rankingresult));
		MonoSingleton<NetworkManager>.inst.StartProcess(process);
		Assert.True(Play.Until(() => Play.Shown("NetworkManager/NetworkFailPopup")));
		Assert.Equal("unknown type", process._responseJson["failreason"]);
		Assert.True(Play.Shown("NetworkManager/BlackBack") && Play.Shown("NetworkManager/NetworkFailPopup/RetryButton"));

		// Clearing the response lets the later wait tell the resent request's answer apart from
		// the first one.
		process._responseJson = null;
		Assert.Contains("clicked", Play.Do("click NetworkManager/NetworkFailPopup/RetryButton"));
		// Retry first hides the popup; the 1-second limit keeps the old popup from being mistaken
		// for the one the resend brings back.
		Assert.True(Play.Until(() => !Play.Shown("NetworkManager/NetworkFailPopup"), 1f));
		// The resend is refused the same way, so a fresh response and the popup both come back.
		Assert.True(Play.Until(() => process._responseJson != null && Play.Shown("NetworkManager/NetworkFailPopup")));

		Play.Do("click NetworkManager/NetworkFailPopup/OkButton");
		Assert.True(Play.Until(() => Application.loadedLevelName == "splash", 2f));
		Assert.True(Play.Until(() => Play.Find("NetworkManager") != null, 2f));
		Assert.False(Play.Shown("NetworkManager/NetworkFailPopup"));
	}

	[Fact]
	public void Job2_a_withdrawn_user_gets_the_withdraw_popup_with_only_OK()
	{
		MainSystem ms = Started();
		// After quitgame the server treats the user as withdrawn, so the next request is answered
		// with a failure that the popup shows without Retry.
		Assert.True((bool)Send(NetworkManager.CreatePacket(NetworkStringKeys.Common.quitgame))._responseJson["result"]);

		ms.SaveGoodsInfo();
		Assert.True(Play.Until(() => Play.Shown("NetworkManager/NetworkFailPopup")));
		Assert.False(Play.Shown("NetworkManager/NetworkFailPopup/RetryButton"));
		// With Retry hidden, OK is centred at x 0.
		Assert.Equal(0f, Play.Find("NetworkManager/NetworkFailPopup/OkButton").transform.localPosition.x);
		Play.Do("click NetworkManager/NetworkFailPopup/OkButton");
		Assert.True(Play.Until(() => Application.loadedLevelName == "splash", 2f));
	}

	[Fact]
	public void Job2_no_answer_in_time_retries_once_silently_then_shows_the_popup()
	{
		MainSystem ms = Started();
		// A server that takes the connection and never answers.
		var silent = new TcpListener(IPAddress.Loopback, 0);
		var taken = new System.Collections.Generic.List<TcpClient>();
		silent.Start();
		try
		{
			Environment.SetEnvironmentVariable("GAME_GAMESERVERURL", "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/");
			// The requests that reached it, given up to a second to come to n.
			Func<int, int> Requests = n =>
			{
				// Accepts pending connections in up to 20 slices of 50 ms of real time, stopping
				// once n are taken; the real sleep lets the client's socket connect while the
				// simulated clock stands still.
				for (int i = 0; i < 20 && taken.Count < n; i++, Thread.Sleep(50))
					while (silent.Pending()) taken.Add(silent.AcceptTcpClient());
				return taken.Count;
			};
			ms.SaveGoodsInfo();
			// At 1.9 simulated seconds only the first request has arrived, and by 2.1 the retry
			// has, so the timeout lies between the two, about 2 seconds.
			Play.Wait(1.9f);
			Assert.Equal(1, Requests(1));
			Play.Wait(0.2f);
			Assert.Equal(2, Requests(2));
			Assert.False(Play.Shown("NetworkManager/NetworkFailPopup"));
			// Five more seconds bring the popup, and waiting for a third request still finds only
			// two, so exactly one retry is silent.
			Play.Wait(5f);
			Assert.True(Play.Shown("NetworkManager/NetworkFailPopup"));
			Assert.Equal(2, Requests(3));
		}
		finally
		{
			// Done in finally so the accepted sockets and the port are released even when an
			// assertion fails.
			taken.ForEach(c => c.Close());
			silent.Stop();
		}
	}

	[Fact]
	public void Job2_a_request_that_cannot_reach_the_server_shows_the_fail_popup_and_retry_sends_it()
	{
		MainSystem ms = Started();
		// A port that nothing listens on: the connection is refused.
		var closed = new TcpListener(IPAddress.Loopback, 0);
		// Starting and then stopping a listener reserves a free port number that nothing listens
		// on afterwards, so connecting to it is refused.
		closed.Start();
		Environment.SetEnvironmentVariable("GAME_GAMESERVERURL", "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port + "/");
		closed.Stop();
		NetworkManager.NetworkProcess answered = null;
		ms.SaveGoodsInfo(p => answered = p);
		Assert.True(Play.Until(() => Play.Shown("NetworkManager/NetworkFailPopup/RetryButton")));

		// The URL is restored before Retry so the resend reaches the working local server and its
		// answer fires the callback.
		Environment.SetEnvironmentVariable("GAME_GAMESERVERURL", Play.ServerUrl + "/");
		Play.Do("click NetworkManager/NetworkFailPopup/RetryButton");
		Assert.True(Play.Until(() => answered != null));
		Assert.False(Play.Shown("NetworkManager/NetworkFailPopup"));
	}

	static string Url64(string text)
	{
		// URL-safe Base64 without padding: "ab" encodes as "YWI=" in standard Base64 and becomes
		// "YWI" here.
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
	}

	static Hashtable Notice(long seq, string title, string message)
	{
		return new Hashtable { { "seq", seq }, { "title", Url64(title) }, { "message", Url64(message) } };
	}

	static Hashtable Notices()
	{
		// Judging by the assertions below, the e_notice entries become boards sorted by seq (2, 5,
		// 9), the k_notice one is left out for the player's language, and the last four set
		// options rather than showing.
		return new Hashtable { { "notice", new ArrayList {
			Notice(9, "e_notice new theme", "Theme 3 is coming."),
			Notice(2, "e_notice welcome", "Welcome back!"),
			Notice(5, "e_notice event", "Double score weekend."),
			Notice(7, "k_notice 공지", "한국어 공지"),
			Notice(11, "theme_open:1,1,0", ""),
			Notice(12, "bomb_bonus:07", ""),
			Notice(13, "ads_percent:20,70,10", ""),
			Notice(14, "theme3score", "0,31000"),
		} } };
	}

	/// <summary>
	/// Notice boards are scene roots, found by the name of the instantiated template.
	/// </summary>
	static GameObject[] Boards() { return Engine.Roots().Where(r => r.name == "NoticeTemplate(Clone)").ToArray(); }

	static string Text(GameObject board) { return board.transform.Find("MainObject/ScrollArea/Container/Content/NUTJOB_TEXT").GetComponent<RPGTextMesh>().Text; }

	static void Tap(GameObject board, string button) { board.transform.Find("MainObject/" + button).GetComponent<tk2dUIItem>().Click(); }

	// The notice manager of a new run of the app (it lives as long as the process).
	static NoticeManager NewRun()
	{
		// Destroying the current instance makes the next sharedInstance read create a new one, as
		// a new run of the app would.
		Object.DestroyImmediate(NoticeManager.sharedInstance);
		return NoticeManager.sharedInstance;
	}

	[Fact]
	public void Job3_notices_in_the_players_language_show_sorted_and_a_checked_one_stays_hidden_after_a_restart()
	{
		// A fixed folder is kept so the second Started reopens the same saved data.
		string data = Path.Combine(Path.GetTempPath(), "m3test-" + Guid.NewGuid().ToString("N"));
		MainSystem ms = Started(data);
		NoticeManager notices = NewRun();
		notices.Parse(Notices());
		// "theme_open:1,1,0" opens the first two themes, giving ThemeLock 2 and bThemeOpen {true,
		// true, false}; "bomb_bonus:07" is stored as 7.
		Assert.Equal(2, ms.ThemeLock);
		Assert.Equal(new[] { true, true, false }, ms.bThemeOpen);
		Assert.Equal(7, PlayerPrefs.GetInt("bomb_bonus"));
		Assert.Equal(new[] { 20, 70, 10 }, new[] { 1, 2, 3 }.Select(i => PlayerPrefs.GetInt("ads_value" + i)));
		Assert.Equal("0,31000", PlayerPrefs.GetString("theme3score"));

		notices.ShowNotice();
		GameObject[] boards = Boards();
		// The board texts come out in seq order: 2, 5, 9.
		Assert.Equal(new[] { "Welcome back!", "Double score weekend.", "Theme 3 is coming." }, boards.Select(Text));
		Assert.Equal(3, notices.GetBoardCount());
		Play.Wait(0.5f);
		Assert.True(boards.All(b => b.transform.Find("MainObject").gameObject.activeSelf && b.transform.Find("BlackBack").gameObject.activeSelf));

		// boards[2] is the top board; OK closes it for this run only.
		Tap(boards[2], "OkButton");             // the top board: OK
		Tap(boards[1], "CheckBox");             // then: check (it closes too)
		Play.Wait(0.1f);
		Assert.Equal(new[] { "Welcome back!" }, Boards().Select(Text));
		notices.BackButtonClicked();            // back closes the last one
		Play.Wait(0.1f);
		Assert.Empty(Boards());
		Assert.Equal(0, notices.GetBoardCount());

		// The next start the same day: the checked notice is not shown again.
		Started(data);
		// The check on seq 5 survives the restart, while seq 9, closed only with OK, shows again.
		notices = NewRun();
		notices.Parse(Notices());
		notices.ShowNotice();
		Assert.Equal(new[] { "Welcome back!", "Theme 3 is coming." }, Boards().Select(Text));
	}

	[Fact]
	public void Job4_the_new_version_board_shows_OK_alone_when_forced_OK_and_Cancel_otherwise()
	{
		Started();
		NewVersionBoard board = MonoSingleton<NewVersionBoard>.inst;
		Transform main = Play.Find("NewVersionBoard/MainObject").transform;
		Assert.False(main.gameObject.activeSelf);

		// Forced (true): only OK is offered, centred at x 0.
		board.OpenBoard(true, "");
		Play.Wait(0.5f);
		Assert.Equal("A new version is available.\nPlease update the game.", main.Find("Message/NUTJOB_TEXT").GetComponent<RPGTextMesh>().Text);
		Assert.True(Play.Shown("NewVersionBoard/MainObject/OkButton") && !Play.Shown("NewVersionBoard/MainObject/CancelButton"));
		Assert.Equal(0f, main.Find("OkButton").localPosition.x);
		// The board shows by its scale: one when open, zero once OK or Cancel closes it along with
		// BlackBack.
		Assert.Equal(Vector3.one, main.localScale);
		Play.Do("click NewVersionBoard/MainObject/OkButton");
		Play.Wait(0.5f);
		Assert.False(Play.Shown("NewVersionBoard/BlackBack"));
		Assert.Equal(Vector3.zero, main.localScale);

		board.OpenBoard(false, "");
		Play.Wait(0.5f);
		Assert.True(Play.Shown("NewVersionBoard/MainObject/OkButton") && Play.Shown("NewVersionBoard/MainObject/CancelButton"));
		// When not forced, the two buttons sit side by side at x -4 and 4.
		Assert.Equal(new[] { -4f, 4f }, new[] { main.Find("OkButton").localPosition.x, main.Find("CancelButton").localPosition.x });
		Play.Do("click NewVersionBoard/MainObject/CancelButton");
		Play.Wait(0.5f);
		Assert.False(Play.Shown("NewVersionBoard/BlackBack"));
		Assert.Equal(Vector3.zero, main.localScale);
	}
}
