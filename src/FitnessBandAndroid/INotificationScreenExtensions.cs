/*
 * Gives notification screens an action bar custom view that shows the unviewed notification count,
 * and a click handler that opens the right drawer and clears that count. Both methods cast the
 * screen through CrossScreen to a support Fragment and use its Activity, so the screen must be
 * such a fragment, attached to an activity.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using FitnessBandAndroid;
using bellalio;

namespace FitnessBandCore
{
	public static partial class INotificationScreenExtensions
	{
		public static void SetUpActionBarImplementation(this INotificationScreen screen)
		{
            var actionBar = ((CrossScreen)screen as Android.Support.V4.App.Fragment).Activity.ActionBar;
            actionBar.Show();

            actionBar.SetDisplayOptions(actionBar.DisplayOptions, ActionBarDisplayOptions.ShowCustom);

            screen.ActionBarView = new ActionBarSyncStatusView(actionBar.ThemedContext);
            // The screen itself receives the view's clicks when it implements IOnClickListener.
            screen.ActionBarView.SetOnClickListener(screen as Android.Views.View.IOnClickListener);

            //Create custom view params to load the layout into the ActionBar
            var layoutParams = new Android.App.ActionBar.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.Center);

            actionBar.SetCustomView(screen.ActionBarView, layoutParams);
            actionBar.SetDisplayShowCustomEnabled(true);

            screen.ActionBarView.SetNotificationCount(screen.UnviewedNotificationCount);
        }

		public static void OnClickImplementation(this INotificationScreen screen)
		{
			var baseActivity = (CrossScreen)screen as Android.Support.V4.App.Fragment;

			var baseActivity2 = baseActivity.Activity as BaseFitnessBandActivityWithDrawers;

			if(baseActivity2 != null)
			{
				baseActivity2.OpenRightDrawer();
			}
			// Cleared even when the host activity has no drawers.
			screen.UnviewedNotificationCount = 0;
		}
	}
}
