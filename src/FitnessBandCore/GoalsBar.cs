// The goals bar at the top of the detail dashboards: two goals (title, percent, "COMPLETE") left and
// right of a round centre button that logs an entry (workout, food, sleep). Found by id in the
// Steps/Calories/Sleep/HeartRate dashboard layouts; inflates Resource.Layout.GoalsBar.
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using bellalio;

namespace FitnessBandCore
{
	/// <summary>
	/// A RelativeLayout that holds the views of Resource.Layout.GoalsBar and has a setter for each
	/// goal's text and for the centre button's image. It keeps no goal values of its own, so
	/// callers must push every change through these setters.
	/// </summary>
	public class GoalsBar : RelativeLayout
	{
		/// <summary>
		/// Public so owners can reach the centre button directly. It wraps the Button found in
		/// Initialize, which every constructor runs.
		/// </summary>
		public CrossButton goalCenterButton;
		TextView leftGoalTitle;
		TextView leftGoalPercent;
		TextView leftGoalComplete;
		TextView rightGoalTitle;
		TextView rightGoalPercent;
		TextView rightGoalComplete;

		/// <summary>
		/// Each constructor ends in Initialize, so the bar works whether it is built in code or
		/// inflated from a layout by id.
		/// </summary>
		public GoalsBar (Context context) : base (context)
		{
			Initialize (context);
		}

		public GoalsBar (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize (context);
		}

		public GoalsBar (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize (context);
		}

		void Initialize (Context context)
		{
			// Inflating with this as the root adds the layout's views as children of the bar, so
			// the FindViewById calls below search inside it.
			View.Inflate (context, Resource.Layout.GoalsBar, this);
			goalCenterButton = new CrossButton (FindViewById<Button> (Resource.Id.cGoalCenterButtonImage));
			leftGoalTitle = FindViewById<TextView> (Resource.Id.cLeftGoalTitle);
			leftGoalPercent = FindViewById<TextView> (Resource.Id.cLeftGoalPercent);
			leftGoalComplete = FindViewById<TextView> (Resource.Id.cLeftGoalComplete);
			rightGoalTitle = FindViewById<TextView> (Resource.Id.cRightGoalTitle);
			rightGoalPercent = FindViewById<TextView> (Resource.Id.cRightGoalPercent);
			rightGoalComplete = FindViewById<TextView> (Resource.Id.cRightGoalComplete);
		}

		public void setMainImg (CrossImage img)
		{
			// Only the Normal state image is set.
			goalCenterButton.SetImage (img, CrossButtonState.Normal);
		}

		public void setLeftGoalTitle (SpannableStringBuilder title)
		{
			// Titles and percents take spannable text so callers can style parts of it, while the
			// Complete labels take plain strings.
			leftGoalTitle.TextFormatted = title;
		}

		public void setLeftGoalPercent (SpannableStringBuilder percent)
		{
			leftGoalPercent.TextFormatted = percent;
		}

		public void setLeftGoalCompleteText (string text)
		{
			leftGoalComplete.Text = text;
		}

		public void setRightGoalTitle (SpannableStringBuilder title)
		{
			rightGoalTitle.TextFormatted = title;
		}

		public void setRightGoalPercent (SpannableStringBuilder percent)
		{
			rightGoalPercent.TextFormatted = percent;
		}

		public void setRightGoalCompleteText (string text)
		{
			rightGoalComplete.Text = text;
		}
	}
}
