/*
 * Links a user to a conversation, with each link keyed by its own ParticipantUniqueId.
 */
using SQLite;
using bellalio;

namespace FitnessBandCore
{
	public class CoreMessageParticipants : FenrevioDbEntity
	{
		public CoreMessageParticipants ()
		{
		}

		[PrimaryKey]
		public string	ParticipantUniqueId		{ get; set; }
		public string	ConversationId			{ get; set; }
		public string	UserId				{ get; set; }
		public bool	SyncedToWeb			{ get; set; }
	}
}
