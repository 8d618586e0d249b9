// "text".Translate() / "text".TranslateFromContext("comment"): the screens' short form of Vernacular's
// Catalog.GetString (the app's translation catalog); used by StepsDashboardScreen.
namespace FitnessBandCore
{
	public static class StringTranslateExtensions
	{
		public static string Translate (this string text)
		{
			return Vernacular.Catalog.GetString (text);
		}

		public static string TranslateFromContext (this string text, string context)
		{
			return Vernacular.Catalog.GetString (text, context);
		}
	}
}
