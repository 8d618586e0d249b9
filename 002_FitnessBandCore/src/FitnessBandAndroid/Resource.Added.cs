// The Resource members that the code uses and no designer piece defines: the styles and
// styleables that UpdateIdValues hands to the libraries (fresh values; styles in 0x7f10).
namespace FitnessBandAndroid
{
	public partial class Resource
	{
		public partial class Style
		{
			public const int TextAppearance_TabPageIndicator = 2131755008;
			public const int Theme_PageIndicatorDefaults = 2131755009;
			public const int Widget = 2131755010;
			public const int Widget_IconPageIndicator = 2131755011;
			public const int Widget_TabPageIndicator = 2131755012;
		}

		public partial class Styleable
		{
			public static int[] CirclePageIndicator = new int[] { 0x010100c4, 0x010100d4, Attribute.centered, Attribute.strokeWidth, Attribute.fillColor, Attribute.pageColor, Attribute.radius, Attribute.snap, Attribute.strokeColor };
			public const int CirclePageIndicator_android_orientation = 0;
			public const int CirclePageIndicator_android_background = 1;
			public const int CirclePageIndicator_centered = 2;
			public const int CirclePageIndicator_strokeWidth = 3;
			public const int CirclePageIndicator_fillColor = 4;
			public const int CirclePageIndicator_pageColor = 5;
			public const int CirclePageIndicator_radius = 6;
			public const int CirclePageIndicator_snap = 7;
			public const int CirclePageIndicator_strokeColor = 8;
			public static int[] HorizontalListView = new int[] { 0x010100df, 0x01010129, 0x010103a5, Attribute.dividerWidth };
			public const int HorizontalListView_android_fadingEdgeLength = 0;
			public const int HorizontalListView_android_divider = 1;
			public const int HorizontalListView_android_requiresFadingEdge = 2;
			public const int HorizontalListView_dividerWidth = 3;
			public static int[] LinePageIndicator = new int[] { 0x010100d4, Attribute.centered, Attribute.selectedColor, Attribute.strokeWidth, Attribute.unselectedColor, Attribute.lineWidth, Attribute.gapWidth };
			public const int LinePageIndicator_android_background = 0;
			public const int LinePageIndicator_centered = 1;
			public const int LinePageIndicator_selectedColor = 2;
			public const int LinePageIndicator_strokeWidth = 3;
			public const int LinePageIndicator_unselectedColor = 4;
			public const int LinePageIndicator_lineWidth = 5;
			public const int LinePageIndicator_gapWidth = 6;
			public static int[] MartinesView = new int[] { Attribute.martines_font };
			public const int MartinesView_martines_font = 0;
			public static int[] ProximaView = new int[] { Attribute.proxima_font };
			public const int ProximaView_proxima_font = 0;
			public static int[] TitlePageIndicator = new int[] { 0x01010095, 0x01010098, 0x010100d4, Attribute.selectedColor, Attribute.clipPadding, Attribute.footerColor, Attribute.footerLineHeight, Attribute.footerIndicatorStyle, Attribute.footerIndicatorHeight, Attribute.footerIndicatorUnderlinePadding, Attribute.footerPadding, Attribute.linePosition, Attribute.selectedBold, Attribute.titlePadding, Attribute.topPadding };
			public const int TitlePageIndicator_android_textSize = 0;
			public const int TitlePageIndicator_android_textColor = 1;
			public const int TitlePageIndicator_android_background = 2;
			public const int TitlePageIndicator_selectedColor = 3;
			public const int TitlePageIndicator_clipPadding = 4;
			public const int TitlePageIndicator_footerColor = 5;
			public const int TitlePageIndicator_footerLineHeight = 6;
			public const int TitlePageIndicator_footerIndicatorStyle = 7;
			public const int TitlePageIndicator_footerIndicatorHeight = 8;
			public const int TitlePageIndicator_footerIndicatorUnderlinePadding = 9;
			public const int TitlePageIndicator_footerPadding = 10;
			public const int TitlePageIndicator_linePosition = 11;
			public const int TitlePageIndicator_selectedBold = 12;
			public const int TitlePageIndicator_titlePadding = 13;
			public const int TitlePageIndicator_topPadding = 14;
			public static int[] UnderlinePageIndicator = new int[] { 0x010100d4, Attribute.selectedColor, Attribute.fades, Attribute.fadeDelay, Attribute.fadeLength };
			public const int UnderlinePageIndicator_android_background = 0;
			public const int UnderlinePageIndicator_selectedColor = 1;
			public const int UnderlinePageIndicator_fades = 2;
			public const int UnderlinePageIndicator_fadeDelay = 3;
			public const int UnderlinePageIndicator_fadeLength = 4;
			public static int[] ViewPagerIndicator = new int[] { Attribute.vpiCirclePageIndicatorStyle, Attribute.vpiIconPageIndicatorStyle, Attribute.vpiLinePageIndicatorStyle, Attribute.vpiTitlePageIndicatorStyle, Attribute.vpiTabPageIndicatorStyle, Attribute.vpiUnderlinePageIndicatorStyle };
			public const int ViewPagerIndicator_vpiCirclePageIndicatorStyle = 0;
			public const int ViewPagerIndicator_vpiIconPageIndicatorStyle = 1;
			public const int ViewPagerIndicator_vpiLinePageIndicatorStyle = 2;
			public const int ViewPagerIndicator_vpiTitlePageIndicatorStyle = 3;
			public const int ViewPagerIndicator_vpiTabPageIndicatorStyle = 4;
			public const int ViewPagerIndicator_vpiUnderlinePageIndicatorStyle = 5;
		}
	}
}
