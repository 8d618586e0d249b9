// Stand-in for Android.Resource, the ids of the platform's own resources.
namespace Android
{
	public sealed class Resource
	{
		public sealed class Drawable
		{
			public const int DividerHorizontalDark = 17301522;
		}

		public sealed class Id
		{
			public const int Background = 16908288;
			public const int Progress = 16908301;
			public const int Home = 16908332;
			public const int Icon = 16908294;
		}
	}
}
