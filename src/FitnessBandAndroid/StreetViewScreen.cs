/*
 * Hosts a WebView that loads a local HTML page with JavaScript enabled. When the address box fires
 * an editor action, it hides the keyboard and passes the text to the page's
 * updateStreetViewWithAddress function.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Webkit;
using Android.Views.InputMethods;

namespace FitnessBandAndroid
{
	[Activity (Label = "StreetViewScreen")]			
	public class StreetViewScreen : Activity
	{
		private WebView streetWebView;

		public StreetViewScreen ()
		{
		}

		protected override void OnCreate (Bundle bundle)
		{		
			base.OnCreate (bundle);

			// Create your application here
			SetContentView (Resource.Layout.StreetViewScreen);

			EditText streetText = FindViewById<EditText> (Resource.Id.streetTextBox);
			streetText.EditorAction += (object sender, TextView.EditorActionEventArgs e) =>
			{
				// The handler does not check the action id, so any editor action from the box
				// triggers an update.
				this.KeyboardDonePressed((EditText)sender );
			};

			streetWebView = FindViewById<WebView> (Resource.Id.streetWebView);
			streetWebView.Settings.JavaScriptEnabled = true;
			string localPath= "file:///android_asset/Core/Source/PrototypeScreens/StreetViewScreen/streetview.html"; 
			streetWebView.LoadUrl(localPath);
		} 

		void KeyboardDonePressed (EditText sender)
		{
			// Dismiss the keyboard
			InputMethodManager inMgr = (InputMethodManager) GetSystemService (Android.Content.Context.InputMethodService);
			inMgr.HideSoftInputFromWindow (sender.WindowToken, HideSoftInputFlags.None);

			// Perform an update on the map view
			this.LoadNewAddress ( ((TextView)sender).Text );
		}

		void LoadNewAddress (string address)
		{
			// The address goes inside a single-quoted JavaScript string literal, which is why it
			// is escaped first.
			streetWebView.LoadUrl( "javascript:updateStreetViewWithAddress('" + EscapeForJavaScript (address) + "');" );
		}

		static string EscapeForJavaScript (string value)
		{
			if (value == null) {
				return string.Empty;
			}
			// Backslashes are doubled first, so the backslashes added later are not doubled again.
			// For example, a\b' becomes a\\b\'. Doing quotes first would turn ' into \\', which
			// would end the string early.
			return value.Replace ("\\", "\\\\").Replace ("'", "\\'").Replace ("\r", "\\r").Replace ("\n", "\\n");
		}

	}
}
