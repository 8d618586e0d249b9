/*
 * Fields of Google's tokeninfo reply for an access token, as received by GoogleTokenInfoRequest's
 * callback.
 */
namespace bellalio
{
	public class GoogleTokenResponse : BaseResponse
	{
		public GoogleTokenResponse ()
		{
		}

		public string issued_to { get; set; }

		public string audience { get; set; }

		public string user_id { get; set; }

		public string scope { get; set; }

		public int expires_in { get; set; }

		public string acess_type { get; set; }
	}
}
