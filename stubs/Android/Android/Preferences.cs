// Stand-in for Android.Preferences: the app's default shared preferences.
using Android.Content;

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		public static ISharedPreferences GetDefaultSharedPreferences (Context context)
		{
			return SharedPreferences.Get ((context?.PackageName ?? Context.DefaultPackageName) + "_preferences");
		}
	}
}
