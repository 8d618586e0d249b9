/*
 * One conversation in the messages list (MessagesMainScreenModel.Messages, shown by
 * MessagesMainScreenListAdapter in MessagesScreen): the fields of the stored MessagesItem plus the
 * sender's picture, whether the server has filled it in and whether it is still valid.
 */
using System;
using bellalio;

namespace FitnessBandCore
{
	public class MessageModel : SwipeListViewItem
	{
		public MessageModel ()
		{
			Valid = true;
		}

		public string ConversationId { get; set; }
		public string Message { get; set; }
		public DateTime TimeStamp { get; set; }
		public string Name { get; set; }
		public string UserId { get; set; }
		public CrossImage Picture { get; set; }

		/// <summary>
		/// True once the name, message and time come from the server or the stored copy.
		/// </summary>
		public bool UpdatedFromServer { get; set; }

		/// <summary>
		/// False when the conversation could not be read; MessagesScreen drops it from the list.
		/// </summary>
		public bool Valid { get; set; }

		/// <summary>
		/// The time of the latest message: the time of day for today, the day otherwise.
		/// </summary>
		public string GetPrettyTimeStamp ()
		{
			if (TimeStamp == default(DateTime))
				return string.Empty;
			if (TimeStamp.Date == DateTime.Now.Date)
				return TimeStamp.ToString ("t");
			if (TimeStamp.Date == DateTime.Now.Date.AddDays (-1))
				return Vernacular.Catalog.GetString ("Yesterday");
			return TimeStamp.ToString ("d");
		}
	}
}
