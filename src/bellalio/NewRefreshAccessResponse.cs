/*
 * Result of a token refresh, reusing NewAuthResponse's fields unchanged.
 */
namespace bellalio
{
	public class NewRefreshAccessResponse : NewAuthResponse
	{
		public NewRefreshAccessResponse() {
		}
	}
}
