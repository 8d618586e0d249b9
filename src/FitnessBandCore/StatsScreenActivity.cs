/*
 * Portrait-only activity with navigation drawers that hides the soft keyboard on start and handles
 * orientation and screen-size changes itself rather than being recreated; it shows a StatsScreen
 * fragment as its main content.
 */
using Android.App;
using Android.Content.PM;
using FitnessBandAndroid;
using Android.OS;

namespace FitnessBandCore
{
	[Activity (
		Label = "StatsScreenActivity", 
		WindowSoftInputMode=Android.Views.SoftInput.StateHidden, 
		Theme="@style/WhiteDesignCustomTheme",
		ScreenOrientation = ScreenOrientation.Portrait, 
		ConfigurationChanges=Android.Content.PM.ConfigChanges.Orientation | 
			Android.Content.PM.ConfigChanges.ScreenSize
	)]
	public class StatsScreenActivity : FitnessBandActivityWithDrawers, NavigationDrawerActivity
	{
		public StatsScreenActivity ()
		{
		}
		protected override void SetupView (Bundle savedInstanceState)
		{
			this.SetMainFragment (new StatsScreen (), false, true);
		}
	}
}
