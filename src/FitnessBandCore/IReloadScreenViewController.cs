/*
 * A single-member contract that receives sync state changes as an untyped object.
 */
namespace FitnessBandCore
{
	public interface IReloadScreenViewController
	{
		void SyncStateChanged (object obj);
	}
}
