// Stand-in for Xamarin.Auth: the signed-in account that Xamarin.Social's services hand back. No
// service here ever signs anybody in, so no account is ever made by the stand-in.
namespace Xamarin.Auth
{
	public class Account
	{
	}
}
