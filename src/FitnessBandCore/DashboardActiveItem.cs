/*
 * A dashboard row view that shows the band battery percentage, a battery icon and a "last updated"
 * text. All constructors inflate the same layout into this RelativeLayout and hook the two icons
 * to optional Action callbacks. SetBatteryLevel reads the stored percentage and receive time from
 * CrossPrefs, fills all three views, then raises batteryLevelUpdatedHandler.
 */
using System;
using System.Text;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using bellalio;

namespace FitnessBandCore
{
	public class DashboardActiveItem : RelativeLayout {
		private TextView lastSyncTextView; //Android
		private TextView batteryLevelTextView; //Android
		private ImageView batteryLevelImageView; //Android
		public int lastUpdateBatteryText;
		public Action logIconTapHandler;
		public Action feedIconTapHandler;
		public Action batteryLevelUpdatedHandler;

		public DashboardActiveItem(Context context) : base (context)
		{
			Initialize (context);
		}

		public DashboardActiveItem(Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize (context);
		}

		public DashboardActiveItem( Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize (context);
		}

		/// <summary>
		/// Passing this as the root attaches the inflated layout as this view's children, so later
		/// FindViewById calls work on it.
		/// </summary>
		private void Initialize(Context context)
		{
			View inflatedView = View.Inflate (context, Resource.Layout.DashboardActiveItem, this);

			var lastSyncIcon = inflatedView.FindViewById<ImageView> (Resource.Id.imageview_nfc);
			var renewIcon = inflatedView.FindViewById<ImageView> (Resource.Id.imageview_renew);
			batteryLevelTextView = inflatedView.FindViewById<TextView> (Resource.Id.batterylevel);
			batteryLevelImageView = inflatedView.FindViewById<ImageView> (Resource.Id.batteryImage);

			lastSyncTextView = inflatedView.FindViewById<TextView> (Resource.Id.last_sync);
			// The icon found as imageview_nfc raises feedIconTapHandler and imageview_renew raises
			// logIconTapHandler; an unset handler makes the tap do nothing.
			lastSyncIcon.Click += delegate {
				feedIconTapped();
			}; 
			renewIcon.Click += delegate {
				logIconTapped();
			}; 
		}

		public void SetBatteryLevelText(int text) {
			// The "#0" format prints the whole number with no separators, e.g. 7 becomes "7%".
			batteryLevelTextView.Text = String.Format("{0}%", text.ToString ("#0"));
		}

		public void SetBatteryLevelImage(int percent) {
			// Lower bounds are inclusive: 9 → battery_0, 10 and 29 → battery_25, 30 → battery_50,
			// 70 → battery_90, 90 and above → battery_100; negative values take the first branch.
			if (percent < 10) 
			{
				batteryLevelImageView.SetImageResource(Resource.Drawable.ic_battery_0);
			}
			else if (percent < 30) 
			{
				batteryLevelImageView.SetImageResource(Resource.Drawable.ic_battery_25);
			}
			else if (percent < 50) 
			{

				batteryLevelImageView.SetImageResource(Resource.Drawable.ic_battery_50);
			}
			else if (percent < 70) 
			{
				batteryLevelImageView.SetImageResource(Resource.Drawable.ic_battery_75);
			}
			else if (percent < 90) 
			{
				batteryLevelImageView.SetImageResource(Resource.Drawable.ic_battery_90);
			}
			else
			{
				batteryLevelImageView.SetImageResource(Resource.Drawable.ic_battery_100);
			}
		}

		public void SetLastSyncText(string text) {
			lastSyncTextView.Text = text;
		}

		private void logIconTapped() {
			if (logIconTapHandler != null) {
				logIconTapHandler.Invoke ();
			}
		}

		private void feedIconTapped() {
			if (feedIconTapHandler != null) {
				feedIconTapHandler.Invoke ();
			}
		}

		public void SetBatteryLevel(){
			
			// The stamp is taken when the views are refreshed, not when the battery value was
			// received.
			lastUpdateBatteryText = DateTimeUtils.UnixTimeNow ();
			var battery = CrossPrefs.getInt (PrefConsts.BATTERY_LEVEL_PERCENTAGE);
			var received = CrossPrefs.getInt (PrefConsts.BATTERY_LEVEL_RECEIVED_DATE);

			string lastSyncText = GetLastSyncText (received);
			SetBatteryLevelText(battery);
			SetBatteryLevelImage(battery);
			SetLastSyncText (lastSyncText);

			if (batteryLevelUpdatedHandler != null) {
				batteryLevelUpdatedHandler.Invoke ();
			}
		}

		private string GetLastSyncText(int date) {
			// Compares the current UTC time with the converted timestamp. A stored 0 returns the
			// "Sync device to update" text before the difference is used. A time in the future
			// gives a negative span and falls into "just now". Under an hour shows the Minutes
			// part, under a day the Hours part, and beyond that Days. For example 90 minutes gives
			// "1 hour ago" and 26 hours gives "1 day ago".
			TimeSpan timeSinceLastSync = DateTime.Now.ToUniversalTime() - DateTimeUtils.UnixTimeToDateTime (date);

			if (date == 0) {
				return Vernacular.Catalog.GetString ("Sync device to update"); //don't put this into translations.cs
			}
			if (timeSinceLastSync.TotalMinutes < 1) {
				return Vernacular.Catalog.GetString ("Last updated just now");
			}
			if (timeSinceLastSync.TotalHours < 1) {
				if (timeSinceLastSync.Minutes == 1) {
					return Vernacular.Catalog.Format ("Last updated {0} minute ago", timeSinceLastSync.Minutes);
				} else {
					return Vernacular.Catalog.Format ("Last updated {0} minutes ago", timeSinceLastSync.Minutes);
				}
			}
			if (timeSinceLastSync.TotalDays < 1) {
				if (timeSinceLastSync.Hours == 1) {
					return Vernacular.Catalog.Format ("Last updated {0} hour ago", timeSinceLastSync.Hours);
				} else {
					return Vernacular.Catalog.Format ("Last updated {0} hours ago", timeSinceLastSync.Hours);
				}
			}
			if (timeSinceLastSync.Days == 1) {
				return Vernacular.Catalog.Format ("Last updated {0} day ago", timeSinceLastSync.Days);
			} else {
				return Vernacular.Catalog.Format ("Last updated {0} days ago", timeSinceLastSync.Days);
			}
		}
	}
}
