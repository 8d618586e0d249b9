// The rows of the Stats screen's filter drawer: the "TIME INTERVAL:" header, then Day, Week and Month,
// the current one marked. Rows come from the screen's StatsFilterListProvider (StatsFilterListCallbacks);
// a tap goes back to the provider through StatsScreen's ItemClick.
using Android.Content;
using Android.Views;
using Android.Widget;

namespace FitnessBandCore
{
	public class StatsFilterAdapter : BaseAdapter
	{
		readonly Context context;
		readonly StatsFilterListCallbacks callbacks;

		public StatsFilterAdapter (Context context, StatsFilterListCallbacks callbacks)
		{
			this.context = context;
			this.callbacks = callbacks;
		}

		StatsFilterListProvider Provider {
			get { return callbacks.GetFilterProvider (); }
		}

		public override int Count {
			get { return Provider == null ? 0 : Provider.GetRowCount (0); }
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
			return !Provider.IsHeaderCell (position);
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var inflater = LayoutInflater.From (context);
			if (Provider.IsHeaderCell (position)) {
				var header = inflater.Inflate (Resource.Layout.FilterListViewItemHeader, parent, false);
				header.FindViewById<TextView> (Resource.Id.filterHeaderItemTextView).Text = Provider.GetTextForRow (position);
				return header;
			}

			var row = inflater.Inflate (Resource.Layout.FilterListViewItem, parent, false);
			row.FindViewById<TextView> (Resource.Id.filterItemTextView).Text = Provider.GetTextForRow (position);
			row.FindViewById<ImageView> (Resource.Id.filterPlusImage).Visibility = Provider.GetCheckedStatusForRow (position) ? ViewStates.Visible : ViewStates.Invisible;
			return row;
		}
	}
}
