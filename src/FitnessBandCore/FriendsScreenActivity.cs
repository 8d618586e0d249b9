/*
 * Hosts the friends screen in an activity locked to portrait. Because its ConfigurationChanges
 * include orientation and screen size, Android hands those changes to the running activity instead
 * of recreating it. The activity plays fade animations on entry and installs a new FriendsScreen
 * as its main fragment.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using FitnessBandAndroid;
using bellalio;
using bellalioandroid;
using AlertDialog = Android.App.AlertDialog;
using Fragment = Android.Support.V4.App.Fragment;
using Android.Support.V4.View;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
using Android.Util;
using Android.Preferences;

namespace FitnessBandCore
{
    [Activity(
        Label = "FriendsScreenActivity",
        WindowSoftInputMode = SoftInput.StateAlwaysHidden,
        Theme = "@style/WhiteDesignCustomTheme",
		ScreenOrientation = ScreenOrientation.Portrait,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize
    )]
	public class FriendsScreenActivity : FitnessBandActivityWithDrawers, NavigationDrawerActivity
    {
        #region Construction and View Setup
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Applies the fade_in and fade_out animations to the transition into this activity.
            this.OverridePendingTransition(Resource.Animation.fade_in, Resource.Animation.fade_out);
        }

        protected override void SetupView(Bundle savedInstanceState)
        {
            // Passes addToBackStack false and clearBackStack true along with the new
            // FriendsScreen.
            this.SetMainFragment(new FriendsScreen(), addToBackStack: false, clearBackStack: true);
        }
        #endregion
    }
}
