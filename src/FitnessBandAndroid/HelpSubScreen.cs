/*
 * Shows a help page in a WebView, loading FilePath and setting the screen title from Title each
 * time the fragment resumes. A button opens the support link through an ACTION_VIEW intent.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Vernacular;
using FitnessBandCore;
using Android.Support.V4.Widget;
using Android.Webkit;

namespace FitnessBandAndroid
{
	public class HelpSubScreen : FitnessBandFragment
	{
		public string FilePath { get; set; }
		public string Title { get; set; }

		WebView webView;
		Button supportButton;

		public HelpSubScreen()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.fragment_help, null);
			// The lookups and the click handler are wired only when inflation returns a view.
			if (view != null)
			{
				webView = view.FindViewById<WebView>(Resource.Id.webView);
				supportButton = view.FindViewById<Button>(Resource.Id.supportButton);
				supportButton.Text = Catalog.GetString("iFit Support & User Manual");

				supportButton.Click += (sender, e) =>
				{
					var url = SupportLinks.SupportUrl;
					var supportIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
					Activity.StartActivity(supportIntent);
				};
			}
			return view;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override void OnResume()
		{
			base.OnResume();

			// FilePath and Title must be set before the first resume; the page reloads on every
			// resume, including the return from the support link.
			webView.LoadUrl(FilePath);
			Activity.SetProximaTitle(Title, null);
		}
	}
}
