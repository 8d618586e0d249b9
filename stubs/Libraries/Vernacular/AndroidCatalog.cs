// Stands in for Vernacular's Android catalog, which reads the translations from the app's string
// resources (Resource.String). No translated strings ship here, so it hands back the text as written.
using System;

namespace Vernacular
{
	public class AndroidCatalog : Catalog
	{
		public AndroidCatalog (Android.Content.Res.Resources resources, Type stringsType)
		{
			Resources = resources;
			StringsType = stringsType;
		}

		public Android.Content.Res.Resources Resources { get; }
		public Type StringsType { get; }

		protected override string CoreGetString (string message)
		{
			return message;
		}
	}
}
