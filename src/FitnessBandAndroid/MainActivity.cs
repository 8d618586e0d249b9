/*
 * Hosts the app's main screen, a drawer-based activity whose content fragment is chosen by
 * ApplicationModel.SetupUser. That choice is either the dashboard or the startup slides, and it is
 * made on creation and again on resume whenever the application's shouldExit flag is set. The
 * private backButtonToDashboard flag is set by SetMainFragment and by the setup callbacks. It lets
 * OnBackPressed return to the dashboard instead of falling through to default handling once the
 * fragment back stack is empty. OnResume and OnPause add and remove a message listener, so it is
 * registered only while the activity is in the foreground.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V4.View;
using Android.Graphics.Drawables;
using Android.Graphics;

using HockeyApp.Android;
using bellalio;

using FitnessBandCore;
using Android.Util;

namespace FitnessBandAndroid
{
	[Activity (Label = "Cross Mobile App", Theme = "@style/FBTheme", MainLauncher = true, ConfigurationChanges=ConfigChanges.Orientation|ConfigChanges.ScreenSize)]			
	public class MainActivity : BaseFitnessBandActivityWithDrawers, NavigationDrawerActivity
	{
		/// <summary>
		/// True once the dashboard has been shown; while true, back with an empty back stack
		/// re-creates the dashboard if none is present.
		/// </summary>
		bool backButtonToDashboard = false;
		/// <summary>
		/// When false, OnBackPressed does nothing at all, so every back press is swallowed.
		/// </summary>
		public bool backButtonEnabled = true;
		public MainActivity()
		{

		}

		/// <summary>
		/// Tries each option in priority order: the active fragment's own child back stack, then
		/// this activity's back stack with a slide animation, then returning to the dashboard, then
		/// the base behaviour.
		/// </summary>
		public override void OnBackPressed()
		{
			if(backButtonEnabled)
			{
				// When the base activity's static flag disallows back, every activity in this task
				// is finished instead of navigating.
				if (!BaseFitnessBandActivity.ShouldBackButtonBeAllowed)
				{
					this.FinishAffinity ();
					return;
				}

				var activeFragment = GetActiveFragment();
				if (activeFragment != null && activeFragment.HasChildBackStack)
				{
					activeFragment.OnChildFragmentManagerBackStackPopRequested();
				}
				else if (SupportFragmentManager.BackStackEntryCount > 0)
				{
					base.OnBackPressed();
					OverridePendingTransition (Resource.Animation.slide_away_left, Resource.Animation.slide_in_from_right);
				}else if(backButtonToDashboard && SupportFragmentManager.FindFragmentByTag (typeof(DashboardScreen).Name) == null)
				{
					// The dashboard is looked up by a tag equal to its type name; it becomes the
					// root with the back stack cleared, so a later back press with no dashboard
					// change reaches the final branch.
					SetMainFragment(new DashboardScreen(), addToBackStack: false, clearBackStack: true);
				}
				else
				{
					base.OnBackPressed();
				}
			}
		}

		protected override void OnPause(){
			base.OnPause ();
			MessageManager.RemoveListener (this, "SYNC_ATTEMPTED_BLUETOOTH_OFF");
		}

		protected override void OnResume()
		{

			// The end-edge notifications drawer is locked closed again on every resume, so it
			// can't be swiped open.
			drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed, GravityCompat.End);

			// shouldExit is cleared before setup runs so the screen is re-chosen once per request;
			// the callback matches the one in OnCreate.
			if (((FitnessBandApp)this.Application).shouldExit) {
				((FitnessBandApp)this.Application).shouldExit = false;
				ApplicationModel.SetupUser (this.BusinessLayer, t => {
					if (t == typeof(DashboardScreen)) {
						Logger.L("BaseScreen", "DEBUG SYNC - ShouldStartSync true");
						ShouldStartSync = true;
						SetMainFragment (new DashboardScreen(), false, true);
						backButtonToDashboard = true;
					} else if (t == typeof(StartupSlidesScreen)) {
						Logger.L("BaseScreen", "DEBUG SYNC - ShouldStartSync false");
						ShouldStartSync = false;					
						SetMainFragment (new StartupSlidesScreen (), false, true);
						backButtonToDashboard = false;
					}
				});
			}
			base.OnResume ();
			// Register crash manager of HockeyApp
			CrashManager.Execute(this, new AutoCrashListener());


			// Paired with the removal in OnPause, so the listener is never added twice across
			// resume cycles.
			MessageManager.AddListener (this, syncing => SyncAttemptedWithBluetoothOff(syncing), "SYNC_ATTEMPTED_BLUETOOTH_OFF");

		}

		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);
			Console.WriteLine(intent.GetBooleanExtra("EXIT", false));
			// Replaces the activity's Intent so later reads see this newest intent rather than the
			// one that first launched the activity.
			Intent = intent;
		}

		protected override void OnCreate (Bundle bundle)
		{
			Window.RequestFeature (WindowFeatures.ActionBar); // make sure this is done before call to base.OnCreate

			base.OnCreate(bundle);
		
			Logger.L ("AppInitialization", "MainActivity OnCreate()");

			OverridePendingTransition(Resource.Animation.slide_come_from_right, Resource.Animation.slide_away_left);
			SetContentView (Resource.Layout.Main);
			drawerLayout =	FindViewById<DrawerLayout>(Resource.Id.leftDrawer);
			drawerContent = FindViewById<FrameLayout>(Resource.Id.content_frame);

			drawerToggle = new BaseActionBarDrawerToggle(this, drawerLayout, Resource.Drawable.ic_drawer,
				Resource.String.drawer_open, Resource.String.drawer_close);
			drawerLayout.SetDrawerListener(drawerToggle);
			drawerLayout.SetDrawerShadow(Resource.Drawable.drawer_shadow_ltr, GravityCompat.Start);

			ActionBar.SetDisplayShowHomeEnabled(true);
			ActionBar.SetDisplayHomeAsUpEnabled (true);
			ActionBar.SetHomeButtonEnabled (true);
			// 100dp converted to pixels, e.g. 200 px at a display density of 2.0, used as the size
			// of a blank icon bitmap.
			int actionBarSize = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 100, Resources.DisplayMetrics);
			ActionBar.SetIcon (new BitmapDrawable(Bitmap.CreateBitmap(actionBarSize, actionBarSize, Bitmap.Config.Alpha8)));
			ActionBar.SetDisplayShowTitleEnabled(false);
			ActionBar.SetDisplayShowCustomEnabled (true);

			RegisterForGcm ();


			// As a general rule the 1st parameter passed to SetMainFragment should be created BEFORE calling this

			leftDrawerFragment = new NavDrawerScreen ();
			SetDrawerFragment (leftDrawerFragment, true);

			// Just create empty "notification drawer" here. Will be updated when messages received from backend

			rightDrawerFragment = new NotificationsDrawerScreen ();
			SetDrawerFragment (rightDrawerFragment, false);

			drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed, GravityCompat.End);

			// SetupUser reports the starting screen as a Type; only DashboardScreen and
			// StartupSlidesScreen are handled, and sync is switched on only for the dashboard.
			ApplicationModel.SetupUser (this.BusinessLayer, t => {
				if (t == typeof(DashboardScreen)) {
					Logger.L("BaseScreen", "DEBUG SYNC - ShouldStartSync true");
					ShouldStartSync = true;
					SetMainFragment (new DashboardScreen(), false, true);
					backButtonToDashboard = true;
				} else if (t == typeof(StartupSlidesScreen)) {
					Logger.L("BaseScreen", "DEBUG SYNC - ShouldStartSync false");
					ShouldStartSync = false;					
					SetMainFragment (new StartupSlidesScreen (), false, true);
					backButtonToDashboard = false;
				}
			});
		}

		protected override void OnDestroy()
		{
			base.OnDestroy ();

			Logger.L ("AppInitialization", "MainActivity OnDestroy()");
		}

		/// <summary>
		/// Runs the base fragment swap first, then applies per-screen side effects; the type checks
		/// are independent, so a fragment matching several gets all of them.
		/// </summary>
		public override void SetMainFragment (Android.Support.V4.App.Fragment fragment, bool addToBackStack = true, bool clearBackStack = false)
		{
			base.SetMainFragment(fragment, addToBackStack, clearBackStack);

			if (fragment != null) {

				if (fragment is DashboardScreen) {
					var msgDialog = new MessagesDialog (this, BusinessLayer);
					// The question and equipment message dialogs are created each time the
					// dashboard becomes the main fragment, not only on first launch.
					msgDialog.CreateMsgDialogQuestionsShow ();
					msgDialog.CreateNotificationEquipment ();
					backButtonToDashboard = true;
				}
				// Hands the right drawer's unviewed count to the new screen; this depends on
				// OnCreate having already created that drawer.
				if (fragment is ReloadScreenViewController) {
					(fragment as ReloadScreenViewController).UnviewedNotificationCount = rightDrawerFragment.UnviewedCount;
				}

				if (fragment is StartupSlidesScreen) {
					backButtonToDashboard = false;
				}
			}
			}
	}

}
