// Told by FitnessBandApp when the app's first activity starts (foreground) and its last one stops (background).
namespace FitnessBandAndroid
{
	public interface IForegroundListener
	{
		void OnBecameForeground();
		void OnBecameBackground();
	}
}
