/*
 * The accessing user's account as v1/me returns it, and the reply to a new-user registration:
 * the user's id and whether the account is premium, with the service's success and error.
 */
namespace bellalio
{
	public class NewMeResponse : FenrevioResponse
	{
		public NewMeResponse() {
		}
		public string id { get; set; }
		public bool premium { get; set; }
	}
}
