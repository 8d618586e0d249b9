/*
 * A single getter that supplies a conversation list with its MessagesConversationListProvider.
 */
namespace FitnessBandCore
{
	public interface MessagesConversationCallbacks
	{
		MessagesConversationListProvider GetProvider ();
	}
}
