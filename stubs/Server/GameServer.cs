// Stands in for the game server: POST /galsafen with form field "data" = AES text of the request JSON
// (scheme at the top of src/GalsafenUtils.Utils.cs); the reply is AES text of {"result":true,...} or
// {"result":false,"failreason":...}. Each user is kept by UDID in {folder}/{UDID}.json: {"userdata":{...}}, plus
// "quitdate" once the user withdrew. Types: "userdata" (merges the sent userdata), "kakaologin" (answers the kept
// userdata), "quitgame" (drops the userdata, keeps the quit date). A withdrawn user's next requests get
// "rejoin block period" with that quitdate; the client computes nothing from it, so the block has no end here.
// Program.cs options: --game-folder DIR (env SERVER_GAME_FOLDER, default game/ beside the program); the settings are
// src/Resources/settings.json under the working directory, the repository root.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class GameServer
{
	static readonly object gate = new object();

	/// <summary>The key is GAME_AESKEY when set (as in the game), else the "aesKey" of the settings file.</summary>
	public static void Map(WebApplication app, string folder, string settingsFile)
	{
		string secret = Environment.GetEnvironmentVariable("GAME_AESKEY");
		if (string.IsNullOrEmpty(secret))
			secret = JsonNode.Parse(File.ReadAllText(settingsFile))["aesKey"].GetValue<string>();
		byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes(secret));
		Directory.CreateDirectory(folder);

		app.MapPost("/galsafen", async (HttpRequest request) =>
		{
			JsonObject packet = null;
			try { packet = JsonNode.Parse(Decrypt(key, (await request.ReadFormAsync())["data"].ToString())) as JsonObject; }
			catch (Exception e) when (e is FormatException || e is CryptographicException || e is JsonException || e is ArgumentException || e is InvalidOperationException) { }
			return Results.Text(Encrypt(key, (packet == null ? Fail("bad data") : Answer(packet, folder)).ToJsonString()));
		});
	}

	static JsonObject Answer(JsonObject packet, string folder)
	{
		string type = packet["type"]?.ToString(), udid = packet["UDID"]?.ToString();
		if (type != "userdata" && type != "kakaologin" && type != "quitgame") return Fail("unknown type");
		if (string.IsNullOrEmpty(udid)) return Fail("missing UDID");
		if (type == "userdata" && !(packet["userdata"] is JsonObject)) return Fail("bad data");

		lock (gate)
		{
			string file = Path.Combine(folder, Path.GetFileName(udid) + ".json");
			JsonObject user = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject { ["userdata"] = new JsonObject() };
			if (user["quitdate"] != null)
			{
				JsonObject blocked = Fail("rejoin block period");
				blocked["quitdate"] = user["quitdate"].DeepClone();
				return blocked;
			}

			JsonObject userdata = user["userdata"].AsObject();
			if (type == "userdata")
				foreach (var field in packet["userdata"].AsObject())
					userdata[field.Key] = field.Value?.DeepClone();
			else if (type == "quitgame")
				user = new JsonObject { ["quitdate"] = DateTime.Now.ToString("s") };
			File.WriteAllText(file, user.ToJsonString());

			var ok = new JsonObject { ["result"] = true };
			if (type != "quitgame") ok["userdata"] = userdata.DeepClone();
			return ok;
		}
	}

	static JsonObject Fail(string reason) { return new JsonObject { ["result"] = false, ["failreason"] = reason }; }

	// Base64 of IV + AES-CBC cipher; either alphabet is read, the standard one is written.
	static string Decrypt(byte[] key, string text)
	{
		string base64 = text.Trim().Replace('-', '+').Replace('_', '/');
		byte[] packet = Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			return Encoding.UTF8.GetString(aes.DecryptCbc(packet.AsSpan(16), packet.AsSpan(0, 16)));
		}
	}

	static string Encrypt(byte[] key, string json)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			aes.GenerateIV();
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(json), aes.IV);
			byte[] packet = new byte[16 + cipher.Length];
			aes.IV.CopyTo(packet, 0);
			cipher.CopyTo(packet, 16);
			return Convert.ToBase64String(packet);
		}
	}
}
