/*
 * An activity that hosts MessagesScreen inside the drawer-based base activity. It runs in portrait
 * only, handles orientation and screen-size changes itself instead of being recreated, and starts
 * with the soft keyboard hidden. SetupView installs a new MessagesScreen as its main fragment.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using FitnessBandAndroid;
using Android.OS;
using Android.Support.V4.Widget;

namespace FitnessBandCore
{
    /// <summary>
    /// Activity class that contains the MessagesScreen and allows for drawer navigation.
    /// </summary>
    [Activity(Label = "MessagesScreenActivity", Theme = "@style/WhiteDesignCustomTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, WindowSoftInputMode = SoftInput.StateHidden)]
    public class MessagesScreenActivity : FitnessBandActivityWithDrawers, NavigationDrawerActivity
    {
        protected override void SetupView(Bundle savedInstanceState)
        {
            SetMainFragment(new MessagesScreen(), false, true);
        }
    }
}
