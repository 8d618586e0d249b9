/*
 * The friends screen (FriendsScreen) as its list logic updates it: rebuild the list for a model,
 * or refresh the rows shown.
 */
namespace FitnessBandCore
{
	public interface IFriendsScreen
	{
		void ReloadCurrentView (FriendsModel model);
		void RefreshCurrentView ();
	}
}
