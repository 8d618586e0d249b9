// Stand-in for java.lang.Class and java.util.Date, as far as the binding code (src/HockeyApp, src/Net/Hockeyapp) names
// them (return types of UpdateManagerListener), and java.util.Locale's default language (the
// machine's culture). Partial, so other parts of the stand-in may add to them.
namespace Java.Lang
{
	public sealed partial class Class : Object
	{
	}
}

namespace Java.Util
{
	public partial class Date : Java.Lang.Object
	{
	}

	public class Locale : Java.Lang.Object
	{
		public static Locale Default
		{
			get { return new Locale (); }
		}

		public string Language
		{
			get { return System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName; }
		}
	}
}
