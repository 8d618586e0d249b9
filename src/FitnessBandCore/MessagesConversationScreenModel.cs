/*
 * Builds the view state for one conversation, either from locally stored message items or from a
 * server conversation response. The database constructor fills Messages, decides group status and
 * the contact name from sender names, and maps each sender id to a name. SetMessages rebuilds
 * Messages from the response and resolves participant names through concurrent user-detail
 * requests. It then picks a contact name and saves any messages not already stored locally through
 * the business layer. SimpleMessage is the per-message record both paths produce.
 */
using System;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using bellalio;

namespace FitnessBandCore
{
    public class MessagesConversationScreenModel
    {
        public string ConversationId { get; set; }
        public string ContactName { get; set; }
        public string UserId { get; set; }
        /// <summary>
        /// Set only by the database constructor or SetMessages; callers can read it but not change
        /// it.
        /// </summary>
        private bool _isGroupMessage = false;
        public bool IsGroupMessage {
            get {
                return _isGroupMessage;
            }
        }

        public List<SimpleMessage> Messages { get; set; }
        public Dictionary<string,string> ParticipantsNames { get; set; }
        /// <summary>
        /// Used only in the timeout log entry in SetMessages; the request call itself does not
        /// receive it.
        /// </summary>
        private const int TIMEOUT = 10000;

        /// <summary>
        /// Leaves Messages and ParticipantsNames null; SetMessages assigns both.
        /// </summary>
        public MessagesConversationScreenModel(string id, string currentUser)
        {
			UserId = currentUser;
			ConversationId = id;
        }

        public MessagesConversationScreenModel(string id, string currentUser, List<SimpleMessageItem> dbItems)
        {
            Messages = new List<SimpleMessage>();
            ParticipantsNames = new Dictionary<string, string>();

            // An empty history returns early and leaves both collections empty.
            if (dbItems.Count == 0)
                return;
            
            // The local function ToSimpleMessage copies each stored item into Messages in its
            // stored order.
            dbItems.ForEach(ToSimpleMessage);

			UserId = currentUser;
			ConversationId = id;

            // Counts distinct sender names, including the name stored on the current user's
            // messages; for example SELF, Ann and Bob give 3, which is more than 2, so the
            // conversation is a group.
            _isGroupMessage = Messages
                .Select(x => x.Name)
                .Distinct()
                .Count() > 2;

            // For a one-to-one conversation the contact is the first sender whose name is not
            // SELF.
            ContactName = IsGroupMessage ? Vernacular.Catalog.GetString("GROUP") : Messages.First(x => x.Name != "SELF").Name;


            // Distinct lists each user id once, so Add never sees a duplicate key; each name comes
            // from that user's first message.
            Messages.Select(message => message.UserId)
                .Distinct()
                .ToList()
                .ForEach(Id =>
                    ParticipantsNames.Add(Id, Messages.First(message => message.UserId == Id).Name));

			void ToSimpleMessage(SimpleMessageItem x)
			{
				this.Messages.Add(new SimpleMessage
				{
					Message = x.Message,
					Name = x.MessagerName,
					ShowOnLeft = x.ShowOnLeft,
					TimeStamp = x.TimeStamp,
					UserId = x.MessageUserId
				});
			}
        }

