// Stand-in for the part of Android's resource table that the app's generated Resource class
// mirrors: names and ids of its members (Resource.Layout, Resource.Id, Resource.String, …) both
// ways, for the layout inflater, Resources.GetIdentifier and the styled attributes; and the values
// of the string and color resources, read from Resources/values/*.xml. The host loads it with the
// app's Resource class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res
{
	public static class ResourceTable
	{
		/// <summary>Android's resource kinds by the name of the Resource class that holds them.</summary>
		static readonly Dictionary<string, string> kinds = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase) {
			{ "Animation", "anim" }, { "Attribute", "attr" }, { "Boolean", "bool" }, { "Dimension", "dimen" },
		};

		/// <summary>
		/// Reads the members of resourceClass's nested classes (each an Android kind: Layout is layout,
		/// Attribute attr, …) and the string and color values under the inflater's ResourceRoot.
		/// </summary>
		public static void Load (Type resourceClass)
		{
			var byName = new Dictionary<(string, string), int> ();
			var byId = new Dictionary<(string, int), string> ();
			foreach (var nested in resourceClass.GetNestedTypes ()) {
				var kind = kinds.TryGetValue (nested.Name, out var k) ? k : nested.Name.ToLowerInvariant ();
				foreach (var field in nested.GetFields (BindingFlags.Public | BindingFlags.Static).Where (f => f.FieldType == typeof (int))) {
					int id = (int)field.GetValue (null);
					byName [(kind, field.Name)] = id;
					if (!byId.ContainsKey ((kind, id)))
						byId [(kind, id)] = field.Name;
				}
			}
			Android.Views.LayoutInflater.ResourceId = (kind, name) => byName.TryGetValue ((kind, name), out var id) ? id : 0;
			Android.Views.LayoutInflater.ResourceName = (kind, id) => byId.TryGetValue ((kind, id), out var name) ? name : null;

			var strings = new Dictionary<int, string> ();
			var colors = new Dictionary<int, Android.Graphics.Color> ();
			var dimens = new Dictionary<int, float> ();
			var values = Path.Combine (Android.Views.LayoutInflater.ResourceRoot, "values");
			if (Directory.Exists (values))
				foreach (var file in Directory.GetFiles (values, "*.xml"))
					foreach (var element in XDocument.Load (file).Root.Elements ()) {
						var name = (string)element.Attribute ("name");
						if (name == null || !byName.TryGetValue ((element.Name.LocalName, name), out var id))
							continue;
						if (element.Name.LocalName == "string")
							strings [id] = Unescape (element.Value);
						else if (element.Name.LocalName == "color")
							colors [id] = Android.Graphics.Color.ParseColor (element.Value.Trim ());
						else if (element.Name.LocalName == "dimen")
							dimens [id] = float.Parse (new string (element.Value.Trim ().TakeWhile (c => char.IsDigit (c) || c == '.').ToArray ()), System.Globalization.CultureInfo.InvariantCulture);
					}
			Resources.StringLookup = id => strings.TryGetValue (id, out var text) ? text : null;
			Resources.ColorLookup = id => colors.TryGetValue (id, out var color) ? color : (Android.Graphics.Color?)null;
			Resources.DimensionLookup = id => dimens.TryGetValue (id, out var size) ? size : (float?)null;
		}

		/// <summary>A string resource's text as Android reads it: \' \" \n \t escapes.</summary>
		static string Unescape (string text)
		{
			return text.Replace ("\\'", "'").Replace ("\\\"", "\"").Replace ("\\n", "\n").Replace ("\\t", "\t");
		}
	}
}
