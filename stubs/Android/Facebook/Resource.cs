// Stand-in for the Facebook Android SDK's Resource class: the app's designer (UpdateIdValues) hands it the ids.
namespace FacebookMonoDroid
{
	public class Resource
	{
		public class String
		{
			public static int library_name;
		}
	}
}
