/*
 * The user's band settings in the web-service stand-in's file: kept in the user's profile, in its
 * fitnessBand part, read and written under the store's lock.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace FenrevioServer
{
	public partial class Store
	{
		/// <summary>Keeps each {key, value} in the user's fitnessBand part, under the key's camel-case name (wear-while-using-equipment: wearWhileUsingEquipment).</summary>
		public void SaveBandSettings (string userId, JsonArray items)
		{
			lock (gate) {
				var user = db.Find<UserRow> (userId);
				var profile = JsonNode.Parse (user.Profile).AsObject ();
				var band = profile ["fitnessBand"] as JsonObject ?? new JsonObject ();
				foreach (var item in items) {
					var words = ((string)item ["key"]).Split ('-', StringSplitOptions.RemoveEmptyEntries);
					band [words [0] + string.Concat (words.Skip (1).Select (w => char.ToUpperInvariant (w [0]) + w.Substring (1)))] = item ["value"]?.DeepClone ();
				}
				profile ["fitnessBand"] = band;
				SaveProfile (user, profile);
			}
		}
	}
}
