/*
 * A conversation member's display name and picture URL.
 */
using SQLite;
using bellalio;

namespace FitnessBandCore
{
	public class CoreMessagePerson : FenrevioDbEntity
	{
		public CoreMessagePerson ()
		{
		}

		/// <summary>
		/// Keyed by UserId alone, so a person has one row whatever the ConversationId.
		/// </summary>
		[PrimaryKey]
		public string	UserId				{ get; set; }
		public string	ConversationId		{ get; set; }
		public string	Name				{ get; set; }
		public string	ProfilePicUrl		{ get; set; }
		public bool	SyncedToWeb			{ get; set; }
	}
}
