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

	public static void Wait(float seconds) { Engine.Run(seconds); }

	public static GameObject Find(string path) { return Host.Commands.FindPath(path); }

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
