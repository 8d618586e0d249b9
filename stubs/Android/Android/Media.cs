// Stand-in for Android.Media, a namespace that the app's files name in a using line and take
// nothing from: it holds the one type it is best known by, with no members, so that it exists.
namespace Android.Media
{
	public class MediaPlayer : Java.Lang.Object { }
}
