/*
 * Fields deserialized from the sign-in reply, named to match its JSON keys.
 */
namespace bellalio
{
		public class AuthResponse : FenrevioResponse
	{

		public string _id {
			get;
			set;
		}

		public string hash {
			get;
			set;
		}

		public string access_token {
			get;
			set;
		}

		public string user_id {
			get;
			set;
		}

		public long expires_in {
			get;
			set;
		}
	}

}
