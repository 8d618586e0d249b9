/*
 * Callback that is told the section and row of the list entry that was selected.
 */
namespace bellalio
{
	public interface ICrossListViewCallback
	{
		void ListRowSelected(int section, int row);
	}
}
