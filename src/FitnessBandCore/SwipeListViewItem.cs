/*
 * One row of a SwipeListView: its model (FriendModel, MessageModel) or its view holder
 * (FriendItemView, MessageModelItemView). IsOpened tells whether the row is swiped open, showing
 * its back view; the adapters translate the front view by it.
 */
namespace FitnessBandCore
{
	public class SwipeListViewItem : Java.Lang.Object
	{
		/// <summary>
		/// Gets or sets a value indicating whether the row is swiped open.
		/// </summary>
		public bool IsOpened { get; set; }
	}
}
