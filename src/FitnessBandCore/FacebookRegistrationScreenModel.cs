/*
 * Registration form model extended with the Facebook access token passed to its constructor.
 */
namespace FitnessBandCore
{
	public class FacebookRegistrationScreenModel : RegistrationScreenModel
	{
		public FacebookRegistrationScreenModel (string facebookAccessToken)
		{
			FacebookAccessToken = facebookAccessToken;
		}

		public string FacebookAccessToken{
			get;
			set;
		}
	}
}
