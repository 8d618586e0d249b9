/*
 * Result of a user update, with the same fields as NewUserInfoGetResponse.
 */
namespace bellalio
{
	public class NewUserPutSpecificValuesResponse : NewUserInfoGetResponse
	{
		public NewUserPutSpecificValuesResponse ()
		{
		}
	}
}
