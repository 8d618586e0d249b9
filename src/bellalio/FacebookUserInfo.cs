/*
 * Gathers a Facebook profile into typed properties. The parameterless constructor leaves every
 * property at its default for manual filling. The other copies each known key from a result
 * dictionary and skips absent keys, which then keep their defaults. Name and ThirdParty are never
 * read from the dictionary; the two constants are values meant for ThirdParty.
 */
using System.Collections.Generic;

namespace bellalio
{
    public class FacebookUserInfo
    {
        public const string ThirdPartyGoogle = "google";
        /// <summary>
        /// The casing differs between the two constants, "google" against "Facebook", so exact
        /// string comparisons must use the constants.
        /// </summary>
        public const string ThirdPartyFacebook = "Facebook";

        public FacebookUserInfo() { }

        /// <summary>
        /// meResult must not be null, because TryGetValue is called on it directly. Every value is
        /// cast without a type check. A string value for a string key is copied as it is. A
        /// "verified" entry holding the text "true", or null, throws instead of setting Verified.
        /// </summary>
        public FacebookUserInfo(
            IDictionary<string, object> meResult,
            string accessToken)
        {
            AccessToken = accessToken;
            object idResult;
            object firstNameResult;
            object lastNameResult;
            object linkResult;
            object usernameResult;
            object genderResult;
            object emailResult;
            object localeResult;
            object verifiedResult;
            if (meResult.TryGetValue("id", out idResult)) 
            {
                this.Id = (string)idResult;
            }
            if (meResult.TryGetValue("first_name", out firstNameResult)) 
            {
                this.FirstName = (string)firstNameResult;
            }
            if (meResult.TryGetValue("last_name", out lastNameResult)) 
            {
                this.LastName = (string)lastNameResult;
            }
            if (meResult.TryGetValue("link", out linkResult)) 
            {
                this.Link = (string)linkResult;
            }
            if (meResult.TryGetValue("username", out usernameResult)) 
            {
                this.Username = (string)usernameResult;
            }
            if (meResult.TryGetValue("gender", out genderResult)) 
            {
                this.Gender = (string)genderResult;
            }
            if (meResult.TryGetValue("email", out emailResult)) 
            {
                this.Email = (string)emailResult;
            }
            if (meResult.TryGetValue("locale", out localeResult)) 
            {
                this.Locale = (string)localeResult;
            }
            if (meResult.TryGetValue("verified", out verifiedResult)) 
            {
                this.Verified = (bool)verifiedResult;
            }
        }

        public string AccessToken { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Link { get; set; }
        public string Username { get; set; }
        public string Gender { get; set; }
        public string Email { get; set; }
        public string Locale { get; set; }
        public bool Verified { get; set; }
        public string ThirdParty { get; set; }
    }
}
