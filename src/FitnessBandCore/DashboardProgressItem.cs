/*
 * A dashboard row view inflated from its layout, showing an icon, a title, a percentage label, a
 * horizontal progress bar and an optional divider. Callers fill it through the setter methods.
 * RunWhenTapped swaps in a single click action, keeping its handlers in a list so the previous one
 * can be detached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Widget;
using Android.Util;
using bellalio;
using Android.Graphics;
using Android.OS;
using Android.Graphics.Drawables;
using Android.Views;

namespace FitnessBandCore
{
	public class DashboardProgressItem : RelativeLayout, IDashboardProgressItem
	{

		ProgressBar progressBar;
		ImageView iconImage;
		TextView titleText;
		TextView progressText;
		View dividerView;

		/// <summary>
		/// Holds only the handlers this class attached to Click, so they can be removed later;
		/// Click handlers added elsewhere are left in place.
		/// </summary>
		List<EventHandler> runWhenTappedHandlers = new List<EventHandler>();
		public DashboardProgressItem(Context context)
			: base(context)
		{
			Initialize(context);
		}

		public DashboardProgressItem(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			Initialize(context);
		}

		public DashboardProgressItem(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
			Initialize(context);
		}


		public Action RunWhenTapped
		{
			set
			{
				// Copied to an array first because the list is modified inside the loop; after
				// this setter, exactly one handler from this class is attached.
				var previousHandlers = runWhenTappedHandlers.ToArray();
				foreach (var h in previousHandlers)
				{
					base.Click -= h;
					runWhenTappedHandlers.Remove(h);
				}
	
				EventHandler eh = (object s, EventArgs ea) => value();
				runWhenTappedHandlers.Add (eh);
				base.Click += eh;
			}
		}

		void Initialize(Context context)
		{
			View.Inflate(context, Resource.Layout.DashboardProgressItem, this);
			progressBar = FindViewById<ProgressBar>(Resource.Id.dashboardItemProgressBar);
			iconImage = FindViewById<ImageView>(Resource.Id.dashboardProgressItemImage);
			titleText = FindViewById<TextView>(Resource.Id.dashboardProgressItemTitle);
			progressText = FindViewById<TextView> (Resource.Id.dashboardItemProgressPercent);
			dividerView = FindViewById<View> (Resource.Id.dashboardItemDividerView);
			dividerView.Background = new ColorDrawable (Color.LightGray);
			// The bar starts empty until SetProgressPrecent is called.
			progressBar.Progress = 0;
		}

		public void SetIcon(CrossImage iconImg)
		{
			iconImage.SetImageBitmap(iconImg.Image);
		}

		public void SetProgessBarColor(CrossColor barColor)
		{
			var handler = new Handler();
			// Three identical stops give the gradient a solid fill in barColor.
			var colrs = new int[]{ (int)barColor, (int)barColor, (int)barColor};
			var shape = new GradientDrawable(GradientDrawable.Orientation.LeftRight, colrs);
			var clipDrawable = new ClipDrawable(shape, GravityFlags.Left, ClipDrawableOrientation.Horizontal);
			// The layers map to the background, progress and secondary progress ids; the same clip
			// drawable serves both progress layers, so both show barColor.
			var drawables = new Drawable[] { new ColorDrawable(Color.LightGray), clipDrawable, clipDrawable};

			var layer = new LayerDrawable(drawables);
			layer.SetId (0, Android.Resource.Id.Background);
			layer.SetId (1, Android.Resource.Id.Progress);
			layer.SetId (2, Android.Resource.Id.SecondaryProgress);

			progressBar.ProgressDrawable = layer;
		}

		public void SetProgressPrecent(float percent)
		{
			// The label rounds the unclamped value, e.g. 0.456 reads 46% and 1.2 reads 120%; only
			// the bar value is clamped to 0–1 below.
			progressText.Text = string.Empty + (int)Math.Round (percent * 100, 0) + "%";
			if (percent < 0)
				percent = 0;
			if (percent > 1)
				percent = 1;
			// Truncates rather than rounds, so 0.456 sets progress to 45 while the label reads
			// 46%.
			progressBar.Progress = (int)(percent * 100);
		}

		public void SetProgressItemLabel(string itemLabel)
		{
			titleText.Text = itemLabel;
		}

		public void ShowDividerLine(bool setMeToThisAmazingBoolean) {
			// Invisible rather than Gone, so a hidden divider still takes up its space in the
			// layout.
			dividerView.Visibility = setMeToThisAmazingBoolean ? ViewStates.Visible : ViewStates.Invisible;
		}
	}
}
