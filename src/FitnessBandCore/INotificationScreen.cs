/*
 * A screen contract that pairs an ActionBarSyncStatusView and a settable unviewed count with click
 * and new-message handlers.
 */
using FitnessBandAndroid;
using Android.Views;

namespace FitnessBandCore
{
	public interface INotificationScreen
	{
		ActionBarSyncStatusView ActionBarView { get; set; }
		void SetUpActionBar ();
		void OnClick (View v);

		int UnviewedNotificationCount { get; set; }
		void OnNewNotificationMessage (object obj);
	}
}
