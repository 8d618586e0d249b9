// Stand-in for Android.OS.Environment: the shared ("external") storage is a folder beside the app's
// private one, under the data folder the host was given.
namespace Android.OS
{
	public static class Environment
	{
		public static Java.IO.File ExternalStorageDirectory {
			get {
				var path = System.IO.Path.Combine (Android.Content.Context.DataDirectory, "sdcard");
				System.IO.Directory.CreateDirectory (path);
				return new Java.IO.File (path);
			}
		}
	}
}
