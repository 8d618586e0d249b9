/*
 * Query options: whether failure should delete, and which column to keep.
 */
namespace FitnessBandCore
{
	public interface ISqlQuery
	{
		bool ShouldDeleteOnFail ();
		string ColumnToKeep ();
	}
}
