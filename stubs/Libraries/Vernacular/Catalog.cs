// Stands in for Vernacular's Catalog (the Vernacular localization library; no registry serves it).
// GetString hands the text to the loaded Implementation, or returns it as written when no
// translation is loaded; Format is string.Format. Android's catalog (Vernacular.AndroidCatalog,
// over Android resources) derives from it and overrides CoreGetString.
using System;

namespace Vernacular
{
	public abstract class Catalog
	{
		public static Catalog Implementation { get; set; }

		public static string GetString (string message, string comment = null)
		{
			return Implementation == null ? message : Implementation.CoreGetString (message);
		}

		public static string Format (string format, params object[] args)
		{
			return string.Format (format, args);
		}

		protected abstract string CoreGetString (string message);
	}
}

namespace FitnessBandCore.Vernacular
{
	// The app's FitnessBandCore code also names the catalog FitnessBandCore.Vernacular.Catalog.
	public abstract class Catalog : global::Vernacular.Catalog
	{
	}
}
