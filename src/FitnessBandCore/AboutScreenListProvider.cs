/*
 * Feeds a list screen one section whose rows are the given strings in order, with no detail,
 * header or footer text; the count passed as staticRows is kept in a public field for callers.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using System.Collections.Generic;

namespace FitnessBandCore
{
	public class AboutScreenListProvider : ListProvider
	{
		private List<string> aboutSections = new List<string>();

		public int staticRows;

		public AboutScreenListProvider (List<string> aboutSections, int staticRows)
		{
			this.aboutSections = aboutSections;
			this.staticRows = staticRows;
		}

		public override int GetRowCount (int section)
		{
			return aboutSections.Count;
		}
			
		public override int GetSectionCount ()
		{
			return 1;
		}

		public override string GetTextForRow (int section, int row) 
		{
			// Row indexes the list directly, so a row at or past Count throws.
			return aboutSections [row];
		}

		public override string GetDetailTextForRow (int section, int row)
		{
			return null;
		}

		public override string GetSectionHeaderText (int section)
		{
			return null;
		}

		public override string GetSectionFooterText (int section)
		{
			return null;
		}
    }
}
