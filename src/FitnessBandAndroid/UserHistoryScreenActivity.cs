/*
 * Hosts the user history screen in a portrait-only activity with navigation drawers, installing a
 * new UserHistoryScreen as the main fragment during setup.
 */
using Android.Content.PM;
using Android.Views;

using FitnessBandCore;

namespace FitnessBandAndroid
{
	/// <summary>
	/// Declaring orientation and screen-size changes as handled means Android does not recreate the
	/// activity for them.
	/// </summary>
	[Android.App.Activity (Label = "UserHistoryScreenActivity", Theme = "@style/WhiteDesignCustomTheme", WindowSoftInputMode=SoftInput.StateHidden, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class UserHistoryScreenActivity : FitnessBandActivityWithDrawers, NavigationDrawerActivity
	{
		public UserHistoryScreenActivity() : base()
		{ }

		protected override void SetupView(Android.OS.Bundle savedInstanceState)
		{ 
			SetMainFragment(new UserHistoryScreen(), false, true);
		}
	}
}
