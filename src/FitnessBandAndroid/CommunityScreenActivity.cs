/*
 * The drawer activity of the news feed (nav drawer's News Feed item, NavDrawerScreenModel): it
 * shows CommunityScreen as its main fragment.
 */
using Android.Content.PM;
using Android.Views;

using FitnessBandCore;

namespace FitnessBandAndroid
{
	[Android.App.Activity (Label = "CommunityScreenActivity", Theme = "@style/WhiteDesignCustomTheme", WindowSoftInputMode=SoftInput.StateHidden, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class CommunityScreenActivity : FitnessBandActivityWithDrawers, NavigationDrawerActivity
	{
		public CommunityScreenActivity() : base()
		{ }

		protected override void SetupView(Android.OS.Bundle savedInstanceState)
		{ 
			SetMainFragment(new CommunityScreen(), false, true);
		}
	}
}
