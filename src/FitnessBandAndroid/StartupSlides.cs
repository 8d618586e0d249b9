/*
 * Defines three onboarding slides that extend a shared startup screen. Each slide resizes the
 * background image on every resume, then builds extra text views or an icon grid in code. Views
 * added in code are checked for by id 1001, so they are built only on the first resume even though
 * OnResume runs each time the slide returns. Sizes are given in dp and turned into pixels with
 * TypedValue.ApplyDimension against the current display metrics. Each new view is added to the
 * layout before its layout parameters are read, because a view gets RelativeLayout parameters only
 * once it is placed in that layout.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using FitnessBandCore;
using bellalio;
using Vernacular;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
using ZXing;
using ZXing.Mobile;
using System.Drawing;

namespace FitnessBandAndroid
{
	/// <summary>
	/// Explains the eat-up and burn-it-off states beside an image of the band. It builds two
	/// headings, each with a line of text underneath, to the right of the image.
	/// </summary>
	public class AxisCalorieGoalStartupScreen : StartupScreen
	{
		public override void OnResume() {
			base.OnResume();

			var metrics = Activity.Resources.DisplayMetrics;

			var imageParams = startupBackgroundImg.LayoutParameters as RelativeLayout.LayoutParams;
			// At density 2.0, 240 dp becomes 480 px and 340 dp becomes 680 px, so the image keeps
			// the same physical size on every screen.
			imageParams.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 240, metrics);
			imageParams.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 340, metrics);
			imageParams.LeftMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 10, metrics);
			imageParams.AddRule(LayoutRules.CenterVertical);

			startupBackgroundImg.LayoutParameters = imageParams;

			// The first heading carries id 1001, so finding it means this resume follows an
			// earlier one and the labels are already there.
			if (startupScreenLayout.FindViewById (1001) != null)
				return;

			var mount = new TextView (Activity);
			mount.Id = 1001;
			mount.Text = Catalog.GetString ("Eat up").ToUpper ();
			mount.Typeface = infoTextView.Typeface;
			mount.TextSize = 14f; // Ugh, device independent pixels
			mount.SetTextColor (new Android.Graphics.Color (titleTextView.CurrentTextColor));

			startupScreenLayout.AddView (mount);

			imageParams = mount.LayoutParameters as RelativeLayout.LayoutParams;
			// Width 0 is replaced by the span between the image's right edge and the parent's
			// right edge, which the two horizontal rules set.
			imageParams.Width = 0;
			imageParams.Height = RelativeLayout.LayoutParams.WrapContent;
			imageParams.AddRule (LayoutRules.AlignParentRight);
			imageParams.AddRule (LayoutRules.RightOf, startupBackgroundImg.Id);
			imageParams.AddRule (LayoutRules.AlignTop, startupBackgroundImg.Id);
			// The heading sits 23 dp below the image's top edge, next to the upper part of the
			// image.
			imageParams.TopMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 23, metrics);

			mount.LayoutParameters = imageParams;

			var desc = new TextView (Activity);
			desc.Text = Catalog.GetString ("If you need to eat more calories, you'll see a pear.");
			desc.Typeface = infoTextView.Typeface;
			desc.TextSize = 12f;
			desc.SetTextColor (new Android.Graphics.Color (infoTextView.CurrentTextColor));

			startupScreenLayout.AddView (desc);

			imageParams = desc.LayoutParameters as RelativeLayout.LayoutParams;
			imageParams.Width = 0;
			imageParams.Height = RelativeLayout.LayoutParams.WrapContent;
			imageParams.AddRule (LayoutRules.AlignParentRight);
			// Aligning left with the heading and right with the parent gives the text the same
			// column as its heading, and Below puts it just under the heading.
			imageParams.AddRule (LayoutRules.AlignLeft, mount.Id);
			imageParams.AddRule (LayoutRules.Below, mount.Id);
			imageParams.TopMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 10, metrics);

			desc.LayoutParameters = imageParams;

			var burn = new TextView (Activity);
			// Id 1002 lets the text below it refer to this heading in its Below and AlignLeft
			// rules.
			burn.Id = 1002;
			burn.Text = Catalog.GetString ("Burn it off").ToUpper ();
			burn.Typeface = infoTextView.Typeface;
			burn.TextSize = 14f; // Ugh, device independent pixels
			burn.SetTextColor (new Android.Graphics.Color (titleTextView.CurrentTextColor));

			startupScreenLayout.AddView (burn);

			imageParams = burn.LayoutParameters as RelativeLayout.LayoutParams;
			imageParams.Width = 0;
			imageParams.Height = RelativeLayout.LayoutParams.WrapContent;
			imageParams.AddRule (LayoutRules.AlignParentRight);
			imageParams.AddRule (LayoutRules.RightOf, startupBackgroundImg.Id);
			imageParams.AddRule (LayoutRules.AlignTop, startupBackgroundImg.Id);
			// With 175 dp from the image top, the second heading and its text sit next to the
			// lower part of the 340 dp image.
			imageParams.TopMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 175, metrics);

			burn.LayoutParameters = imageParams;

			var descBurn = new TextView (Activity);
			descBurn.Text = Catalog.GetString ("If you need to burn some calories, you'll see a runner.");
			descBurn.Typeface = infoTextView.Typeface;
			descBurn.TextSize = 12f;
			descBurn.SetTextColor (new Android.Graphics.Color (infoTextView.CurrentTextColor));

			startupScreenLayout.AddView (descBurn);

			imageParams = descBurn.LayoutParameters as RelativeLayout.LayoutParams;
			imageParams.Width = 0;
			imageParams.Height = RelativeLayout.LayoutParams.WrapContent;
			imageParams.AddRule (LayoutRules.AlignParentRight);
			imageParams.AddRule (LayoutRules.AlignLeft, burn.Id);
			imageParams.AddRule (LayoutRules.Below, burn.Id);
			imageParams.TopMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 10, metrics);

			descBurn.LayoutParameters = imageParams;
		}
	}

	/// <summary>
	/// Shows a single centred instruction to the right of the resized image, explaining the plus
	/// and minus controls.
	/// </summary>
	public class AxisNutritionStartupScreen : StartupScreen
	{
		public override void OnResume () {
			base.OnResume ();

			var metrics = Activity.Resources.DisplayMetrics;

			var layoutParameters = startupBackgroundImg.LayoutParameters as RelativeLayout.LayoutParams;
			layoutParameters.Width = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 240, metrics);
			layoutParameters.Height = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 340, metrics);
			layoutParameters.LeftMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 10, metrics);
			layoutParameters.AddRule (LayoutRules.CenterVertical);

			startupBackgroundImg.LayoutParameters = layoutParameters;

			// Only this one text view is added, and its id 1001 marks that the slide is already
			// built.
			if (startupScreenLayout.FindViewById (1001) != null)
				return;

			var mount = new TextView (Activity);
			mount.Id = 1001;
			mount.Text = Catalog.GetString ("Tap plus or minus to add or subtract calories").ToUpper ();
			mount.Typeface = infoTextView.Typeface;
			mount.TextSize = 14f; // Ugh, device independent pixels
			mount.SetTextColor (new Android.Graphics.Color (titleTextView.CurrentTextColor));
			mount.Gravity = GravityFlags.Center;

			startupScreenLayout.AddView (mount);

			layoutParameters = mount.LayoutParameters as RelativeLayout.LayoutParams;
			layoutParameters.Width = 0;
			layoutParameters.Height = RelativeLayout.LayoutParams.WrapContent;
			layoutParameters.AddRule (LayoutRules.AlignParentRight);
			layoutParameters.AddRule (LayoutRules.RightOf, startupBackgroundImg.Id);
			layoutParameters.AddRule (LayoutRules.AlignTop, startupBackgroundImg.Id);
			// A negative left margin of -10 dp lets the text start 10 dp to the left of the
			// image's right edge, over the image.
			layoutParameters.LeftMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, -10, metrics);
			layoutParameters.TopMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 160, metrics);

			mount.LayoutParameters = layoutParameters;
		}
	}

	/// <summary>
	/// Shows a two-column grid of screen icons with titles, and below it a smaller image with a
	/// caption next to it.
	/// </summary>
	public class AxisKnowScreensStartupScreen : StartupScreen
	{
		const int GRID_SIDE_MARGIN = 10; // dp
		const float RELATIVE_ICON_SIZE = 0.22222222f;

		public override void OnResume () {
			base.OnResume ();

			// Runs on every resume, before the guard, so the scale type is set again even when the
			// views already exist.
			startupBackgroundImg.SetScaleType (ImageView.ScaleType.FitCenter);

			if (startupScreenLayout.FindViewById (1001) != null)
				return;

			// The grid is built first because the image is then placed below it by its id. The
			// grid's id 1001 is also the marker the guard above looks for.
			var gridLayout = MakeScreenDescriptions ();

			var displayMetrics = Activity.Resources.DisplayMetrics;

			var imageParams = startupBackgroundImg.LayoutParameters as RelativeLayout.LayoutParams;
			imageParams.Width = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 320, displayMetrics);
			imageParams.Height = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 185, displayMetrics);
			imageParams.LeftMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 50, displayMetrics);
			imageParams.TopMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 20, displayMetrics);
			imageParams.AddRule (LayoutRules.Below, gridLayout.Id);

			startupBackgroundImg.LayoutParameters = imageParams;

			var screenSelectText = new TextView (Activity);
			screenSelectText.Text = Catalog.GetString ("Each screen is indicated by its own icon on the left.");
			screenSelectText.Typeface = infoTextView.Typeface;
			screenSelectText.TextSize = 12f;
			screenSelectText.SetTextColor (new Android.Graphics.Color (infoTextView.CurrentTextColor));

			startupScreenLayout.AddView (screenSelectText);

			imageParams = screenSelectText.LayoutParameters as RelativeLayout.LayoutParams;
			imageParams.Width = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 120, displayMetrics);
			imageParams.Height = RelativeLayout.LayoutParams.WrapContent;
			imageParams.AddRule (LayoutRules.AlignLeft, startupBackgroundImg.Id);
			imageParams.AddRule (LayoutRules.AlignTop, startupBackgroundImg.Id);
			// The caption is pinned to the image's top-left corner, shifted 5 dp left and 50 dp
			// down, and is held to 120 dp wide so it wraps.
			imageParams.LeftMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, -5f, displayMetrics);
			imageParams.TopMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 50f, displayMetrics);

			screenSelectText.LayoutParameters = imageParams;
		}

		/// <summary>
		/// Adds a 320 dp wide container under the info text and fills it with eight icon and title
		/// cells, four rows in each of two columns.
		/// </summary>
		View MakeScreenDescriptions () {
			// Make grid layout
			var gridLayout = new RelativeLayout (Activity);
			gridLayout.Id = 1001;
			startupScreenLayout.AddView(gridLayout);

			var displayMetrics = Activity.Resources.DisplayMetrics;
			var sideMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, GRID_SIDE_MARGIN, displayMetrics);

			var imageParams = gridLayout.LayoutParameters as RelativeLayout.LayoutParams;
			imageParams.Width = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 320, displayMetrics);
			imageParams.Height = RelativeLayout.LayoutParams.WrapContent;
			imageParams.AddRule (LayoutRules.CenterHorizontal);
			imageParams.AddRule (LayoutRules.Below, infoTextView.Id);
			imageParams.TopMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 20, displayMetrics);

			gridLayout.LayoutParameters = imageParams;

			// Add desc to first column
			AddScreenDescriptionToLayout (gridLayout, Resource.Drawable.heart_rate_icon, Catalog.GetString ("Heart Rate"), 0, 0);
			AddScreenDescriptionToLayout (gridLayout, Resource.Drawable.step_count_icon, Catalog.GetString ("Total Steps"), 0, 1);
			AddScreenDescriptionToLayout (gridLayout, Resource.Drawable.distance_icon, Catalog.GetString ("Total Distance"), 0, 2);
			AddScreenDescriptionToLayout (gridLayout, Resource.Drawable.workout_icon, Catalog.GetString ("Start Workout"), 0, 3);

			// Add desc to second column
			AddScreenDescriptionToLayout (gridLayout, Resource.Drawable.battery_icon, Catalog.GetString ("Battery Life"), 1, 0);
			AddScreenDescriptionToLayout (gridLayout, Resource.Drawable.calorie_count_icon, Catalog.GetString ("Calories Burned"), 1, 1);
			AddScreenDescriptionToLayout (gridLayout, Resource.Drawable.calorie_goal_icon, Catalog.GetString ("Net Calories Goal"), 1, 2);
			AddScreenDescriptionToLayout (gridLayout, Resource.Drawable.calories_consumed_icon, Catalog.GetString ("Calories Consumed"), 1, 3);

			return gridLayout;
		}

		/// <summary>
		/// Builds one cell of icon plus title and places it in the grid. Its vertical place comes
		/// from the row, and the column picks the left or right edge.
		/// </summary>
		void AddScreenDescriptionToLayout (RelativeLayout layout, int imageRes, string text, int col, int row) {
			// Calculate layout position
			var displayMetrics = Activity.Resources.DisplayMetrics;

			var columnWidth = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 150, displayMetrics);
			var iconSize = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 24, displayMetrics);
			var neutralSpace = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 10, displayMetrics);

			var left = GRID_SIDE_MARGIN + col * columnWidth;
			// Each row is one icon height plus 10 dp of spacing lower than the one above. At
			// density 2.0 that is 48 + 20 = 68 px, so row 3 starts 204 px from the top.
			var top = row * (iconSize + neutralSpace);

			// Make layout
			var layoutContents = new RelativeLayout (Activity);

			// Make icon
			var iconView = new ImageView (Activity);
			iconView.SetScaleType (ImageView.ScaleType.FitCenter);
			iconView.SetImageResource (imageRes);

			layoutContents.AddView (iconView);

			var imageParams = iconView.LayoutParameters as RelativeLayout.LayoutParams;
			imageParams.Width = iconSize;
			imageParams.Height = iconSize;
			iconView.LayoutParameters = imageParams;

			// Make title/description
			var titleText = new TextView (Activity);
			titleText.Typeface = infoTextView.Typeface;
			titleText.TextSize = 12f;
			titleText.SetTextColor (new Android.Graphics.Color (infoTextView.CurrentTextColor));
			titleText.Text = text;
			titleText.Gravity = GravityFlags.CenterVertical;

			layoutContents.AddView (titleText);

			imageParams = titleText.LayoutParameters as RelativeLayout.LayoutParams;
			// The title starts one icon width plus 10 dp from the cell's left edge and is as tall
			// as the icon, so CenterVertical lines the text up with the icon.
			imageParams.Width = columnWidth - iconSize;
			imageParams.Height = iconSize;
			imageParams.LeftMargin = iconSize + neutralSpace;

			titleText.LayoutParameters = imageParams;

			// Add to layout
			layout.AddView (layoutContents);

			imageParams = layoutContents.LayoutParameters as RelativeLayout.LayoutParams;
			imageParams.Width = columnWidth;
			imageParams.Height = iconSize;
			imageParams.TopMargin = top;

			// Left or right
			if (col == 0) {
				imageParams.AddRule (LayoutRules.AlignParentLeft);
			} else {
				imageParams.AddRule (LayoutRules.AlignParentRight);
			}

			layoutContents.LayoutParameters = imageParams;
		}
	}
}
