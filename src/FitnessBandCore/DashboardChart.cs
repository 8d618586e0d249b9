/*
 * A dashboard chart view that wraps a DashboardChartView of dots, two arrow buttons, a thumbs
 * image and a calories label through Cross* wrappers. The dot count can be set at once or
 * animated. An animation counts from 0 toward the target on a thread-pool worker, asking the UI
 * thread to redraw after each step. It stops early once DesignatedAmountofDots no longer equals
 * its target. animationLock lets only one animation loop run at a time. SetCalories picks the
 * label colour and "+" prefix from the sign of the value and shows a thumbs-up for zero or
 * negative values.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using bellalio;

namespace FitnessBandCore
{
	public class DashboardChart : RelativeLayout,IDashboardChart {
		private Context context;
		/// <summary>
		/// Animations stop at +32 or -32 dots even when the target is further out.
		/// </summary>
		public const int MAX_DOTS = 32;
		public bool isAnimating = false;
		/// <summary>
		/// A new animation waits on this lock until the running loop exits. That happens at its
		/// next check, because the target has already been changed.
		/// </summary>
		private readonly object animationLock = new object();
		private DashboardChartView chartView;
		private CrossButton rightArrow;
		private CrossButton leftArrow;
		private CrossLabel caloriesLabel;
		private CrossImageView thumbImageView;

		private List<EventHandler> leftArrowClickedHandlers = new List<EventHandler>();
		private List<EventHandler> rightArrowClickedHandlers = new List<EventHandler>();

		public DashboardChart(Context context) : base(context)
		{

			Initialize(context);
		}
		public DashboardChart(Context context, IAttributeSet attrs) : base(context, attrs)
		{

			Initialize(context);
		}

		public DashboardChart(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize(context);
		}

		private void Initialize(Context context)
		{
			this.context = context;
			View.Inflate (context, Resource.Layout.DashboardChart, this);

			chartView = FindViewById<DashboardChartView> (Resource.Id.DashboardChartView);
			leftArrow = new CrossButton(FindViewById<Button> (Resource.Id.leftArrow));
			rightArrow = new CrossButton (FindViewById<Button> (Resource.Id.rightArrow));
			thumbImageView = (CrossImageView)FindViewById<ImageView> (Resource.Id.thumbsImageView);
			caloriesLabel = (CrossLabel)FindViewById<TextView> (Resource.Id.caloriesLabel);
		}

		public void ChartSetNeedsDisplay() {
			this.Invalidate ();
			chartView.Invalidate ();
		}

		/// <summary>
		/// branchValue is the -1, 0 or 1 passed by SetCalories and picks the colour. Only a
		/// positive value gets a "+" prefix, and caloriesStart then points just past it.
		/// </summary>
		private SpannableStringBuilder SetCaloriesText(int cals, int branchValue){
		    var sbuilder = new SpannableStringBuilder ();
			int caloriesStart = 0;
			switch (branchValue) {
			case -1: //cals less than zero
				caloriesLabel.TextColor = CrossColor.Named99CCFF;
				break;
			case 0: //cals zero
				caloriesLabel.TextColor = CrossColor.Named424242;
				break;
			case 1: //cals greater zero
				caloriesLabel.TextColor = CrossColor.Named33CCFF;
				sbuilder.Append ("+");
				caloriesStart = sbuilder.Length();
				break;
			}
					
			// The dot-size span covers only the prefix, and the number then gets the text-size
			// span from caloriesStart. For 150 that is "+" at [0,1) and "150" at [1,4). For zero
			// or negative values the first span covers nothing and the whole number is text size.
			sbuilder.SetSpan(new AbsoluteSizeSpan(Resources.GetDimensionPixelSize(Resource.Dimension.activity_dashboard_chart_dot_size)), 0, sbuilder.Length(), SpanTypes.ExclusiveExclusive);
			sbuilder.Append(StringUtils.FormatInt(cals));
			sbuilder.SetSpan(new AbsoluteSizeSpan(Resources.GetDimensionPixelSize(Resource.Dimension.activity_dashboard_chart_text_size)), caloriesStart, sbuilder.Length(), SpanTypes.ExclusiveExclusive);
			return sbuilder;
		}

		private void RunOnBackground(int dots) {
			ThreadPool.QueueUserWorkItem (o => {

				lock (animationLock) {
					if(dots < 0) {
						SetChartDotsAnimatedLessZeroFunc (dots);
					} else {
						SetChartDotsAnimatedNotLessZeroFunc (dots);
					}
				}
			});
		}

		private void RunOnMainThread() {
			((Android.App.Activity)(context)).RunOnUiThread (this.ChartSetNeedsDisplay);
		}

		public void SetChartDots(int dots) {
			chartView.CurrentNumOfDots = dots;
			ChartSetNeedsDisplay ();
		}

		public void SetChartDotsAnimated(int dots) {
			// Asking for the target already set returns without restarting the animation.
			if (chartView.DesignatedAmountofDots == dots) {
				return;
			}
			chartView.DesignatedAmountofDots = dots;
			RunOnBackground (dots);
			ChartSetNeedsDisplay ();
		}

		public void SetLeftArrowOnClick(EventHandler args) {
			// Only one handler stays attached: earlier ones are removed from the button event and
			// from the list, which exists because the event's subscribers can't be enumerated from
			// here.
			foreach (EventHandler handler in leftArrowClickedHandlers.ToArray()) {
				leftArrow.OnClick -= handler;
				leftArrowClickedHandlers.Remove (handler);
			}
			leftArrowClickedHandlers.Add (args);
			leftArrow.OnClick += args;
		}

		public void SetRightArrowOnClick(EventHandler args) {
			foreach (EventHandler handler in rightArrowClickedHandlers.ToArray()) {
				rightArrow.OnClick -= handler;
				rightArrowClickedHandlers.Remove (handler);
			}
			rightArrowClickedHandlers.Add (args);
			rightArrow.OnClick += args;
		}

		private void SetChartDotsAnimatedLessZeroFunc(int dots) {
			isAnimating = true;
			// For -4 the loop shows 0, -1, -2, -3, -4 and sleeps 500/4 = 125 ms after each, about
			// 625 ms in all. For -40 it stops at -32 with 12 ms sleeps.
			for (int i = 0; i >= dots && i >= -MAX_DOTS && chartView.DesignatedAmountofDots == dots; i--) {
				chartView.CurrentNumOfDots = i; 
				RunOnMainThread ();
				System.Threading.Thread.Sleep (500 / Math.Abs (dots));
			}
			isAnimating = false;
		}

		private void SetChartDotsAnimatedNotLessZeroFunc(int dots) {
			isAnimating = true;
			for (int i = 0; i <= dots && i<=MAX_DOTS && chartView.DesignatedAmountofDots == dots; i++) {
				chartView.CurrentNumOfDots = i;
				RunOnMainThread ();
				// A target of 0 draws one frame with no sleep, which also keeps 500 / 0 from being
				// evaluated.
				if (dots > 0) {
					System.Threading.Thread.Sleep (500 / Math.Abs (dots));
				}
			}
			isAnimating = false;
		}

		public void IsThumbsUp(bool thumbUp) {
			thumbImageView.ImageFromFile(thumbUp? "dashboard_thumbs_up.png": 
				"dashboard_thumbs_down.png");
		}

		public void SetCalories(int cals) {
			int branchValue = cals.CompareTo (0);

			caloriesLabel.TextFormatted = SetCaloriesText (cals, branchValue);
			// Thumbs-up when calories are zero or negative, thumbs-down when positive.
			IsThumbsUp (branchValue != 1 ? true : false);
		}
	}
}
