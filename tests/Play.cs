// Test helper: plays the game in-process as the host does, with a fresh data folder and the server stand-in
// running on this machine.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using UnityEngine;

static class Play
{
	static WebApplication server;
	public static string ServerUrl, MapFolder;

	/// <summary>A fresh device: new data folder, engine reset, scenes registered, servers running; loads INITSCENE.</summary>
	public static string Start(string dataFolder = null, bool load = true)
	{
		StartServer();
		dataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "m3test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_MAPSERVERURL", ServerUrl + "/maptest/matchearth_new/");
		Environment.SetEnvironmentVariable("GAME_GAMESERVERURL", ServerUrl + "/");
		Engine.Init(dataFolder);
		Host.Scenes.RegisterAll();
		if (load)
		{
			Application.LoadLevel("INITSCENE");
			Engine.Step();
		}
		return dataFolder;
	}

	static void StartServer()
	{
		if (server != null) return;
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		ServerUrl = "http://127.0.0.1:" + port;
		MapFolder = Path.Combine(Path.GetTempPath(), "m3map-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(MapFolder);
		File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "MapInfo.json"), Path.Combine(MapFolder, "MapInfo.json"));
		server = WebApplication.CreateBuilder().Build();
		MapServer.Map(server, "/maptest/matchearth_new/", MapFolder);
		GameServer.Map(server, Path.Combine(Path.GetTempPath(), "m3game-" + Guid.NewGuid().ToString("N")), Path.Combine(AppContext.BaseDirectory, "Resources", "settings.json"));
		server.Urls.Add(ServerUrl);
		server.StartAsync().Wait();
	}

	/// <summary>Runs a typed command as the host does and returns what it printed.</summary>
	public static string Do(string command)
	{
		var old = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { Host.Commands.Execute(command); }
		finally { Console.SetOut(old); }
		return output.ToString();
	}

	/// <summary>Runs the action and returns what the engine logged as errors (standard error) meanwhile.</summary>
	public static string Errors(Action action)
	{
		var old = Console.Error;
		var errors = new StringWriter();
		Console.SetError(errors);
		try { action(); }
		finally { Console.SetError(old); }
		return errors.ToString();
	}

	public static void Wait(float seconds) { Engine.Run(seconds); }

	public static GameObject Find(string path) { return Host.Commands.FindPath(path); }

	/// <summary>On screen: found, and it and its parents active.</summary>
	public static bool Shown(string path)
	{
		GameObject go = Find(path);
		for (Transform t = go == null ? null : go.transform; t != null; t = t.parent) if (!t.gameObject.activeSelf) return false;
		return go != null;
	}

	/// <summary>
	/// A device with these prefs saved (the story seen; when seen, the welcome and today's bonus too) goes from the start
	/// to ThemeScene once the persistent objects exist, loading the profile as the title's guest button does.
	/// </summary>
	public static string ToThemeScene(Action prefs = null, string data = null, bool seen = true)
	{
		data = Start(data, false);
		PlayerPrefs.SetInt("STILLCUT", 1);
		if (seen)
		{
			PlayerPrefs.SetInt("WelcomePopup", 1);
			PlayerPrefs.SetString("daily_reward_date", DateTime.UtcNow.AddDays(1).ToBinary().ToString());
		}
		if (prefs != null) prefs();
		PlayerPrefs.Save();
		Application.LoadLevel("INITSCENE");
		Xunit.Assert.True(Until(() => MonoSingleton<MainSystem>.inst_noneCreate != null, 5f));
		MonoSingleton<MainSystem>.inst.DataLoadInit();
		Application.LoadLevel("ThemeScene");
		Xunit.Assert.True(Until(() => Application.loadedLevelName == "ThemeScene", 2f));
		return data;
	}

	/// <summary>Runs frames until the condition holds or the time is up; true when it held.</summary>
	public static bool Until(Func<bool> condition, float seconds = 30f)
	{
		for (float t = 0; t < seconds; t += Engine.FrameStep)
		{
			if (condition()) return true;
			Engine.Step();
		}
		return condition();
	}
}
