// Stand-in for Android.Views.LayoutInflater: reads Resources/layout/<name>.axml and builds the
// view tree, creating each element's class with (Context, IAttributeSet) and setting its id, text,
// hint, visibility, enabled, image, orientation and the layout params its parent makes of it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;

namespace Android.Views
{
	public class LayoutInflater : Java.Lang.Object
	{
		const string AndroidNs = "http://schemas.android.com/apk/res/android";
		readonly Context context;

		/// <summary>The folder that holds layout/, values/…; the host sets it.</summary>
		public static string ResourceRoot { get; set; } = Path.Combine (AppContext.BaseDirectory, "Resources");
		/// <summary>Finds the name of a Resource.Layout/Id member from its value and back (set by the host).</summary>
		public static Func<string, int, string> ResourceName { get; set; } = (kind, id) => null;
		public static Func<string, string, int> ResourceId { get; set; } = (kind, name) => 0;

		LayoutInflater (Context context) { this.context = context; }
		public static LayoutInflater From (Context context) { return new LayoutInflater (context); }
		public static LayoutInflater FromContext (Context context) { return From (context); }

		public View Inflate (int resource, ViewGroup root) { return Inflate (resource, root, root != null); }

		public View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			var name = ResourceName ("layout", resource) ?? throw new Android.Content.Res.Resources.NotFoundException ("Layout resource ID #0x" + resource.ToString ("x"));
			var file = Path.Combine (ResourceRoot, "layout", name + ".axml");
			if (!File.Exists (file))
				file = Path.Combine (ResourceRoot, "layout", name + ".xml");
			var xml = XDocument.Load (file).Root;
			var view = Create (xml);
			if (root != null)
				view.LayoutParameters = LayoutParamsFor (root, xml);
			if (root != null && attachToRoot) {
				root.AddView (view);
				return root;
			}
			return view;
		}

		View Create (XElement element)
		{
			var attrs = new AttributeSet (element);
			var fragment = element.Name.LocalName == "fragment";
			var type = fragment ? typeof (Android.Widget.FrameLayout) : FindType (element.Name.LocalName);
			var view = (View)Activator.CreateInstance (type, context, attrs);
			inflatedWith.AddOrUpdate (view, attrs);
			var id = attrs.GetAttributeValue (AndroidNs, "id");
			if (id != null)
				view.Id = id.StartsWith ("@android:") ? PlatformId (id.Substring (id.IndexOf ('/') + 1)) : ResourceId ("id", id.Substring (id.IndexOf ('/') + 1));
			if (fragment && context is Android.App.Activity host) // <fragment android:name>: a frame holding that fragment
				host.FragmentManager.AddFromLayout ((Android.App.Fragment)Activator.CreateInstance (FindType (attrs.GetAttributeValue (AndroidNs, "name"))), (ViewGroup)view);
			var text = attrs.GetAttributeValue (AndroidNs, "text");
			// Only @string/ references are looked up here; any other value, even another @
			// reference, is shown as written, where Android resolves it.
			if (text != null && view is Android.Widget.TextView tv)
				tv.Text = text.StartsWith ("@string/") ? context.GetString (ResourceId ("string", text.Substring (8))) : text;
			var hint = attrs.GetAttributeValue (AndroidNs, "hint");
			if (hint != null && view is Android.Widget.TextView hv)
				hv.Hint = hint.StartsWith ("@string/") ? context.GetString (ResourceId ("string", hint.Substring (8))) : hint;
			switch (attrs.GetAttributeValue (AndroidNs, "visibility")) {
			case "gone": view.Visibility = ViewStates.Gone; break;
			case "invisible": view.Visibility = ViewStates.Invisible; break;
			}
			if (attrs.GetAttributeValue (AndroidNs, "enabled") == "false")
				view.Enabled = false;
			var src = attrs.GetAttributeValue (AndroidNs, "src");
			if (src != null && src.StartsWith ("@drawable/") && view is Android.Widget.ImageView image)
				image.SetImageResource (ResourceId ("drawable", src.Substring (10)));
			if (view is Android.Widget.LinearLayout ll && attrs.GetAttributeValue (AndroidNs, "orientation") == "vertical")
				ll.Orientation = Android.Widget.Orientation.Vertical;
			if (view is ViewGroup group)
				foreach (var child in element.Elements ()) {
					var childView = child.Name.LocalName == "include"
						? Inflate (ResourceId ("layout", child.Attribute ("layout").Value.Substring (8)), null, false)
						: Create (child);
					// For an include, these params come from the include tag's own layout_
					// attributes, with wrap_content where it has none, and they replace those of
					// the included root; Android keeps the root's params unless the include sets
					// both width and height, and it also applies the include's id, which is
					// ignored here.
					childView.LayoutParameters = LayoutParamsFor (group, child);
					group.AddView (childView);
				}
			return view;
		}

		/// <summary>An @android:id/name: the platform's own id (Android.Resource.Id), not the app's.</summary>
		static int PlatformId (string name)
		{
			return (int)(typeof (Android.Resource.Id).GetField (name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase)?.GetValue (null) ?? 0);
		}

		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<View, IAttributeSet> inflatedWith = new System.Runtime.CompilerServices.ConditionalWeakTable<View, IAttributeSet> ();

