/*
 * A provider getter plus a call that adds a Recipient under a CancellationToken.
 */
using System.Threading;

namespace FitnessBandCore
{
	public interface MessagesNewMessageCallbacks
	{
		MessagesNewMessageListProvider GetProvider ();
		void AddPersonToRecipients (Recipient user, CancellationToken token);
	}
}
