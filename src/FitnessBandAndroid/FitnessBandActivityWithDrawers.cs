// The activities with the drawers that the navigation drawer opens (stats, messages, settings,
// help, …): the drawer layout of BaseFitnessBandActivityWithDrawers set up as MainActivity sets it
// up, then SetupView shows the activity's screen. While backButtonEnabled is off (an onboarding
// step in front) the back button does nothing.
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using FitnessBandCore;

namespace FitnessBandAndroid
{
	public class FitnessBandActivityWithDrawers : BaseFitnessBandActivityWithDrawers
	{
		public bool backButtonEnabled = true;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			Window.RequestFeature(WindowFeatures.ActionBar);
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.Main);
			drawerLayout = FindViewById<DrawerLayout>(Resource.Id.leftDrawer);
			drawerContent = FindViewById<FrameLayout>(Resource.Id.content_frame);
			drawerToggle = new BaseActionBarDrawerToggle(this, drawerLayout, Resource.Drawable.ic_drawer,
				Resource.String.drawer_open, Resource.String.drawer_close);
			drawerLayout.SetDrawerListener(drawerToggle);
			drawerLayout.SetDrawerShadow(Resource.Drawable.drawer_shadow_ltr, GravityCompat.Start);
			ActionBar.SetDisplayHomeAsUpEnabled(true);
			ActionBar.SetHomeButtonEnabled(true);

			leftDrawerFragment = new NavDrawerScreen();
			SetDrawerFragment(leftDrawerFragment, true);
			rightDrawerFragment = new NotificationsDrawerScreen();
			SetDrawerFragment(rightDrawerFragment, false);
			drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed, GravityCompat.End);

			SetupView(savedInstanceState);
		}

		public override void OnBackPressed()
		{
			if (backButtonEnabled)
				base.OnBackPressed();
		}
	}
}
