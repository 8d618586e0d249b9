/*
 * Adapts MessageRecipientsModel to a single-section recipient list. Each row exposes a recipient's
 * name, username, linked and selected flags, picture, id and the recipient itself by row index.
 */
using bellalio;

namespace FitnessBandCore
{
	public class MessagesNewMessageListProvider
	{

		public MessageRecipientsModel _model;

		public MessagesNewMessageListProvider (MessageRecipientsModel model)
		{
			_model = model;
		}

		/// <summary>
		/// A null model yields zero rows; the row getters index recipients directly and need a set
		/// model and a valid row.
		/// </summary>
		public int GetRowCount(int section)
		{
			if (_model != null) {
				return _model.recipients.Count;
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
			return _model.recipients [row].name;
		}

		public string GetDetailTextForRow(int section, int row)
		{
			return _model.recipients [row].username;
		}

		public bool GetLinkedForRow(int section, int row){
			return _model.recipients [row].linked;
		}

		public CrossImage GetProfilePictureForRow(int section, int row)
		{
			if (_model.recipients [row].picture != null)
				return _model.recipients [row].picture;
			else
				return null;
		}

		/// <summary>
		/// Reads the selection flag stored on the recipient; this provider keeps no selection state
		/// of its own.
		/// </summary>
		public bool GetSelectedStatusForRow(int section, int row)
		{
			return _model.recipients [row].selected;
		}

		public string GetIdForRow(int section, int row)
		{
			return _model.recipients [row].id;
		}

		public Recipient GetModelForRow(int section, int row){
			return _model.recipients [row];
		}
	}

}
