// Stand-in for Android.Provider's MediaStore: the names of the intents that ask the camera or the
// gallery app for a picture (no such app is on this device: they go out as outside intents).
namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
	}
}
