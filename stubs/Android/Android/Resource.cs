// Stand-in for Android.Resource, the ids of the platform's own resources (values as the platform
// numbers them, all in the 0x01 package). The platform's simple item layouts are plain text views
// (ArrayAdapter makes them), and its colours are known by id (Resources.GetColor).
namespace Android
{
	public sealed class Resource
	{
		/// <summary>True for an id of the platform's own resources rather than the app's.</summary>
		internal static bool IsPlatform (int id) { return ((uint)id >> 24) == 0x01; }

		public sealed class Color
		{
			public const int White = 17170443;
			public const int Black = 17170444;
			public const int Transparent = 17170445;

			internal static Android.Graphics.Color? Value (int id)
			{
				switch (id) {
				case White: return Android.Graphics.Color.White;
				case Black: return Android.Graphics.Color.Black;
				case Transparent: return Android.Graphics.Color.Transparent;
				default: return null;
				}
			}
		}

		public sealed class Attribute
		{
			public const int StatePressed = 16842919;
		}

		public sealed class Drawable
		{
			public const int DividerHorizontalDark = 17301522;
			public const int IcMenuAdd = 17301555;
			public const int IcMenuCompass = 17301557;
		}

		public sealed class Id
		{
			public const int Background = 16908288;
			public const int List = 16908298;
			public const int Progress = 16908301;
			public const int SecondaryProgress = 16908303;
			public const int Text1 = 16908308;
			public const int Home = 16908332;
			public const int Icon = 16908294;
		}

		public sealed class Layout
		{
			public const int SimpleListItem1 = 17367043;
			public const int SimpleSpinnerItem = 17367048;

			internal static bool IsPlatform (int id) { return Resource.IsPlatform (id); }
		}
	}
}
