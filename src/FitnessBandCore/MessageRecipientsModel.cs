/*
 * Holds the recipients of a message, built either empty or from a user lookup response. Callers
 * can add people while skipping ids already present, merge another list in at the front, attach
 * pictures and record link status from user detail responses. Recipients are matched by their id
 * string throughout. Each recipient starts with UpdatedFromServer false, and IsModelUpdated
 * reports true only once SetLinkStatusFromDetailResponse has marked every one of them.
 */
using System.Collections.Generic;
using bellalio;
using System.Linq;

namespace FitnessBandCore
{
    public class MessageRecipientsModel
    {
        public List<Recipient> recipients;

        public MessageRecipientsModel()
        {
            recipients = new List<Recipient>();
        }
            
        public MessageRecipientsModel (UserLookupResponse resp)
        {
            // Every user in the response becomes an unlinked, not yet updated recipient, in
            // response order; ids are not checked for repeats here.
            recipients = new List<Recipient>();
            foreach (UserLookupResponse.Users u in resp.users)
            {

                recipients.Add (new Recipient()
                    {
                        id = u.id,
                        username = u.username,
                        name = u.name,
                        linked = false,
                        UpdatedFromServer = false
                    });
            }
        }

        public List<string> GetRecipientIds()
        {
            // Ids come out in list order, including any repeats.
            List<string> list = new List<string> ();
            foreach(Recipient r in recipients)
            {
                list.Add (r.id);
            }
            return list;
        }

        /// <summary>
        /// Add a recipient to the list, return true of the entity was not already there.
        /// </summary>
        public bool AddRecipient(Recipient user)
        {
            bool didAddRow = false;

            // Only add the user if there is no entity for this Id
            if (!recipients.Any(x => x.id == user.id))
            {
                // Only a newly added user is marked selected; for an existing id the passed object
                // is left untouched and false is returned.
                user.selected = true;
                recipients.Add(user);
                didAddRow = true;
            }

            return didAddRow;
        }

        public bool AddRecipientFromUserDetailResponse(UserDetailsResponse response)
        {
            bool didAddRow = false;

            // Only add the user if there is no entity for this Id
            if (!recipients.Any(x => x.id == response.user.UserId))
            {
                // A missing first or last name becomes the localized "undefined", so a null first
                // name with last name "Smith" gives "undefined Smith"; unlike AddRecipient,
                // selected is left false.
                string first = response.user.FirstName ?? Vernacular.Catalog.GetString ("undefined");
                string last = response.user.LastName ?? Vernacular.Catalog.GetString ("undefined");

                recipients.Add(new Recipient()
                               {
                    id = response.user.UserId,
                    username = response.user.UserName,
                    name = first + " " + last,
                    linked = false,
                    UpdatedFromServer = false
                });
                didAddRow = true;
            }

            return didAddRow;
        }

        public void MergeRecipientList(MessageRecipientsModel model)
        {
            // The other model's recipients go to the front without an id check, and the same
            // Recipient objects are then referenced by both lists.
            this.recipients.InsertRange(0, model.recipients);
        }

        public bool SetPicture (string id, CrossImage picture)
        {
            bool rSet = false;
            var person = recipients.FirstOrDefault(x => x.id == id);
            if (person != null)
            {
                // Only the first recipient with this id gets the picture.
                recipients.First (x => x.id == id).picture = picture;
                rSet = true;
            }
            return rSet;
        }

        public bool SetLinkStatusFromDetailResponse (UserDetailsResponse.User person)
        {
            bool rSet = false;

            int indx = recipients.FindIndex(x => x.id == person.UserId);

            if(indx != -1)
            {
                // A person counts as linked when their equipment list has at least one entry.
                recipients[indx].linked = (person.equipment.Count > 0);
                recipients[indx].UpdatedFromServer = true;
                rSet = true;
            }

            return rSet;
        }

        public bool IsModelUpdated()
        {
            // An empty list also returns true.
            return !recipients.Any(x => x.UpdatedFromServer == false);               
        }
    }

    public class Recipient
    {
        public Recipient()
        {
        }

        public string id { get; set;}
        public CrossImage picture { get; set;}
        public string name { get; set;}
        public string username { get; set;}
        public bool linked { get; set;}
        public bool selected { get; set;}
        public bool UpdatedFromServer {get;set;}
    }
}
