// Stand-in for platform namespaces that the app's files name in a using line and take nothing from
// (Android.Database, Android.Media, Android.Hardware, Android.Appwidget,
// java.util.regex, the OpenGL ES bindings): each holds the one type it is best known by, with no
// members, so that the namespace exists.
namespace Android.Database
{
	public interface ICursor { }
}

namespace Android.Media
{
	public class MediaPlayer : Java.Lang.Object { }
}


namespace Android.Hardware
{
	public class SensorManager : Java.Lang.Object { }
}

namespace Android.Appwidget
{
	public class AppWidgetManager : Java.Lang.Object { }
}

namespace Java.Util.Regex
{
	public sealed class Pattern : Java.Lang.Object { }
}

namespace Javax.Microedition.Khronos.Opengles
{
	public interface IGL10 { }
}
