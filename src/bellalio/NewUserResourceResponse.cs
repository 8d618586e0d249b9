/*
 * The reply to a user resource request (v1/users/{id}): the user's devices and shared devices,
 * such as a scale. No caller reads a field of it yet.
 */
namespace bellalio
{
	public class NewUserResourceResponse : BaseResponse
	{
		public NewUserResourceResponse() {
		}
	}
}
