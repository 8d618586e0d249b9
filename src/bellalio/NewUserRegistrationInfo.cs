/*
 * The sign-up fields that a register request posts as its JSON body to v1/users: the username,
 * password and email it requires, and the Facebook token of an account made through Facebook,
 * sent under the facebook_token key that the v1/users endpoint reads.
 */
using Newtonsoft.Json;

namespace bellalio
{
	public class NewUserRegistrationInfo
	{
		public NewUserRegistrationInfo() {
		}
		[JsonProperty]
		public string username { get; set; }
		[JsonProperty]
		public string password { get; set; }
		[JsonProperty]
		public string email { get; set; }
		[JsonProperty("facebook_token")]
		public string facebook { get; set; }
	}
}
