/*
 * Hosts the main settings list in a drawer activity. SettingsScreen gives ListScreen a
 * SettingsScreenModel for its rows and navigation, and on every resume it asks the band for its
 * watch setting and sets the title.
 */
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
	[Activity (Label = "SettingsScreenActivity", Theme = "@style/WhiteDesignCustomTheme", ScreenOrientation=ScreenOrientation.Portrait, ConfigurationChanges=ConfigChanges.Orientation|ConfigChanges.ScreenSize, WindowSoftInputMode=SoftInput.StateHidden)]
	public class SettingsScreenActivity : FitnessBandActivityWithDrawers, NavigationDrawerActivity
	{
		public SettingsScreenActivity ()
		{
		}

		protected override void SetupView (Bundle savedInstanceState)
		{
			// Hands the settings fragment to the drawer activity as its main content.
			SetMainFragment (new SettingsScreen (), false, true);
		}
	}

	public class SettingsScreen : ListScreen
	{
		public SettingsScreen () : base ()
		{
		}

		public override void OnCreate (Bundle bundle)
		{
			// Model is set before base.OnCreate, so it already exists when ListScreen's own
			// OnCreate runs.
			Model = new SettingsScreenModel (Activity, Activity.SupportFragmentManager, BusinessLayer);

			base.OnCreate (bundle);
		}

		public override void OnResume ()
		{
			base.OnResume ();
			
			// The band's watch setting is requested on each resume, not only the first time.
			BusinessLayer.RequestFitnessBandWatchSetting ();
			Activity.SetProximaTitle (Catalog.GetString ("SETTINGS"), null);
		}
	}
}
