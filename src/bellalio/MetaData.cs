/*
 * JSON models for metadata that describes an actor, an action and the conversation, workout,
 * challenge or achievement concerned, with a type and a title. MetaData embeds a list of User
 * entries and one RelatedItem. Each attributed property is read from the exact key named in its
 * JsonProperty attribute. Null values are skipped, so such a property stays null.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content;


namespace bellalio
{
    public class MetaData
    {
        public MetaData() { }
        [Newtonsoft.Json.JsonProperty("userId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string userId { get; set; }
        [Newtonsoft.Json.JsonProperty("userName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string userName { get; set; }
        [Newtonsoft.Json.JsonProperty("action", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string action { get; set; }
        [Newtonsoft.Json.JsonProperty("conversationId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string conversationId { get; set; }
        [Newtonsoft.Json.JsonProperty("workoutId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string workoutId { get; set; }
        [Newtonsoft.Json.JsonProperty("workoutName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string workoutName { get; set; }
        [Newtonsoft.Json.JsonProperty("challengeName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string challengeName { get; set; }
        [Newtonsoft.Json.JsonProperty("challengeId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string challengeId { get; set; }
        /// <summary>
        /// The attribute string, not the property name, decides which key is read, and the key is
        /// matched as spelled here: acheievementId.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("acheievementId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string acheievementId { get; set; }
        [Newtonsoft.Json.JsonProperty("achievementName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string achievementName { get; set; }
        [Newtonsoft.Json.JsonProperty("users", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<User> users { get; set; }
        [Newtonsoft.Json.JsonProperty("relatedItem", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public RelatedItem relatedItem { get; set; }
        [Newtonsoft.Json.JsonProperty("notificationType", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string notificationType { get; set; }
        [Newtonsoft.Json.JsonProperty("title", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string title { get; set; }

    }

	/// <summary>
	/// A user reference with an id and a name, used in MetaData.users.
	/// </summary>
	public class User
	{
		public User() { }
        [Newtonsoft.Json.JsonProperty("id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string id { get; set; }
        [Newtonsoft.Json.JsonProperty("name", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string name { get; set; }

	}

    /// <summary>
    /// This class has no JsonProperty attributes, so Json.NET matches relatedId and relatedModel by
    /// property name and ignores case when reading.
    /// </summary>
    public class RelatedItem
    {
        public RelatedItem() { }
        public string relatedId { get; set; }
        public string relatedModel { get; set; }
    }
}
