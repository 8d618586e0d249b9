/*
 * One chat message, tied to its conversation by ConversationId.
 */
using SQLite;
using bellalio;

namespace FitnessBandCore
{
	public class CoreMessageItem : FenrevioDbEntity
	{
		public CoreMessageItem ()
		{
		}

		/// <summary>
		/// Keyed by Date, so two messages with the same Date value cannot be separate rows.
		/// </summary>
		[PrimaryKey]
		public long	Date				{ get; set; }
		public string	ConversationId		{ get; set; }
		public string	Text				{ get; set; }
		public string	UserId				{ get; set; }
		public bool	ShowTimeStamp		{ get; set; }
		public bool	SyncedToWeb			{ get; set; }
	}
}
