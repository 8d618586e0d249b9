/*
 * Holds whether the user's account is connected to Facebook.
 */
namespace FitnessBandCore
{
	public class UserSettingsScreenModel
	{
		public UserSettingsScreenModel ()
		{
		}

		public bool IsConnectedToFacebook{
			get;
			set;
		}
	}
}
