/*
 * Flattens a sectioned ListProvider into the single run of positions an Android ListView expects,
 * giving each section a header slot, its rows and a footer slot. Count sizes the list,
 * ConvertPositionToIndexPath maps a position back to section and row, and GetView uses that
 * mapping to pick the header, the footer or the subclass row view. Subclasses supply only
 * GetView(IndexPath).
 */
using System;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Runtime;
using bellalio;

namespace FitnessBandAndroid {

	/// <summary>
	/// Section and row pair; in BaseSettingsAdapter a Row of -1 marks a section header and a Row
	/// equal to the section's row count marks its footer.
	/// </summary>
	public class IndexPath
	{
		public IndexPath() {}

		public IndexPath(int section, int row) {
			Section = section;
			Row = row;
		}

		public int Section { get; set; }
		public int Row { get; set; }
	}

	public abstract class BaseSettingsAdapter : BaseAdapter
	{
		protected FitnessBandCore.ListProvider Provider { get; set; }
		protected Context Context;

		public BaseSettingsAdapter(Context context, FitnessBandCore.ListProvider provider)
		{
			Context = context;
			Provider = provider;
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}

		public override long GetItemId(int position)
		{
			return 0;
		}

		public virtual View GetHeaderView(int section)
		{
			ProximaTextView view = new ProximaTextView(Context);
			view.SetTextSize(ComplexUnitType.Sp, 12.0f);
			view.Text = Provider.GetSectionHeaderText(section);
			view.SetBackgroundColor(Context.Resources.GetColor(Resource.Color.appTheme));
			view.SetTextColor(Context.Resources.GetColor(Resource.Color.darkGreen));

			// A header with no text is collapsed to zero height, so its slot still counts in Count
			// but takes no space.
			if (view.Text != null && view.Text.Length > 0)
			{
				// Padding is given in dp and converted to pixels for the current screen density,
				// then truncated to int; headers get 8 dp below, footers 7 dp above.
				int left = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,15,Context.Resources.DisplayMetrics);
				int top = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,15,Context.Resources.DisplayMetrics);
				int right = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,15,Context.Resources.DisplayMetrics);
				int bottom = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,8,Context.Resources.DisplayMetrics);
				view.SetPadding(left,top,right,bottom);
			}
			else
			{
				view.SetMaxHeight(0);
			}

			return view;
		}

		public virtual View GetFooterView(int section)
		{
			ProximaTextView view = new ProximaTextView(Context);
			view.SetTextSize(ComplexUnitType.Sp, 12.0f);
			view.Text = Provider.GetSectionFooterText(section);
			view.SetBackgroundColor(Context.Resources.GetColor(Resource.Color.appTheme));
			view.SetTextColor(Context.Resources.GetColor(Resource.Color.darkGreen));

			if (!string.IsNullOrEmpty(view.Text))
			{
				int left = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,15,Context.Resources.DisplayMetrics);
				int top = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,7,Context.Resources.DisplayMetrics);
				int right = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,15,Context.Resources.DisplayMetrics);
				int bottom = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,15,Context.Resources.DisplayMetrics);
				view.SetPadding(left,top,right,bottom);
			}
			else
			{
				view.SetMaxHeight(0);
			}

			return view;
		}

		/// <summary>
		/// convertView is not reused; every call wraps a newly built view in a vertical
		/// LinearLayout.
		/// </summary>
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var indexpath = ConvertPositionToIndexPath(position);

			var wrapper = new LinearLayout(Context);
			wrapper.Orientation = Orientation.Vertical;

			View theView = null;
			if (indexpath.Row == Provider.GetRowCount(indexpath.Section))
			{
				theView = GetFooterView(indexpath.Section);
				wrapper.AddView(theView);
				return wrapper;
			}
			else if (indexpath.Row == -1)
			{
				theView = GetHeaderView(indexpath.Section);
			}
			else
			{
				theView = GetView(indexpath);
			}

			wrapper.AddView(theView);
			return wrapper;
		}

		/// <summary>
		/// Walks the sections, keeping counter as the number of positions used by earlier sections.
		/// Example: with sections of 3 and 2 rows, section 0 spans positions 0-4, so position 0
		/// gives row -1 (header), 3 gives row 2 and 4 gives row 3 (footer); position 5 has counter
		/// 5 and gives section 1, row -1.
		/// </summary>
		public virtual IndexPath ConvertPositionToIndexPath(int position)
		{
			var counter = 0;
			for (int i = 0; i < Provider.GetSectionCount (); i++)
			{
				var rowCount = Provider.GetRowCount(i);
				if (position < rowCount + counter + 2)
				{
					return new IndexPath(i, position - (counter + 1));
				}
				counter += rowCount + 2; // 2 is for header and footer
			}
			// Positions past the last footer, and any position when there are no sections, yield
			// (-1, -1).
			return new IndexPath(-1, -1);
		}

		public abstract View GetView(IndexPath path);
  
		public override int Count 
		{
			get 
			{
				int counter = 0;
				for (int i = 0; i < Provider.GetSectionCount(); i++)
				{
					counter += Provider.GetRowCount(i) + 2; // 2 is for header and footer
				}
				return counter;
			}
		}

	}

}
