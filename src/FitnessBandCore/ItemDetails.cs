// One detail row of the detail dashboards (Steps, Calories, Sleep, HeartRate): icon, label, value with
// units, share of the daily value, an optional tag ("PEAK"/"LOW") and a right-hand separator.
// Found by id in those screens' layouts; inflates Resource.Layout.ItemDetails.
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using bellalio;

namespace FitnessBandCore
{
	/// <summary>
	/// A row view with six child views found in Initialize. Its fill methods write straight into
	/// those views, and the tag views start hidden.
	/// </summary>
	public class ItemDetails : RelativeLayout
	{
		ImageView foodImage;
		TextView foodGroupName;
		TextView unitsConsumed;
		TextView percentConsumed;
		ImageView tagImage;
		TextView tagText;
		/// <summary>
		/// The right-hand border is three views (top, middle and bottom), which
		/// hideVerticalSeparator always shows or hides together.
		/// </summary>
		View[] verticalSeparator;

		public ItemDetails (Context context) : base (context)
		{
			Initialize (context);
		}

		public ItemDetails (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize (context);
		}

		public ItemDetails (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize (context);
		}

		void Initialize (Context context)
		{
			View.Inflate (context, Resource.Layout.ItemDetails, this);
			foodImage = FindViewById<ImageView> (Resource.Id.cIconImage);
			foodGroupName = FindViewById<TextView> (Resource.Id.cFoodGroupName);
			unitsConsumed = FindViewById<TextView> (Resource.Id.cFoodUnitsConsumed);
			percentConsumed = FindViewById<TextView> (Resource.Id.cPercentFoodConsumed);
			tagImage = FindViewById<ImageView> (Resource.Id.tagImage);
			tagText = FindViewById<TextView> (Resource.Id.tagText);
			verticalSeparator = new View[] {
				FindViewById<View> (Resource.Id.cRightBorderTop),
				FindViewById<View> (Resource.Id.cRightBorderMiddle),
				FindViewById<View> (Resource.Id.cRightBorderBottom)
			};
			// The tag stays hidden until DisplayTag is called. No member here hides it again, so a
			// later DisplayTag call only swaps its image and text.
			tagImage.Visibility = ViewStates.Gone;
			tagText.Visibility = ViewStates.Gone;
		}

		public void infoWithUnits (SpannableStringBuilder info)
		{
			unitsConsumed.TextFormatted = info;
		}

		public void fillFoodGroup (string name)
		{
			foodGroupName.Text = name;
		}

		// percent is of the daily value (0-100); shown only when showPercent is set
		public void fillPercentConsumed (float percent, bool showPercent)
		{
			// The cast truncates, so 67.9 shows as "67%". When showPercent is false the text is
			// cleared and the view is Gone, so it takes no space.
			percentConsumed.Text = showPercent ? string.Format ("{0}%", (int)percent) : string.Empty;
			percentConsumed.Visibility = showPercent ? ViewStates.Visible : ViewStates.Gone;
		}

		public void fillFoodImg (CrossImage img)
		{
			foodImage.SetImageBitmap (img.Image);
		}

		public void hideVerticalSeparator (bool hide)
		{
			foreach (var separator in verticalSeparator) {
				// Invisible, not Gone, so the hidden border keeps its space and the row's layout
				// does not shift.
				separator.Visibility = hide ? ViewStates.Invisible : ViewStates.Visible;
			}
		}

		public void DisplayTag (CrossImage background, string text)
		{
			// Both tag views are made visible together, with the image drawn behind the text.
			tagImage.SetImageBitmap (background.Image);
			tagText.Text = text;
			tagImage.Visibility = ViewStates.Visible;
			tagText.Visibility = ViewStates.Visible;
		}
	}
}
