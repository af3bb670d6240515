// Stands in for the map server: plain GETs of {prefix}version.txt and {prefix}{file}, served from one folder.
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class MapServer
{
	/// <summary>
	/// Serves the folder's files. version.txt ({"version":N,"name":FILE}) is the folder's own when it
	/// has one; otherwise it names the folder's map with the highest "version".
	/// </summary>
	public static void Map(WebApplication app, string prefix, string folder)
	{
		app.MapGet(prefix + "{file}", (string file) =>
		{
			string path = Path.Combine(folder, Path.GetFileName(file));
			if (File.Exists(path))
				return Results.Text(File.ReadAllText(path));
			if (file != "version.txt")
				return Results.NotFound();

			var latest = Directory.GetFiles(folder)
				.Select(f => new { name = Path.GetFileName(f), version = JsonDocument.Parse(File.ReadAllText(f)).RootElement.GetProperty("version").GetInt32() })
				.OrderByDescending(m => m.version).First();
			return Results.Text(JsonSerializer.Serialize(latest));
		});
	}
}
