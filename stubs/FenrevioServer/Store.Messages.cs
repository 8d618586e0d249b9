/*
 * The web-service stand-in's conversations and comments (MessageEndpoints): a conversation is its
 * participants and the time of its latest message; every comment, a conversation's messages as
 * well as the comments on a news-feed item, is kept under the entity it was posted to
 * ("Conversation:{id}", "Food:{id}", "Day:{id}"). Also the notifications a message gives its
 * recipients, and marking notifications viewed. Queries take their values as parameters.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace FenrevioServer
{
	[Table ("conversations")]
	public class ConversationRow
	{
		[PrimaryKey] public string Id { get; set; }
		/// <summary>The participants' user ids, comma-separated, the sender first.</summary>
		public string Participants { get; set; }
		/// <summary>When the latest message came (Store.Now's format).</summary>
		public string Updated { get; set; }
	}

	[Table ("comments")]
	public class CommentRow
	{
		[PrimaryKey] public string Id { get; set; }
		[Indexed] public string Entity { get; set; }
		public string UserId { get; set; }
		public string Text { get; set; }
		/// <summary>Unix milliseconds.</summary>
		public long Time { get; set; }
	}

	public partial class Store
	{
		bool messageTables;

		void MessageTables ()
		{
			if (messageTables)
				return;
			db.CreateTable<ConversationRow> ();
			db.CreateTable<CommentRow> ();
			messageTables = true;
		}

		/// <summary>Starts a conversation of the sender and the recipients with its first message.</summary>
		public ConversationRow StartConversation (string senderId, IEnumerable<string> recipientIds, string text)
		{
			var conversation = new ConversationRow { Id = NewId (), Participants = string.Join (",", new[] { senderId }.Concat (recipientIds).Distinct ()) };
			lock (gate) {
				MessageTables ();
				db.Insert (conversation);
			}
			AddComment ("Conversation:" + conversation.Id, senderId, text);
			return FindConversation (conversation.Id);
		}

		public ConversationRow FindConversation (string id)
		{
			lock (gate) {
				MessageTables ();
				return db.Find<ConversationRow> (id);
			}
		}

		/// <summary>The conversations the user takes part in, the latest first.</summary>
		public List<ConversationRow> Conversations (string userId)
		{
			lock (gate) {
				MessageTables ();
				return db.Query<ConversationRow> ("SELECT * FROM conversations WHERE ',' || Participants || ',' LIKE ? ORDER BY Updated DESC", "%," + userId + ",%");
			}
		}

		/// <summary>Keeps a comment on an entity; a conversation's comment makes it the latest message.</summary>
		public CommentRow AddComment (string entity, string userId, string text)
		{
			var comment = new CommentRow { Id = NewId (), Entity = entity, UserId = userId, Text = text, Time = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds () };
			lock (gate) {
				MessageTables ();
				db.Insert (comment);
				if (entity.StartsWith ("Conversation:"))
					db.Execute ("UPDATE conversations SET Updated = ? WHERE Id = ?", Now (), entity.Substring ("Conversation:".Length));
			}
			return comment;
		}

		/// <summary>The comments on an entity, oldest first.</summary>
		public List<CommentRow> Comments (string entity)
		{
			lock (gate) {
				MessageTables ();
				return db.Query<CommentRow> ("SELECT * FROM comments WHERE Entity = ? ORDER BY Time", entity);
			}
		}

		public void AddNotification (string userId, string type, string description, string targetUrl, string meta)
		{
			lock (gate)
				db.Insert (new NotificationRow { Id = NewId (), UserId = userId, Type = type, Description = description, TargetUrl = targetUrl, Meta = meta, Created = Now () });
		}

		/// <summary>Marks those of the user's notifications viewed whose ids are given.</summary>
		public void MarkNotificationsViewed (string userId, IEnumerable<string> ids)
		{
			lock (gate)
				foreach (var id in ids)
					db.Execute ("UPDATE notifications SET Viewed = 1 WHERE UserId = ? AND Id = ?", userId, id);
		}
	}
}
