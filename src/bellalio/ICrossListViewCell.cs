/*
 * List row view that refreshes itself from a position and an untyped data object.
 */
namespace bellalio
{
	public interface ICrossListViewCell
	{
        void UpdateCell (int position, object obj);
	}
}
