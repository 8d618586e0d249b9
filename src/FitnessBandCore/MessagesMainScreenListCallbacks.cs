/*
 * Callbacks a message list uses for its provider, image cache, segment paging, opening or locally
 * deleting conversations, and progress display.
 */
using System.Threading.Tasks;

namespace FitnessBandCore
{
	public interface MessagesMainScreenListCallbacks
	{
		MessagesMainScreenListProvider GetProvider ();
		ProfileImageCache GetProfileImageCache ();
		/// <summary>
		/// Returns Task&lt;bool&gt;, so callers await the outcome.
		/// </summary>
		Task<bool> RequestNextGroupOfMessages ();
		void OpenMessagesWith (string id);
		void LocallyDeleteConversationUntilUpdated (string id);

		void ShowUnobtrusiveProgressIndicator (bool show);

		int GetCurrentPositionAcquired ();
		bool GetCanRequestNextSegment ();
	}
}
