/*
 * The app's preference store: one set of shared preferences (the app's default ones) that the
 * whole app reads and writes by key. A missing key reads as null, 0 or false.
 */
using Android.App;
using Android.Content;
using Android.Preferences;

namespace bellalio
{
	public static class CrossPrefs
	{
		static ISharedPreferences Prefs
		{
			get { return PreferenceManager.GetDefaultSharedPreferences (Application.Context); }
		}

		public static bool contains (string key)
		{
			return Prefs.Contains (key);
		}

		public static object Get (string key)
		{
			object value;
			return Prefs.All.TryGetValue (key, out value) ? value : null;
		}

		public static string getString (string key)
		{
			return Prefs.GetString (key, null);
		}

		public static int getInt (string key)
		{
			return Prefs.GetInt (key, 0);
		}

		public static float getFloat (string key)
		{
			return Prefs.GetFloat (key, 0f);
		}

		public static bool getBool (string key)
		{
			return Prefs.GetBoolean (key, false);
		}

		public static void putString (string key, string val)
		{
			Prefs.Edit ().PutString (key, val).Commit ();
		}

		public static void putInt (string key, int val)
		{
			Prefs.Edit ().PutInt (key, val).Commit ();
		}

		public static void putFloat (string key, float val)
		{
			Prefs.Edit ().PutFloat (key, val).Commit ();
		}

		public static void putBool (string key, bool val)
		{
			Prefs.Edit ().PutBoolean (key, val).Commit ();
		}

		public static void clearPrefForKey (string key)
		{
			Prefs.Edit ().Remove (key).Commit ();
		}
	}
}
