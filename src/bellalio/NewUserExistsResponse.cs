/*
 * Empty response type that gives the existence check something to deserialize into.
 */
using bellalio;


namespace bellalio
{
	public class NewUserExistsResponse : BaseResponse
	{
		public NewUserExistsResponse ()
		{
		}
	}
}
