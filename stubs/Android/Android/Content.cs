// Stand-in for Android.Content and Android.Content.PM / Res: the context (activities, services and
// their bindings, broadcast receivers, system services), shared preferences (one JSON file per name
// in the app's data folder), the package manager (the app alone, Bluetooth LE as a feature) and
// resources (strings, colours and dimensions as the host loads them; drawables are placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Newtonsoft.Json;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		/// <summary>The app's private folder; the host sets it from --data. As on Android, it is also
		/// the Personal special folder (.NET reads that from XDG_DOCUMENTS_DIR and gives "" when it is missing).</summary>
		public static string DataDirectory {
			get { return dataDirectory; }
			set {
				dataDirectory = value;
				Directory.CreateDirectory (value);
				System.Environment.SetEnvironmentVariable ("XDG_DOCUMENTS_DIR", Path.GetFullPath (value));
			}
		}
		static string dataDirectory;
		static Context () { DataDirectory = Path.Combine (Directory.GetCurrentDirectory (), "appdata"); }

		public virtual Context ApplicationContext { get { return Application.Context ?? this; } }
		public virtual Resources Resources { get { return Resources.Instance; } }
		public virtual AssetManager Assets { get { return AssetManager.Instance; } }
		public virtual PackageManager PackageManager { get { return PackageManager.Instance; } }
		public const string DefaultPackageName = "com.fenrevio.fitnessband";
		public virtual string PackageName { get { return DefaultPackageName; } }
		public virtual Java.IO.File FilesDir { get { Directory.CreateDirectory (DataDirectory); return new Java.IO.File (DataDirectory); } }
		public virtual Java.IO.File CacheDir { get { var d = Path.Combine (DataDirectory, "cache"); Directory.CreateDirectory (d); return new Java.IO.File (d); } }

		public const string InputMethodService = "input_method";
		public const string AlarmService = "alarm";
		public const string BluetoothService = "bluetooth";
		public const string NotificationService = "notification";
		public const string PowerService = "power";
		public const string ConnectivityService = "connectivity";
		public const string LayoutInflaterService = "layout_inflater";
		public const string LocationService = "location";

		/// <summary>The system services the app asks for, made once a name.</summary>
		public virtual Java.Lang.Object GetSystemService (string name)
		{
			if (name == LayoutInflaterService)
				return Android.Views.LayoutInflater.From (this);
			return SystemServices.Get (name);
		}

		public virtual void StartActivity (Intent intent) { Android.App.ActivityStack.Start (this, intent); }
		public void StartActivity (Type type) { StartActivity (new Intent (this, type)); }
		/// <summary>A service of the app is made and told; an intent naming no class of the app goes to another app (none here answers it).</summary>
		public virtual ComponentName StartService (Intent intent) { if (intent.Component == null) { Android.App.ActivityStack.LastOutsideIntent = intent; return null; } return Android.App.Service.Start (intent); }
		public virtual bool StopService (Intent intent) { return Android.App.Service.Stop (intent.Component); }
		/// <summary>Binds to the service the intent names (made first with Bind.AutoCreate): the connection gets its binder.</summary>
		public virtual bool BindService (Intent service, IServiceConnection conn, Bind flags) { return Android.App.Service.BindTo (service, conn, flags); }
		public virtual void UnbindService (IServiceConnection conn) { Android.App.Service.Unbind (conn); }
		public virtual Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter) { Broadcasts.Register (this, receiver, filter); return null; }
		public virtual void UnregisterReceiver (BroadcastReceiver receiver) { Broadcasts.Unregister (receiver); }
		/// <summary>Sends the intent to the receivers whose filter has its action (registered ones and those the app declares).</summary>
		public virtual void SendBroadcast (Intent intent) { Broadcasts.Send (intent); }

		public virtual ISharedPreferences GetSharedPreferences (string name, FileCreationMode mode)
		{
			return SharedPreferences.Get (name);
		}

		public virtual string GetString (int resId) { return Resources.GetString (resId); }
		public virtual Android.OS.Looper MainLooper { get { return Android.OS.Looper.MainLooper; } }

		/// <summary>Reads the styleable's attributes (ids of Resource.Attribute members) from the layout's attributes.</summary>
		public TypedArray ObtainStyledAttributes (Android.Util.IAttributeSet set, int[] attrs)
		{
			return new TypedArray (set, attrs);
		}

		public TypedArray ObtainStyledAttributes (Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
		{
			return new TypedArray (set, attrs);
		}
	}

	public static class SystemServices
	{
		static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object> ();
		/// <summary>Makers of the services by name; each library part of the stand-in adds its own.</summary>
		public static readonly Dictionary<string, Func<Java.Lang.Object>> Makers = new Dictionary<string, Func<Java.Lang.Object>> {
			{ Context.InputMethodService, () => new Android.Views.InputMethods.InputMethodManager () },
			{ Context.NotificationService, () => new Android.App.NotificationManager () },
			{ Context.PowerService, () => new Android.OS.PowerManager () },
		};

		public static Java.Lang.Object Get (string name)
		{
			lock (services) {
				if (!services.TryGetValue (name, out var service) && Makers.TryGetValue (name, out var make))
					services [name] = service = make ();
				return service;
			}
		}
	}

	public class ActivityNotFoundException : Java.Lang.RuntimeException
	{
		public ActivityNotFoundException (string message) : base (message) { }
	}

	public enum FileCreationMode { Private = 0, WorldReadable = 1, WorldWriteable = 2, Append = 32768, MultiProcess = 4 }

	public interface ISharedPreferences
	{
		bool Contains (string key);
		string GetString (string key, string defValue);
		int GetInt (string key, int defValue);
		long GetLong (string key, long defValue);
		float GetFloat (string key, float defValue);
		bool GetBoolean (string key, bool defValue);
		IDictionary<string, object> All { get; }
		ISharedPreferencesEditor Edit ();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString (string key, string value);
		ISharedPreferencesEditor PutInt (string key, int value);
		ISharedPreferencesEditor PutLong (string key, long value);
		ISharedPreferencesEditor PutFloat (string key, float value);
		ISharedPreferencesEditor PutBoolean (string key, bool value);
		ISharedPreferencesEditor Remove (string key);
		ISharedPreferencesEditor Clear ();
		bool Commit ();
		void Apply ();
	}

	/// <summary>One JSON file per preferences name, under the data folder.</summary>
	public class SharedPreferences : ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferences> all = new Dictionary<string, SharedPreferences> ();
		readonly string file;
		readonly Dictionary<string, object> values;
		readonly object sync = new object ();

		SharedPreferences (string file)
		{
			this.file = file;
			values = File.Exists (file)
				? JsonConvert.DeserializeObject<Dictionary<string, object>> (File.ReadAllText (file)) ?? new Dictionary<string, object> ()
				: new Dictionary<string, object> ();
		}

		public static ISharedPreferences Get (string name)
		{
			var path = Path.Combine (Context.DataDirectory, "shared_prefs", name + ".json");
			lock (all) {
				if (!all.TryGetValue (path, out var prefs))
					all [path] = prefs = new SharedPreferences (path);
				return prefs;
			}
		}

		T Read<T> (string key, T defValue)
		{
			lock (sync) {
				if (!values.TryGetValue (key, out var v) || v == null)
					return defValue;
				return (T)Convert.ChangeType (v, typeof (T), System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		public bool Contains (string key) { lock (sync) return values.ContainsKey (key); }
		public string GetString (string key, string defValue) { return Read (key, defValue); }
		public int GetInt (string key, int defValue) { return Read (key, defValue); }
		public long GetLong (string key, long defValue) { return Read (key, defValue); }
		public float GetFloat (string key, float defValue) { return Read (key, defValue); }
		public bool GetBoolean (string key, bool defValue) { return Read (key, defValue); }
		public IDictionary<string, object> All { get { lock (sync) return new Dictionary<string, object> (values); } }
		public ISharedPreferencesEditor Edit () { return new Editor (this); }

		class Editor : ISharedPreferencesEditor
		{
			readonly SharedPreferences prefs;
			readonly Dictionary<string, object> changes = new Dictionary<string, object> ();
			readonly List<string> removals = new List<string> ();
			bool clear;

			public Editor (SharedPreferences prefs) { this.prefs = prefs; }
			ISharedPreferencesEditor Put (string key, object value) { changes [key] = value; return this; }
			public ISharedPreferencesEditor PutString (string key, string value) { return Put (key, value); }
			public ISharedPreferencesEditor PutInt (string key, int value) { return Put (key, value); }
			public ISharedPreferencesEditor PutLong (string key, long value) { return Put (key, value); }
			public ISharedPreferencesEditor PutFloat (string key, float value) { return Put (key, value); }
			public ISharedPreferencesEditor PutBoolean (string key, bool value) { return Put (key, value); }
			public ISharedPreferencesEditor Remove (string key) { removals.Add (key); return this; }
			public ISharedPreferencesEditor Clear () { clear = true; return this; }
			public void Apply () { Commit (); }

			public bool Commit ()
			{
				lock (prefs.sync) {
					if (clear)
						prefs.values.Clear ();
					foreach (var key in removals)
						prefs.values.Remove (key);
					foreach (var change in changes)
						prefs.values [change.Key] = change.Value;
					Directory.CreateDirectory (Path.GetDirectoryName (prefs.file));
					File.WriteAllText (prefs.file, JsonConvert.SerializeObject (prefs.values));
				}
				return true;
			}
		}
	}
}

namespace Android.Content.PM
{
	public class PackageInfo : Java.Lang.Object
	{
		public string VersionName { get; set; } = "1.0";
		public int VersionCode { get; set; } = 1;
		public string PackageName { get; set; }
	}

	public class PackageManager : Java.Lang.Object
	{
		internal static readonly PackageManager Instance = new PackageManager ();
		/// <summary>Only the app itself is installed on this device.</summary>
		public virtual PackageInfo GetPackageInfo (string packageName, PackageInfoFlags flags)
		{
			if (packageName != Android.App.Application.Context?.PackageName && packageName != Context.DefaultPackageName)
				throw new NameNotFoundException (packageName);
			return new PackageInfo { PackageName = packageName };
		}

		public virtual Android.Content.Intent GetLaunchIntentForPackage (string packageName) { return null; }

		/// <summary>The features this device has: Bluetooth LE (the simulated band's link) and little else.</summary>
		public static readonly HashSet<string> SystemFeatures = new HashSet<string> { FeatureBluetooth, FeatureBluetoothLe };
		public const string FeatureBluetooth = "android.hardware.bluetooth";
		public const string FeatureBluetoothLe = "android.hardware.bluetooth_le";
		public virtual bool HasSystemFeature (string name) { return SystemFeatures.Contains (name); }

		public class NameNotFoundException : Java.Lang.Exception
		{
			public NameNotFoundException (string name) : base (name) { }
		}
	}

	[Flags]
	public enum PackageInfoFlags { Activities = 1, MetaData = 128 }
}

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		internal static readonly Resources Instance = new Resources ();
		/// <summary>Looks a string resource up by id; the host fills it from Resources/values.</summary>
		public static Func<int, string> StringLookup { get; set; } = id => null;

		public virtual string GetString (int id) { return StringLookup (id) ?? throw new NotFoundException ("String resource ID #0x" + id.ToString ("x")); }
				public static Resources System { get { return Instance; } }

		/// <summary>The id of the Resource member of that kind and name, or 0.</summary>
		public virtual int GetIdentifier (string name, string defType, string defPackage)
		{
			return Android.Views.LayoutInflater.ResourceId (defType, name);
		}

		public virtual Android.Util.DisplayMetrics DisplayMetrics { get { return Android.Util.DisplayMetrics.Default; } }
		public virtual Configuration Configuration { get; } = new Configuration ();
		/// <summary>Looks a color resource up by id; the host fills it from Resources/values (else black).</summary>
		public static Func<int, Android.Graphics.Color?> ColorLookup { get; set; } = id => null;
		/// <summary>Looks a dimension resource up by id, in pixels; the host fills it from Resources/values.</summary>
		public static Func<int, float?> DimensionLookup { get; set; } = id => null;
		public virtual float GetDimension (int id) { return DimensionLookup (id) ?? throw new NotFoundException ("Dimension resource ID #0x" + id.ToString ("x")); }
		public virtual int GetDimensionPixelSize (int id) { var px = GetDimension (id); return px > 0 ? Math.Max (1, (int)(px + 0.5f)) : (int)px; }
		/// <summary>A drawable of the app: a blank placeholder that keeps its id.</summary>
		public virtual Android.Graphics.Drawables.Drawable GetDrawable (int id) { return new Android.Graphics.Drawables.ResourceDrawable (id); }
		public virtual Android.Graphics.Color GetColor (int id) { return Android.Resource.Color.Value (id) ?? ColorLookup (id) ?? Android.Graphics.Color.Black; }

		public class NotFoundException : Java.Lang.Exception
		{
			public NotFoundException (string message) : base (message) { }
		}
	}

	public class ColorStateList : Java.Lang.Object
	{
		public ColorStateList (int defaultColor) { DefaultColor = defaultColor; }
		public int DefaultColor { get; }
	}

	public class TypedArray : Java.Lang.Object
	{
		readonly Android.Util.IAttributeSet set;
		readonly int[] attrs;
		internal TypedArray (Android.Util.IAttributeSet set, int[] attrs) { this.set = set; this.attrs = attrs ?? new int[0]; }

		public int GetInt (int index, int defValue)
		{
			if (set == null || index < 0 || index >= attrs.Length)
				return defValue;
			var name = Android.Views.LayoutInflater.ResourceName ("attr", attrs [index]);
			return name == null ? defValue : set.GetAttributeIntValue (null, name, defValue);
		}

		string Name (int index) { return set == null || index < 0 || index >= attrs.Length ? null : Android.Views.LayoutInflater.ResourceName ("attr", attrs [index]); }
		public string GetString (int index) { var name = Name (index); return name == null ? null : set.GetAttributeValue (null, name); }
		public bool GetBoolean (int index, bool defValue) { var name = Name (index); return name == null ? defValue : set.GetAttributeBooleanValue (null, name, defValue); }
		public int GetResourceId (int index, int defValue) { var name = Name (index); return name == null ? defValue : set.GetAttributeResourceValue (null, name, defValue); }

		public void Recycle () { }
	}

	public class AssetManager : Java.Lang.Object
	{
		internal static readonly AssetManager Instance = new AssetManager ();
		/// <summary>The folder that holds the app's Assets; the host sets it.</summary>
		public static string Root { get; set; } = Path.Combine (AppContext.BaseDirectory, "Assets");
		public virtual Stream Open (string fileName) { return File.OpenRead (Path.Combine (Root, fileName)); }
		public virtual string[] List (string path)
		{
			var dir = Path.Combine (Root, path);
			return Directory.Exists (dir) ? Array.ConvertAll (Directory.GetFileSystemEntries (dir), Path.GetFileName) : new string[0];
		}
	}
}
