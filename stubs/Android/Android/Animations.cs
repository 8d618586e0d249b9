// Stand-in for Android.Views.Animations: animations do nothing here (no renderer).
namespace Android.Views.Animations
{
	public class Animation : Java.Lang.Object
	{
	}
}
