// Stand-in for ZXing.Mobile's Resource class: the app's designer (UpdateIdValues) hands it the ids.
namespace ZXing.Mobile
{
	public class Resource
	{
		public class Id
		{
			public static int contentFrame;
		}
		public class Layout
		{
			public static int zxingscanneractivitylayout;
			public static int zxingscannerfragmentlayout;
		}
	}
}
