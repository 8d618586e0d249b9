/*
 * Defines the read-only contract a settings list screen uses: how many sections and rows there
 * are, and the label, detail text, header and footer for each position.
 */
using System;
using Newtonsoft.Json;
using Android.Bluetooth;
using bellalio;
using Android.Content;
using Android.Runtime;

namespace FitnessBandCore
{
	public abstract class ListProvider
	{
		public abstract int GetRowCount (int section);
		public abstract int GetSectionCount ();

		public abstract String GetTextForRow (int section, int row);
		public abstract String GetDetailTextForRow (int section, int row);
		public abstract String GetSectionHeaderText (int section);
		public abstract String GetSectionFooterText (int section);
	}
}
