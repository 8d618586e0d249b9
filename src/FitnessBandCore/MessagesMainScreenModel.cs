/*
 * Holds the main message list, with one MessageModel per conversation. It is built either from
 * server discussions that carry only ids or from stored items that are already complete.
 * SetMessageInfoFromResponse fills each server entry with its latest comment, a display name and a
 * user id, then flags it as updated. IsModelUpdated reports when every entry is filled, and
 * pictures are attached per user id across all of that user's conversations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using bellalio;

namespace FitnessBandCore
{
	public class MessagesMainScreenModel
	{
		/// <summary>
		/// Stored in Name in place of a real user name; the list provider turns these keys into
		/// localized text.
		/// </summary>
		public const string SelfMessageNameKey = "self";
		public const string GroupMessageNameKey = "Group Message";


		public List<MessageModel> Messages;

		public MessagesMainScreenModel (string currentUser, List<Discussion> discussions)
		{
			UserId = currentUser;
			Messages = new List<MessageModel> ();
			foreach (var discussion in discussions) {
				// Only the id is known here, so UpdatedFromServer stays false until the entry is
				// filled in.
				Messages.Add (new MessageModel {
					ConversationId = discussion._id,
				});
			}
		}

		public MessagesMainScreenModel (string currentUser, List<MessagesItem> dbItems)
		{
			UserId = currentUser;
			Messages = new List<MessageModel> ();
			foreach (var dbItem in dbItems) {
				Messages.Add (new MessageModel {
					ConversationId = dbItem.DiscussionId,
					Message = dbItem.Message,
					TimeStamp = dbItem.TimeStamp,
					Name = dbItem.LatestUserName,
					UserId = dbItem.LatestUserID,
					UpdatedFromServer = true
				});
			}
		}



		public string UserId { get; set; }

		public List<MessageModel> FindUser(string id){
			var user = Messages.FindAll(x => x.UserId == id);
			return user;
		}

		/// <summary>
		/// FindAll returns an empty list rather than null, so the result is true only if at least
		/// one conversation has that user id.
		/// </summary>
		public bool SetPicture(string id, CrossImage picture){
			bool ret = false;
			var user = FindUser(id);
			if (user != null) {
				foreach (var u in user) {
					u.Picture = picture;
					ret = true;
				}
			}
			return ret;
		}

		public List<string> GetUniqueUsers(){
			return Messages.Select (o => o.UserId).Distinct ().ToList ();
		}

		public async Task<bool> SetMessageInfoFromResponse(NewConversationResponse response)
		{
			var conversationId = response.id;
			MessageModel message = Messages.FirstOrDefault(x=>x.ConversationId == conversationId);
			// Unknown conversations and conversations without comments are left unchanged and
			// return false.
			if (message == null || response.comments.Count == 0)
				return false;

			var lastComment = response.comments.Last ();
			message.Message = lastComment.text;
			message.TimeStamp = DateTimeUtils.UnixTimeMilliToDateTime(lastComment.time).ToLocalTime ();
			string newName = null;
			string newId = null;
			// The name comes from the latest comment by another user, but more than two
			// participants replace it with the group key. For example, with participants me, Ann
			// and Bob and Ann commenting last, the name is the group key and the id is Ann's.
			var commentWithNotSelfUser = response.comments.LastOrDefault(x => x.user_id != UserId);
			if (commentWithNotSelfUser != null)
			{
				newName = commentWithNotSelfUser.name;
				newId = commentWithNotSelfUser.user_id;
			}
			if (response.participants.Count > 2) {
				newName = GroupMessageNameKey;
			}
			// If no name is set yet, the first other participant's details are fetched; a failed
			// or timed-out request still yields a readable label.
			if (newName == null){
				var someUserId = response.participants.FirstOrDefault (x => x != UserId);
				if (someUserId == null) {
					newName = SelfMessageNameKey;
				} else {
					newId = someUserId;
					try {
						var userDetailsResponse = await APIRequest.UserDetailsResponseWithTimeout(someUserId);

						if (userDetailsResponse == null) {

							newName = Vernacular.Catalog.GetString("Unable to load");
						} else if (userDetailsResponse.user == null) {
							Logger.L("Messages", $"Response for user {someUserId} was null");
							newName = Vernacular.Catalog.GetString ("Unknown User");
						} else {
							var firstName = userDetailsResponse.user.FirstName ?? Vernacular.Catalog.GetString("undefined");
							var lastName = userDetailsResponse.user.LastName ?? Vernacular.Catalog.GetString("undefined");
							newName = firstName + " " + lastName;
						}
					} catch (TimeoutException) {
						APIRequest.LogTimeout(nameof(MessagesMainScreenModel) + " " + nameof(APIRequest.UserDetailsResponseWithTimeout), APIRequest.DEFAULT_TIMEOUT);
						newName = Vernacular.Catalog.GetString("Unable to load");
					}
				}
			}
			// A conversation with no other user keeps the current user's id.
			if (newId == null) {
				newId = this.UserId;
			}
			message.Name = newName;
			message.UserId = newId;
			message.UpdatedFromServer = true;
			return true;
		}

		public void SetMessageInfoFromDatabase(MessagesItem item) {
			// First throws if no entry has this discussion id.
			var message = Messages.First (x => x.ConversationId == item.DiscussionId);
			message.Message = item.Message;
			message.TimeStamp = item.TimeStamp;
			message.Name = item.LatestUserName;
			message.UserId = item.LatestUserID;
			message.UpdatedFromServer = true;
		}

		/// <summary>
		/// Returns true for an empty list.
		/// </summary>
		public bool IsModelUpdated(){
			return !Messages.Any (x => x.UpdatedFromServer == false);
		}
	}
}
