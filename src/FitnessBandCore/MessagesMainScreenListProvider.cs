/*
 * Adapts MessagesMainScreenModel to a single-section table with no header or footer text. It has
 * one row per conversation and reads the name, latest message, timestamp, picture and conversation
 * id by row index.
 */
using bellalio;

namespace FitnessBandCore
{
	public class MessagesMainScreenListProvider
	{

		public MessagesMainScreenListProvider (MessagesMainScreenModel model)
		{
			Model = model;
		}

		public MessagesMainScreenModel Model { get; set; }
		public bool IsUpdating { get; set; }

		/// <summary>
		/// A null Model yields no rows; the other row getters assume Model is set and the row is
		/// within Messages.
		/// </summary>
		public int GetRowCount(int section)
		{
			if (Model != null) {
				return Model.Messages.Count;
			} else {
				return 0;
			}

		}

		public int GetSectionCount()
		{
			return 1;
		}


		public string GetSectionHeaderText(int section)
		{
			return string.Empty;
		}

		public string GetSectionFooterText(int section)
		{
			return string.Empty;
		}

		public string GetTextForRow(int section, int row)
		{
			var name = Model.Messages [row].Name;
			// Stored key names become localized labels: the group key is looked up as itself, and
			// the self key as SELF.
			if (name == MessagesMainScreenModel.GroupMessageNameKey) {
				return Vernacular.Catalog.GetString(MessagesMainScreenModel.GroupMessageNameKey);
			}
			if (name == MessagesMainScreenModel.SelfMessageNameKey) {
				return Vernacular.Catalog.GetString("SELF");
			}
			return name;
		}

		public string GetDetailTextForRow(int section, int row)
		{
			return Model.Messages [row].Message;
		}

		public string GetTimeStampForRow(int section, int row)
		{
			return string.Format (Model.Messages [row].GetPrettyTimeStamp ());
		}

		public CrossImage GetProfilePictureForRow(int section, int row)
		{
			if (Model.Messages [row].Picture != null)
				return Model.Messages [row].Picture;
			else
				return null;
		}

		public string GetIdForRow(int section, int row)
		{
			return Model.Messages [row].ConversationId;
		}
	}

}
