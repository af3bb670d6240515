// Stands in for the game's servers on this machine: the map server (MapServer.cs) and the game server (GameServer.cs).
// Options: --url URL (env SERVER_URL, default http://127.0.0.1:8089); --map-folder DIR (env SERVER_MAP_FOLDER,
// default map/ beside the program, a copy of the bundled map src/Resources/MapInfo.json), served at /maptest/matchearth_new/.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;

WebApplication app = WebApplication.CreateBuilder().Build();

MapServer.Map(app, "/maptest/matchearth_new/",
	Option("--map-folder", "SERVER_MAP_FOLDER", Path.Combine(AppContext.BaseDirectory, "map")));
GameServer.Map(app, Option("--game-folder", "SERVER_GAME_FOLDER", Path.Combine(AppContext.BaseDirectory, "game")),
	Path.Combine("src", "Resources", "settings.json"));

app.Run(Option("--url", "SERVER_URL", "http://127.0.0.1:8089"));

string Option(string name, string env, string fallback)
{
	int i = Array.IndexOf(args, name);
	if (i >= 0 && i + 1 < args.Length) return args[i + 1];
	return Environment.GetEnvironmentVariable(env) ?? fallback;
}