		/// <summary>The layout attributes a view was inflated with (null for a view made in code).</summary>
		public static IAttributeSet AttributesOf (View view)
		{
			return inflatedWith.TryGetValue (view, out var attrs) ? attrs : null;
		}

		/// <summary>As the parent makes them from layout_width/height/margins: its own kind of layout params.</summary>
		static ViewGroup.LayoutParams LayoutParamsFor (ViewGroup parent, XElement element)
		{
			string Attr (string name) { return element.Attribute (XName.Get (name, AndroidNs))?.Value; }
			// A missing layout_width or layout_height becomes wrap_content here, where Android's
			// inflater throws.
			int width = Size (Attr ("layout_width"), ViewGroup.LayoutParams.WrapContent), height = Size (Attr ("layout_height"), ViewGroup.LayoutParams.WrapContent);
			ViewGroup.MarginLayoutParams p;
			if (parent is Android.Widget.LinearLayout) {
				var lp = new Android.Widget.LinearLayout.LayoutParams (width, height);
				if (float.TryParse (Attr ("layout_weight"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var weight))
					lp.Weight = weight;
				p = lp;
			} else if (parent is Android.Widget.RelativeLayout)
				p = new Android.Widget.RelativeLayout.LayoutParams (width, height);
			else
				p = new ViewGroup.MarginLayoutParams (width, height);
			int margin = Size (Attr ("layout_margin"), 0);
			p.SetMargins (Size (Attr ("layout_marginLeft"), margin), Size (Attr ("layout_marginTop"), margin), Size (Attr ("layout_marginRight"), margin), Size (Attr ("layout_marginBottom"), margin));
			return p;
		}

		/// <summary>match_parent, wrap_content, or a size in dp/sp/px.</summary>
		static int Size (string value, int otherwise)
		{
			switch (value) {
			case null: return otherwise;
			case "match_parent":
			case "fill_parent": return ViewGroup.LayoutParams.MatchParent;
			case "wrap_content": return ViewGroup.LayoutParams.WrapContent;
			}
			var unit = value.EndsWith ("dp") || value.EndsWith ("dip") ? ComplexUnitType.Dip : value.EndsWith ("sp") ? ComplexUnitType.Sp : ComplexUnitType.Px;
			// A reference such as @dimen/name does not parse and gives the default, where Android
			// would resolve it.
			return float.TryParse (value.TrimEnd ('d', 'i', 'p', 's', 'x'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var number)
				? (int)TypedValue.ApplyDimension (unit, number, DisplayMetrics.Default) : otherwise;
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type> ();

		/// <summary>Android widget names are looked up in the stand-in; full names in every loaded assembly.</summary>
		static Type FindType (string name)
		{
			lock (types) {
				if (types.TryGetValue (name, out var known))
					return known;
				var candidates = name.Contains ('.')
					? new[] { name, name.Replace ("android.support.v4.widget", "Android.Support.V4.Widget").Replace ("android.support.v4.view", "Android.Support.V4.View").Replace ("com.google.android.gms", "Android.Gms") }
					: new[] { "Android.Widget." + name, "Android.Views." + name, "Android.Webkit." + name };
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies ())
					foreach (var candidate in candidates) {
						// The lookup ignores case, so a tag such as linearlayout finds
						// LinearLayout, which Android's inflater would not do.
						var t = asm.GetType (candidate, false, true);
						if (t != null)
							return types [name] = t;
					}
				// Android reports an unknown tag with an InflateException instead.
				throw new InvalidOperationException ("No view class for layout element " + name);
			}
		}

		class AttributeSet : Java.Lang.Object, IAttributeSet
		{
			readonly List<XAttribute> attributes;
			public AttributeSet (XElement element) { attributes = element.Attributes ().Where (a => !a.IsNamespaceDeclaration).ToList (); }
			public int AttributeCount { get { return attributes.Count; } }
			public string GetAttributeName (int index) { return attributes [index].Name.LocalName; }
			public string GetAttributeValue (int index) { return attributes [index].Value; }
			public string GetAttributeValue (string namespaceUri, string name)
			{
				return attributes.FirstOrDefault (a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri))?.Value;
			}
			public int GetAttributeIntValue (string namespaceUri, string name, int defaultValue)
			{
				return int.TryParse (GetAttributeValue (namespaceUri, name), out var v) ? v : defaultValue;
			}
			public bool GetAttributeBooleanValue (string namespaceUri, string name, bool defaultValue)
			{
				return bool.TryParse (GetAttributeValue (namespaceUri, name), out var v) ? v : defaultValue;
			}
			public int GetAttributeResourceValue (string namespaceUri, string name, int defaultValue)
			{
				var v = GetAttributeValue (namespaceUri, name);
				if (v == null || !v.StartsWith ("@"))
					return defaultValue;
				var parts = v.Substring (1).Replace ("+", "").Split ('/');
				return ResourceId (parts [0], parts [1]);
			}
		}
	}
}
