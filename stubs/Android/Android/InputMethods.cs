// Stand-in for Android.Views.InputMethods: the soft keyboard, which has nothing to show here.
namespace Android.Views.InputMethods
{
	public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, ImeMaskAction = 255 }

	public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

	public enum ShowFlags { Implicit = 1, Forced = 2 }

	public class InputMethodManager : Java.Lang.Object
	{
		/// <summary>
		/// Does nothing, and the two calls below always report false, unlike Android's.
		/// </summary>
		public void ToggleSoftInput (ShowFlags showFlags, HideSoftInputFlags hideFlags) { }
		public bool HideSoftInputFromWindow (Android.OS.IBinder windowToken, HideSoftInputFlags flags) { return false; }
		public bool ShowSoftInput (Android.Views.View view, ShowFlags flags) { return false; }
	}
}
