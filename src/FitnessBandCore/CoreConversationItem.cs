/*
 * A chat conversation row keyed by ConversationId, with update time and sync flags.
 */
using SQLite;
using bellalio;

namespace FitnessBandCore
{
	public class CoreConversationItem : FenrevioDbEntity
	{
		public CoreConversationItem ()
		{
		}

		[PrimaryKey]
		public string	ConversationId		{ get; set; }
		public string	UserId			{ 
			get
			{
				return  SyncingLayer.Instance.UserSession.UserId;
			}
			// The setter discards writes, so UserId always reads the current session's user.
			set
			{

			}
		}
		public long	Updated			{ get; set; }
		public bool	SyncedToWeb		{ get; set; }
		public bool	HasNewMessages		{ get; set; }
	}
}
