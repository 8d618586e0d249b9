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
			public const int appTheme = 2131361957;
			public const int darkGreen = 2131361958;
			public const int palegray = 2131361959;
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
			public const int ClipIconOff = 2130838058;
			public const int WristIconOn = 2130838059;
			public const int actBandActive = 2130838060;
			public const int actLogoActive = 2130838061;
			public const int activeBandActive = 2130838062;
			public const int activeLogoActive = 2130838063;
			public const int axisBandActive = 2130838064;
			public const int axisLogoActive = 2130838065;
			public const int battery_icon = 2130838066;
			public const int calorie_count_icon = 2130838067;
			public const int calorie_goal_icon = 2130838068;
			public const int calories_consumed_icon = 2130838069;
			public const int classicBandActive = 2130838070;
			public const int classicLogoActive = 2130838071;
			public const int distance_icon = 2130838072;
			public const int duoBandActive = 2130838073;
			public const int duoLogoActive = 2130838074;
			public const int heart_rate_icon = 2130838075;
			public const int launch_before_plug_in_new = 2130838076;
			public const int launch_featurebandview_new = 2130838077;
			public const int launch_intro_new = 2130838078;
			public const int launch_know_your_screens_new = 2130838079;
			public const int launch_screen_dashboard_new = 2130838080;
			public const int launch_screen_gpsworkout_new = 2130838081;
			public const int launch_screen_heart_rate_new = 2130838082;
			public const int launch_screen_nutrition_new = 2130838083;
			public const int launch_screen_sleep_new = 2130838084;
			public const int launch_screen_steps_new = 2130838085;
			public const int linkBandActive = 2130838086;
			public const int linkLogoActive = 2130838087;
			public const int link_splash_screen_1 = 2130838088;
			public const int link_splash_screen_2 = 2130838089;
			public const int link_splash_screen_3 = 2130838090;
			public const int splash_2 = 2130838091;
			public const int splash_4 = 2130838092;
			public const int step_count_icon = 2130838093;
			public const int support_switch_device_congrats = 2130838094;
			public const int support_switch_duo_device_battery_life = 2130838095;
			public const int support_switch_duo_device_case = 2130838096;
			public const int support_switch_duo_device_cutout_custom1 = 2130838097;
			public const int support_switch_duo_device_cutout_custom2 = 2130838098;
			public const int support_switch_duo_device_hand = 2130838099;
			public const int support_switch_duo_device_log_calories = 2130838100;
			public const int support_switch_duo_device_main_screen = 2130838101;
			public const int support_switch_duo_device_search = 2130838102;
			public const int support_switch_duo_device_start_workout = 2130838103;
			public const int tf_app_screen = 2130838104;
			public const int transparentcolor = 2130838105;
			public const int vueBandActive = 2130838106;
			public const int vueLogoActive = 2130838107;
			public const int vue_splash_screen_1 = 2130838108;
			public const int vue_splash_screen_2 = 2130838109;
			public const int vue_splash_screen_3 = 2130838110;
			public const int vue_splash_screen_4 = 2130838111;
			public const int vue_splash_screen_5 = 2130838112;
			public const int vue_splash_screen_6 = 2130838113;
			public const int vue_splash_screen_7 = 2130838114;
			public const int vue_splash_screen_final = 2130838115;
			public const int vue_splash_screen_optional_dashboard_journey = 2130838116;
			public const int workout_icon = 2130838117;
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
			public const int slideBackground = 2131624813;
			public const int slideDescription = 2131624814;
			public const int slideTitle = 2131624815;
			public const int Avatar = 2131624816;
			public const int BirthdayButton = 2131624817;
			public const int DisclaimerTextView = 2131624818;
			public const int HeightButton = 2131624819;
			public const int RegistrationTwoDoneButton = 2131624821;
			public const int RegistrationTwoFemaleButton = 2131624822;
			public const int RegistrationTwoMaleButton = 2131624823;
			public const int SignUpButton = 2131624824;
			public const int Slider = 2131624825;
			public const int WeightButton = 2131624826;
			public const int calSlider = 2131624827;
			public const int clipButtonLayout = 2131624828;
			public const int confirmPasswordTF = 2131624829;
			public const int customerName = 2131624830;
			public const int emailTF = 2131624831;
			public const int fbSignUpActionButton = 2131624832;
			public const int female_gender_text_view = 2131624833;
			public const int fnameTF = 2131624834;
			public const int hidden_drawer = 2131624835;
			public const int lblRecommendation = 2131624836;
			public const int lblValue = 2131624837;
			public const int listView = 2131624838;
			public const int lnameTF = 2131624839;
			public const int logo = 2131624840;
			public const int male_gender_text_view = 2131624841;
			public const int passwordTF = 2131624842;
			public const int picture = 2131624843;
			public const int progressBar = 2131624844;
			public const int signInActionButton = 2131624845;
			public const int signUpActionButton = 2131624846;
			public const int sleepSlider = 2131624847;
			public const int startup_background_img = 2131624848;
			public const int startup_screen_layout = 2131624849;
			public const int stepsSlider = 2131624850;
			public const int usernameTF = 2131624851;
			public const int welcomeMessage = 2131624852;
			public const int wristButton = 2131624853;
			public const int wristButtonLayout = 2131624854;
		}

		public partial class Layout
		{
			public const int LandingScreen = 2130903236;
			public const int NavDrawerScreen = 2130903237;
			public const int screen_login = 2130903238;
			public const int GoalSliders = 2130903239;
			public const int RegisterViewNormal = 2130903240;
			public const int SetupDeviceScreen = 2130903241;
			public const int SetupDeviceScreenItem = 2130903242;
			public const int goalSliderView = 2130903243;
			public const int screen_welcome_startup = 2130903244;
		}

		public partial class String
		{
			public const int drawer_close = 2131297016;
			public const int drawer_open = 2131297017;
		}

		public partial class Attribute
		{
			public const int goal_extra_label = 2130772247;
			public const int goal_image = 2130772248;
			public const int goal_left_label = 2130772249;
			public const int goal_right_label = 2130772250;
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
			public static int[] GoalSliderView = new int[] { Attribute.goal_extra_label, Attribute.goal_image, Attribute.goal_left_label, Attribute.goal_right_label };
			public const int GoalSliderView_goal_extra_label = 0;
			public const int GoalSliderView_goal_image = 1;
			public const int GoalSliderView_goal_left_label = 2;
			public const int GoalSliderView_goal_right_label = 3;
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
