/*
 * The rows of the news feed's filter drawer (CommunityScreen): the cells of
 * CommunityFilterViewModel, a header and one row per post type with a check mark when that type
 * is chosen. Tapping a post type row changes the screen's filter and reloads the feed.
 */
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

using bellalio;
using FitnessBandCore;

namespace FitnessBandAndroid
{
	public class CommunityFilterAdapter : BaseAdapter
	{
		readonly CommunityScreen _screen;
		readonly CommunityFilterViewModel _filterViewModel;

		public CommunityFilterAdapter (CommunityScreen screen)
		{
			_screen = screen;
			_filterViewModel = new CommunityFilterViewModel ();
			_filterViewModel.SelectedImage = new CrossImage (Resource.Drawable.CheckMarkImage, screen.Resources);
			_filterViewModel.UnselectedImage = null;
		}

		public override int Count
		{
			get { return _filterViewModel.CellCount; }
		}

		public override Java.Lang.Object GetItem (int position)
		{
			return null;
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		public override bool IsEnabled (int position)
		{
			return _filterViewModel.IsCellEnabled (position);
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var context = _screen.Activity;
			int padding = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 12, context.Resources.DisplayMetrics);

			var row = new LinearLayout (context);
			row.Orientation = Orientation.Horizontal;
			row.SetPadding (padding, padding, padding, padding);

			var text = new ProximaTextView (context);
			text.Text = _filterViewModel.GetCellText (position);
			text.SetTextColor (CrossColor.TableTextColor.Color);
			row.AddView (text);

			if (_filterViewModel.IsCellEnabled (position))
			{
				var check = new ImageView (context);
				var image = _filterViewModel.GetCellImage (position, _screen._viewModel.FilterOptions);
				check.SetImageBitmap (image != null ? image.Image : null);
				row.AddView (check, new LinearLayout.LayoutParams (ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));

				int index = position;
				row.Clickable = true;
				row.Click += async (sender, e) => {
					await _screen.FilterChangedHandler (index);
					NotifyDataSetChanged ();
				};
			}

			return row;
		}
	}
}
