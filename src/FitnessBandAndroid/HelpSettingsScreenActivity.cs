/*
 * Hosts the help menu inside a drawer activity and handles its actions. Each row picks a local
 * HTML page by the saved band model and opens it in a HelpSubScreen pushed onto the back stack;
 * the last row opens a support video fetched online. The band model is checked in a fixed order,
 * and the first match wins; an unmatched model gets the generic page. The hard-reset page and the
 * web-page push are static, so code outside this fragment can open them with its own
 * FragmentManager.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Content.PM;
using Android.Runtime;
using Android.Support.V4.App;
using Vernacular;

using FitnessBandCore;


namespace FitnessBandAndroid
{	
	[Activity (Label = "HelpSettingsScreenActivity", Theme = "@style/WhiteDesignCustomTheme", ScreenOrientation=ScreenOrientation.Portrait, ConfigurationChanges=ConfigChanges.Orientation|ConfigChanges.ScreenSize, WindowSoftInputMode=SoftInput.StateHidden)]
	public class HelpSettingsScreenActivity : FitnessBandActivityWithDrawers, NavigationDrawerActivity
	{
		public HelpSettingsScreenActivity ()
		{
		}

		protected override void SetupView (Bundle savedInstanceState)
		{
			// Hands the help menu fragment to the drawer activity as its main content.
			SetMainFragment (new HelpSettingsScreen (), false, true);
		}
	}
	
		
	/// <summary>
	/// Help menu fragment; like the calibration screen, it rebuilds its provider and adapter on
	/// every resume.
	/// </summary>
	public class HelpSettingsScreen : FitnessBandFragment
	{
		HelpSettingsListProvider Provider;
		HelpSettingsAdapter Adapter;
		private ListView lstSettings;
		private Button supportButton;

		public HelpSettingsScreen () : base ()
		{
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate (Resource.Layout.HelpSettings, null);
			
			if (view != null) {
				lstSettings = view.FindViewById<ListView> (Android.Resource.Id.List);
				lstSettings.ItemClick += (sender, e) => {
					RowSelected (e.Position);
				};
				
				supportButton = view.FindViewById <Button> (Resource.Id.supportButton);
				supportButton.Text = Catalog.GetString ("fenreVio Support & User Manual");
				// Opens the support link with ACTION_VIEW, so the system picks an app, such as a
				// browser, to show it.
				supportButton.Click += (object sender, EventArgs e) => {
					var url = SupportLinks.SupportUrl;
					var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse (url));
					Activity.StartActivity (intent);
				};
			}
			
			return view;
		}
		
		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}
		
		public override void OnResume()
		{
			base.OnResume ();
			
			Provider = new HelpSettingsListProvider ();
			Adapter = new HelpSettingsAdapter(Activity, Provider);
			lstSettings.Adapter = Adapter;

			Activity.SetProximaTitle (Catalog.GetString ("HELP"), null);
		}
		
		public override void OnPause()
		{
			base.OnPause ();
		}
		
		void RowSelected(int position)
		{
			var path = Adapter.ConvertPositionToIndexPath (position);
			// Every model check runs up front. The if-chains below test them in a fixed order, so
			// if more than one were true, the earlier branch would win.
			var fitnessBandIsFenrevioAct = FitnessBandService.IsFenrevioAct ();
			var fitnessBandIsFenrevioLink = FitnessBandService.IsFenrevioLink ();
			var fitnessBandIsFenrevioVue = FitnessBandService.IsFenrevioVue ();
			var fitnessBandIsFenrevioClassic = FitnessBandService.IsFenrevioClassic ();
			var fitnessBandIsFenrevioDuo = FitnessBandService.IsFenrevioDuo ();
			var fitnessBandIsFenrevioAxis = FitnessBandService.IsFenrevioAxis ();

			switch ((HelpSettingsListProvider.HelpListRows)path.Row) {
			case (HelpSettingsListProvider.HelpListRows.KnowYourBandRow):
				if (fitnessBandIsFenrevioAct) {
					GoToWebHelpScreen ("file:///android_asset/htmlFiles/ActKnowYourBand.html", Catalog.GetString ("YOUR BAND"));
				} else if (fitnessBandIsFenrevioVue) {
					GoToWebHelpScreen ("file:///android_asset/htmlFiles/VueKnowYourBand.html", Catalog.GetString ("YOUR BAND"));
				} else if(fitnessBandIsFenrevioLink) {
					GoToWebHelpScreen ("file:///android_asset/htmlFiles/LinkKnowYourBand.html", Catalog.GetString ("YOUR BAND"));
				} else if(fitnessBandIsFenrevioClassic) {
					GoToWebHelpScreen ("file:///android_asset/htmlFiles/ClassicKnowYourBand.html", Catalog.GetString ("YOUR BAND"));
				} else if(fitnessBandIsFenrevioDuo) {
					GoToWebHelpScreen ("file:///android_asset/htmlFiles/DuoKnowYourBand.html", Catalog.GetString ("YOUR BAND"));
				} else if(fitnessBandIsFenrevioAxis) {
					GoToWebHelpScreen ("file:///android_asset/htmlFiles/AxisKnowYourBand.html", Catalog.GetString ("YOUR BAND"));
				} else {
					// Fallback page for when no known model matches.
					GoToWebHelpScreen ("file:///android_asset/htmlFiles/KnowYourBand.html", Catalog.GetString ("YOUR BAND"));
				}
				break;
			case (HelpSettingsListProvider.HelpListRows.TroubleshootingRow):
				if (fitnessBandIsFenrevioAct) {
					GoToWebHelpScreen ("file:///android_asset/htmlFiles/ActTroubleshooting.html", Catalog.GetString ("TROUBLESHOOTING"));
				} else if (fitnessBandIsFenrevioVue) {
					GoToWebHelpScreen ("file:///android_asset/htmlFiles/VueTroubleshooting.html", Catalog.GetString ("TROUBLESHOOTING"));
				} else if(fitnessBandIsFenrevioLink) {
					GoToWebHelpScreen ("file:///android_asset/htmlFiles/LinkTroubleshooting.html", Catalog.GetString ("TROUBLESHOOTING"));
				} else if(fitnessBandIsFenrevioClassic) {
					GoToWebHelpScreen ("file:///android_asset/htmlFiles/ClassicTroubleshooting.html", Catalog.GetString ("TROUBLESHOOTING"));
				} else if(fitnessBandIsFenrevioDuo) {
					GoToWebHelpScreen ("file:///android_asset/htmlFiles/DuoTroubleshooting.html", Catalog.GetString ("TROUBLESHOOTING"));
				} else if(fitnessBandIsFenrevioAxis) {
					GoToWebHelpScreen ("file:///android_asset/htmlFiles/AxisTroubleshooting.html", Catalog.GetString ("TROUBLESHOOTING"));
				} else {
					GoToWebHelpScreen ("file:///android_asset/htmlFiles/Troubleshooting.html", Catalog.GetString ("TROUBLESHOOTING"));
				}
				break;
			case (HelpSettingsListProvider.HelpListRows.HardResetRow):
				// Goes through the static helper so this row and outside callers pick the same
				// model-specific page.
				GoToHardResetHelp (FragmentManager);
				break;
			case (HelpSettingsListProvider.HelpListRows.TroubleshootingVideoRow):
				GoToSupportVideo ();
				break;
			}
		}
		
		/// <summary>The saved band model's hard-reset page (the Help row; BusinessLayer.GoToHardResetHelp asks for it too).</summary>
		public static void GoToHardResetHelp (Android.Support.V4.App.FragmentManager fragmentManager)
		{
			if (FitnessBandService.IsFenrevioAct ()) {
				GoToWebHelpScreen ("file:///android_asset/htmlFiles/ActHardReset.html", Catalog.GetString ("HARD RESET"), fragmentManager);
			} else if (FitnessBandService.IsFenrevioVue ()) {
				GoToWebHelpScreen ("file:///android_asset/htmlFiles/VueHardReset.html", Catalog.GetString ("HARD RESET"), fragmentManager);
			} else if(FitnessBandService.IsFenrevioLink ()) {
				GoToWebHelpScreen ("file:///android_asset/htmlFiles/LinkHardReset.html", Catalog.GetString ("HARD RESET"), fragmentManager);
			} else if(FitnessBandService.IsFenrevioClassic ()) {
				GoToWebHelpScreen ("file:///android_asset/htmlFiles/ClassicHardReset.html", Catalog.GetString ("HARD RESET"), fragmentManager);
			} else if(FitnessBandService.IsFenrevioDuo ()) {
				GoToWebHelpScreen ("file:///android_asset/htmlFiles/DuoHardReset.html", Catalog.GetString ("HARD RESET"), fragmentManager);
			} else if(FitnessBandService.IsFenrevioAxis ()) {
				GoToWebHelpScreen ("file:///android_asset/htmlFiles/AxisHardReset.html", Catalog.GetString ("HARD RESET"), fragmentManager);
			} else {
				GoToWebHelpScreen ("file:///android_asset/htmlFiles/HardReset.html", Catalog.GetString ("HARD RESET"), fragmentManager);
			}
		}
		
		/// <summary>
		/// Instance overload that pushes onto this fragment's own FragmentManager.
		/// </summary>
		public void GoToWebHelpScreen(string filePath, string screenTitle)
		{
			GoToWebHelpScreen (filePath, screenTitle, FragmentManager);
		}
			
		public static void GoToWebHelpScreen(string filePath, string screenTitle, Android.Support.V4.App.FragmentManager fragmentManager)
		{
			// The page path and title are set on the fragment before it is committed.
			var fragment = new HelpSubScreen();
			fragment.FilePath = filePath;
			fragment.Title = screenTitle;
			fragmentManager
				.BeginTransaction ()
					.AddStandardFragmentTransactionAnimations ()
					.Replace (Resource.Id.fragment_container, fragment)
					.AddToBackStack (null).Commit ();
		}
		
		private void SendEmailWithSubject(string emailSubject)
		{
			Intent emailIntent = new Intent(Intent.ActionSend);
			emailIntent.SetType("text/plain");
			emailIntent.PutExtra(Intent.ExtraEmail, new string[] { "track-support@vendor.example" });
			emailIntent.PutExtra(Intent.ExtraSubject, emailSubject);
			StartActivity(Intent.CreateChooser(emailIntent, Catalog.GetString ("Send email...")));
		}

		public async void GoToSupportVideo()
		{
			// Progress shows while the video URL is fetched.
			ShowProgress (null, null, true);
			try
			{
				var url = await SupportLinks.GetSupportVideoUrl ();
				StartActivity (new Intent (Intent.ActionView, Android.Net.Uri.Parse (url)));
			}
			catch (Exception)
			{
				Alert (Catalog.GetString ("The video could not be opened. Check your internet connection."), false);
			}

			// Runs after both success and failure, so the progress indicator is always hidden once
			// the attempt ends.
			HideProgress ();
		}

	}
}
