/*
 * Base for dashboard detail screens that show a dot chart under a date header. The date label
 * opens a date picker fragment. A reload redraws on the UI thread, and the chart's scrub callbacks
 * come back to this class. When touching stops, a background thread waits until no scrub has
 * happened for a second, then removes the scrub line, icon and label and redraws.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using bellalio;
using System.Drawing;
using FitnessBandAndroid;
using System.Threading;

namespace FitnessBandCore
{
	public abstract class DetailDashboardScreenBase : ReloadScreenViewController, DotChartScrubberDelegate
	{
		protected ImageView scrubLine;
		protected ImageView scrubIcon;
		protected TextView scrubLabel;
		protected LinearLayout detailDashboardLayout;
		protected RelativeLayout chartLayout;
		protected DateTime lastScrubTime;
		protected DotChartView chartView;
		public DashboardScreen rootDashboard { get; set; }
		protected bool twentyFourHourClock;

		public DetailDashboardScreenBase () : base ()
		{
		}

		public override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
		}

		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			base.OnViewCreated (view, savedInstanceState);
		}

		protected override void SetupView (View view, Bundle savedInstanceState)
		{
			base.SetupView (View, savedInstanceState);
			chartView = view.FindViewById<DotChartView> (Resource.Id.DetailDashboardChartView);
			detailDashboardLayout = view.FindViewById<LinearLayout> (Resource.Id.DetailDashboardLayout);
			chartLayout = view.FindViewById<RelativeLayout> (Resource.Id.chartLayout);
			var ifitBusinLayer = this.BusinessLayer.GetFitnessBandSetting ();
			// The 24-hour format is chosen only when a setting exists and it is not twelve-hour. A
			// missing setting falls back to the 12-hour format.
			twentyFourHourClock = ifitBusinLayer != null && !ifitBusinLayer.IsTwelveHourClock;
		}

		public override void OnResume ()
		{
			base.OnResume ();
            Activity.ActionBar.Show();
			// Removing before adding leaves exactly one DateClicked subscription even if OnResume
			// runs again. OnPause removes it.
			date.OnClick -= DateClicked;
			date.OnClick += DateClicked;

			if (chartView != null) {
				chartView.ScrubberDelegate = this;
			}

		}

		public override void OnPause ()
		{
			base.OnPause ();
			date.OnClick -= DateClicked;
		}

		public override void ReloadView (object obj)
		{
			// Activity is null once the fragment is detached, and then the reload is dropped.
			// Redraw touches views, so it is posted to the UI thread.
			if (Activity != null) {
				Activity.RunOnUiThread (Redraw);
			}
		}


		protected virtual void Redraw ()
		{
			// MinValue means no date has been picked yet, so today is shown.
			if (CurrentDate == DateTime.MinValue) {
				CurrentDate = DateTime.Now;
			}

			date.Text = DateTimeUtils.WkdayMonthDay (CurrentDate);
			date.TextColor = CrossColor.Named424242;
		}

		protected void DateClicked (object sender, EventArgs e)
		{
			this.dateFragment.date = CurrentDate;

			if (this.Activity != null && !this.Activity.IsFinishing) {
				this.dateFragment.Show (FragmentManager, null);
			}
		}

		public virtual void UserTouchedChart (DotChartView chart, PointF point)
		{
		}

		public virtual void UserStoppedTouchingChart (DotChartView chart)
		{
			if (this.Activity == null) {
				return;
			}

			((MainActivity)this.Activity).UnlockDrawer ();

			new Thread (() => {
				// The loop polls once a second until lastScrubTime is more than a second old, so
				// the overlay stays while scrubbing continues. If lastScrubTime was never set it
				// holds MinValue, and the loop exits at once.
				while (lastScrubTime > DateTime.Now.AddSeconds (-1)) {
					Thread.Sleep (1000);
				}

				if (this.Activity == null) {
					return;
				}

				this.Activity.RunOnUiThread (() => {
					// A null scrubLine means the overlay has already been cleared, for example by
					// an earlier waiting thread.
					if (this.scrubLine == null) {
						return;
					}

					{
						chartLayout.RemoveView (scrubIcon);
						chartLayout.RemoveView (scrubLabel);
						chartLayout.RemoveView (scrubLine);

						scrubLine = null;
						scrubIcon = null;
						scrubLabel = null;

						Redraw ();
					}
				});

			}).Start ();
		}

		public override void OnDateSet (Android.Widget.DatePicker view, int year, int monthOfYear, int dayOfMonth)
		{
			// DatePicker months are zero-based: picking March gives monthOfYear 2, which is stored
			// as month 3 at midnight UTC.
			CurrentDate = new DateTime (year, monthOfYear + 1, dayOfMonth, 0, 0, 0, DateTimeKind.Utc);
			ReloadScreenViewController.CurrentDate = CurrentDate;
			ReloadView (null);
		}
	}
}
