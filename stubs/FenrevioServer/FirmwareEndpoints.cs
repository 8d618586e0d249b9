/*
 * The firmware host of the web-service stand-in (the app's firmware:baseUrl; FirmwareDownloader and
 * AppVersionDownloader read it), served from a folder of its own (--firmware DIR, default the
 * firmware folder beside the server):
 *   GET wearable/versions.json              the folder's versions.json (FirmwareDownloader.VersionFile:
 *                                           linkLatest, ...), its files' url, metadataUrl and
 *                                           bootloaderUrl made absolute against wearable/ on this host
 *   GET wearable/latest_app_versions.json   the app versions that may update firmware ({track, core})
 *   GET wearable/{file}                     a file of the folder as it is (an image, its metadata)
 * The folder holds a Link image newer than the sample band's (Intel HEX from 0x1000, opening with its
 * version's ASCII text, which the simulated band runs and reports after the update) and its metadata.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace FenrevioServer
{
	public static partial class Server
	{
		static void MapFirmware (WebApplication app, string folder)
		{
			app.MapGet ("wearable/{name}", (string name, HttpRequest request) => {
				string path = Path.Combine (folder, name);
				if (name != Path.GetFileName (name) || !File.Exists (path))
					return Results.NotFound ();
				if (name != "versions.json")
					return Results.File (File.ReadAllBytes (path), name.EndsWith (".json") ? "application/json" : "application/octet-stream");
				var here = new Uri (request.Scheme + "://" + request.Host + "/wearable/");
				var versions = JsonNode.Parse (File.ReadAllText (path)).AsObject ();
				foreach (var file in versions.Select (v => v.Value).OfType<JsonObject> ())
					foreach (var key in new[] { "url", "metadataUrl", "bootloaderUrl" })
						if (file [key] is JsonValue value && value.TryGetValue (out string link) && link.Length > 0)
							file [key] = new Uri (here, link).ToString ();
				return Results.Json (versions);
			});
		}
	}
}
