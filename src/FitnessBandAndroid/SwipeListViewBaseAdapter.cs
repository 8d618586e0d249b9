/*
 * Base adapter of a SwipeListView's rows (MessagesMainScreenListAdapter, and FriendAdapter through
 * SectionalSwipeListBaseAdapter). It inflates rows from layoutResourceId with the activity's
 * inflater, reads each row's item from the list view it is set on, and is told when a row's front
 * or back view is pressed.
 */
namespace FitnessBandAndroid
{
  using Android.App;
  using Android.Views;
  using Android.Widget;
  using FitnessBandCore;

  public abstract class SwipeListViewBaseAdapter : BaseAdapter
  {
    /// <summary>
    /// The activity whose layout inflater makes the rows.
    /// </summary>
    protected Activity context;

    /// <summary>
    /// The layout of one row.
    /// </summary>
    protected int layoutResourceId;

    /// <summary>
    /// The list view this adapter is set on; SwipeListView sets it.
    /// </summary>
    public SwipeListView ListView { get; set; }

    public SwipeListViewBaseAdapter(Activity context, int layoutResourceId)
    {
      this.context = context;
      this.layoutResourceId = layoutResourceId;
    }

    /// <summary>
    /// The item at an index of the list view's items, or null when there is none.
    /// </summary>
    public SwipeListViewItem this[int index]
    {
      get
      {
        if (ListView == null || ListView.Items == null || index < 0 || index >= ListView.Items.Count)
          return null;
        return ListView.Items[index];
      }
    }

    /// <summary>
    /// Called when the back view of an opened row is pressed.
    /// </summary>
    public abstract void OnBackViewPressed(View frontView, int position);

    /// <summary>
    /// Called when the front view of a closed row is pressed.
    /// </summary>
    public abstract void OnFrontViewPressed(int position);
  }
}
