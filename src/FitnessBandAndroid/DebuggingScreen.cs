/*
 * Activity that inflates the debugging layout and, on each tap of its crash button, writes one
 * entry through Android's Log.Debug and one through Logger.L.
 */
using System;
using Android.App;
using Android.Media;
using Android.OS;
using Android.Util;
using Android.Widget;
using bellalio;

namespace FitnessBandAndroid
{
	[Activity (Label = "DebuggingScreen")]
	public class DebuggingScreen : Activity
	{
		public DebuggingScreen ()
		{
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			this.SetContentView (Resource.Layout.DebuggingScreen);

			// The lookup has to follow SetContentView, since before the layout is set FindViewById
			// finds no button.
			Button debuggingButton = FindViewById<Button> (Resource.Id.DebuggingCrashBtn);
			debuggingButton.Click += (object sender, EventArgs e) => {
				Log.Debug ("Log", "Logging via Log.Debug(String, String)"); // uses Android native logging
				Logger.L("Logging via Logger.L(String)", "OnCreate");
			};
		}
	}
}
