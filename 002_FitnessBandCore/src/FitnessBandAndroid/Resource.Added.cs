// The Resource members that the code uses and no designer piece defines (fresh values, each
// after the last of its kind; styles in 0x7f10), with the styles and styleables that
// UpdateIdValues hands to the libraries.
namespace FitnessBandAndroid
{
	public partial class Resource
	{
		public partial class Animation
		{
			public const int AnimateLayoutIn = 2130968582;
			public const int AnimateLayoutOut = 2130968583;
			public const int AnimateNavMenuIn = 2130968584;
			public const int AnimateNavMenuOut = 2130968585;
			public const int fade_pull_in_from_left = 2130968586;
			public const int fade_push_out_right = 2130968587;
			public const int slide_away_left = 2130968588;
			public const int slide_come_from_right = 2130968589;
			public const int slide_in_from_right = 2130968590;
		}

		public partial class Color
		{
			public const int dark_gray = 2131361955;
			public const int light_gray = 2131361956;
		}

		public partial class Drawable
		{
			public const int defaultProfileImage = 2130838046;
			public const int defaultProfileImageF = 2130838047;
			public const int drawer_shadow_ltr = 2130838048;
			public const int icon_dashboard_reg = 2130838049;
			public const int icon_friends_reg = 2130838050;
			public const int icon_help_reg = 2130838051;
			public const int icon_leaderboard_reg = 2130838052;
			public const int icon_messages_reg = 2130838053;
			public const int icon_newsfeed_reg = 2130838054;
			public const int icon_settings_reg = 2130838055;
			public const int icon_stats_reg = 2130838056;
			public const int welcome_or = 2130838057;
		}

		public partial class Id
		{
			public const int BottomButtonsLayout = 2131624791;
			public const int NavDrawerName = 2131624792;
			public const int NavDrawerProfileImage = 2131624793;
			public const int NavDrawerProfileImageBackground = 2131624794;
			public const int contentBaseLayout = 2131624795;
			public const int content_frame = 2131624796;
			public const int facebook_login_button = 2131624797;
			public const int innerProfileImageBackground = 2131624798;
			public const int leftDrawer = 2131624799;
			public const int linearLayoutButtons = 2131624800;
			public const int login_forgot_password_btn = 2131624801;
			public const int login_login_btn = 2131624802;
			public const int login_password_field = 2131624803;
			public const int login_signup_btn = 2131624804;
			public const int login_username_field = 2131624805;
			public const int mainContent = 2131624806;
			public const int outerProfileImageBackground = 2131624807;
			public const int registerButton = 2131624808;
			public const int rightDrawer = 2131624809;
			public const int startupSlidesIndicator = 2131624810;
			public const int startupSlidesPager = 2131624811;
			public const int welcome_or_image = 2131624812;
		}

		public partial class Layout
		{
			public const int LandingScreen = 2130903236;
			public const int NavDrawerScreen = 2130903237;
			public const int screen_login = 2130903238;
		}

		public partial class String
		{
			public const int drawer_close = 2131297016;
			public const int drawer_open = 2131297017;
		}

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