        /// <summary>
        /// Replaces Messages and ParticipantsNames instead of merging into them; the task completes
        /// with true after names are resolved and new messages are saved.
        /// </summary>
        public async Task<bool> SetMessages(NewConversationResponse conversation, BusinessLayer businessLayer)
        {
            Messages = new List<SimpleMessage>();

            foreach (var comment in conversation.comments)
            {
                // ShowOnLeft marks messages from anyone but the current user; comment.time is in
                // Unix milliseconds and is converted to local time.
                Messages.Add(new SimpleMessage
                {
                    Message = comment.text,
                    Name = comment.name,
                    UserId = comment.user_id,
                    ShowOnLeft = comment.user_id != UserId,
                    TimeStamp = DateTimeUtils.UnixTimeMilliToDateTime(comment.time).ToLocalTime()
                });
            }

            // IsMessageFromUserSelf is true for other users' comments, so this picks the latest
            // comment the current user did not write.
            var commentWithNotSelfUser = conversation.comments.LastOrDefault(IsMessageFromUserSelf);
            if (commentWithNotSelfUser != null)
            {
                ContactName = commentWithNotSelfUser.name;
            }

            // More than two participants overrides any name from the previous step with the
            // localized GROUP label.
            if (conversation.participants.Count > 2)
            {
                ContactName = Vernacular.Catalog.GetString("GROUP");
                _isGroupMessage = true;
            }

            var listOfTasks = new List<Task>();
            ParticipantsNames = new Dictionary<string, string>();
            foreach (var participant in conversation.participants)
            {
                // The lookups run concurrently on the thread pool, so writes to ParticipantsNames
                // are locked; the current user is skipped and gets no entry.
                listOfTasks.Add(Task.Run(async () => {
                    if (participant != UserId)
                    {
                        try
                        {
                            var response = await APIRequest.UserDetailsResponseWithTimeout(participant);

                            if(response != null && response.user != null)
                            {
                                // A missing name part becomes the localized undefined text; for
                                // example a null last name yields "Ann undefined".
                                var firstName = response.user.FirstName ?? Vernacular.Catalog.GetString("undefined");
                                var lastName = response.user.LastName ?? Vernacular.Catalog.GetString("undefined");
                                lock (ParticipantsNames)
                                {
                                    ParticipantsNames[participant] = firstName + " " + lastName;
                                }
                            }
                            else
                            {
                                Logger.L("Messages", $"Response for user {participant} was null");
                            }
                        }
                        catch (TimeoutException)
                        {
                            // A timeout leaves that participant without a name entry; other
                            // exceptions surface through Task.WhenAll.
                            APIRequest.LogTimeout(nameof(MessagesConversationScreenModel) + " " + nameof(APIRequest.UserDetailsResponseWithTimeout), TIMEOUT);
                        }
                    }
                }));
            }

            // Waits for every lookup so the fallback below can read the resolved names.
            await Task.WhenAll(listOfTasks);

            // When ContactName is still null, it becomes the first other participant's fetched
            // name. It is UNKNOWN if that name was not resolved, and SELF when the current user is
            // the only participant.
            if (ContactName == null)
            {
                var testParticipant = conversation.participants.FirstOrDefault(IsNotALocalUser);
                if (testParticipant == null)
                {
                    ContactName = Vernacular.Catalog.GetString("SELF");
                }
                else
                {
                    string testName = null;
                    ParticipantsNames.TryGetValue(testParticipant, out testName);
                    if (testName != null)
                    {
                        ContactName = testName;
                    }
                    else
                    {
                        ContactName = Vernacular.Catalog.GetString("UNKNOWN");
                    }
                }
            }


            var localItems = businessLayer.GetLocalSimpleMessageItems(ConversationId);

            // Saving runs only when the counts differ. Each message is then stored unless a local
            // item matches its text, timestamp and sender name. For example, 5 server messages and
            // 3 local ones check all 5 and save the 2 without a match.
            if (Messages.Count != localItems.Count)
            {
                foreach (var message in Messages)
                {
                    var item = new SimpleMessageItem
                    {
                        ConversationId = ConversationId,
                        Message = message.Message,
                        MessagerName = message.Name,
                        MessageUserId = message.UserId,
                        ShowOnLeft = message.ShowOnLeft,
                        TimeStamp = message.TimeStamp,
                        UserId = UserId
                    };
                    if (!localItems.Any(local => local.Message == item.Message && local.TimeStamp == item.TimeStamp && local.MessagerName == item.MessagerName))
                    {
                        businessLayer.SaveSimpleMessageItem(item);

                    }
                }
            }
            return true;
        }

        private bool IsMessageFromUserSelf(NewConversationResponse.Comment x)
        {
            return x.user_id != UserId;
        }

        /// <summary>
        /// Used to find a participant other than the current user.
        /// </summary>
        private bool IsNotALocalUser(string x)
        {
            return x != UserId;
        }
    }

    /// <summary>
    /// Flat display record that both the database and the server paths produce.
    /// </summary>
    public class SimpleMessage
    {
        public string UserId { get; set; }
        public string Name { get; set; }
        public string Message { get; set; }
        public bool ShowOnLeft { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
