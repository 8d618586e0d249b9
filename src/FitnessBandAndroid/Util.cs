// The log tags of the screens (FitnessBandApp logs under the base screen's tag, as MainActivity does).
namespace FitnessBandAndroid
{
	public static class Util
	{
		public static class SCREEN_CONSTANTS
		{
			public const string BASE_SCREEN = "BaseScreen";
		}
	}
}
