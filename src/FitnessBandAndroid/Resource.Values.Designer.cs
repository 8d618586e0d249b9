#pragma warning disable 1591

namespace FitnessBandAndroid {
	
	
	public partial class Resource {
		
		public partial class Attribute {
			
			// aapt resource value: 0x7f010084
			public const int actionBarDivider = 2130772100;
			
			// aapt resource value: 0x7f010085
			public const int actionBarItemBackground = 2130772101;
			
			// aapt resource value: 0x7f01007e
			public const int actionBarPopupTheme = 2130772094;
			
			// aapt resource value: 0x7f010083
			public const int actionBarSize = 2130772099;
			
			// aapt resource value: 0x7f010080
			public const int actionBarSplitStyle = 2130772096;
			
			// aapt resource value: 0x7f01007f
			public const int actionBarStyle = 2130772095;
			
			// aapt resource value: 0x7f01007a
			public const int actionBarTabBarStyle = 2130772090;
			
			// aapt resource value: 0x7f010079
			public const int actionBarTabStyle = 2130772089;
			
			// aapt resource value: 0x7f01007b
			public const int actionBarTabTextStyle = 2130772091;
			
			// aapt resource value: 0x7f010081
			public const int actionBarTheme = 2130772097;
			
			// aapt resource value: 0x7f010082
			public const int actionBarWidgetTheme = 2130772098;
			
			// aapt resource value: 0x7f01009c
			public const int actionButtonStyle = 2130772124;
			
			// aapt resource value: 0x7f010097
			public const int actionDropDownStyle = 2130772119;
			
			// aapt resource value: 0x7f010056
			public const int actionLayout = 2130772054;
			
			// aapt resource value: 0x7f010086
			public const int actionMenuTextAppearance = 2130772102;
			
			// aapt resource value: 0x7f010087
			public const int actionMenuTextColor = 2130772103;
			
			// aapt resource value: 0x7f01008a
			public const int actionModeBackground = 2130772106;
			
			// aapt resource value: 0x7f010089
			public const int actionModeCloseButtonStyle = 2130772105;
			
			// aapt resource value: 0x7f01008c
			public const int actionModeCloseDrawable = 2130772108;
			
			// aapt resource value: 0x7f01008e
			public const int actionModeCopyDrawable = 2130772110;
			
			// aapt resource value: 0x7f01008d
			public const int actionModeCutDrawable = 2130772109;
			
			// aapt resource value: 0x7f010092
			public const int actionModeFindDrawable = 2130772114;
			
			// aapt resource value: 0x7f01008f
			public const int actionModePasteDrawable = 2130772111;
			
			// aapt resource value: 0x7f010094
			public const int actionModePopupWindowStyle = 2130772116;
			
			// aapt resource value: 0x7f010090
			public const int actionModeSelectAllDrawable = 2130772112;
			
			// aapt resource value: 0x7f010091
			public const int actionModeShareDrawable = 2130772113;
			
			// aapt resource value: 0x7f01008b
			public const int actionModeSplitBackground = 2130772107;
			
			// aapt resource value: 0x7f010088
			public const int actionModeStyle = 2130772104;
			
			// aapt resource value: 0x7f010093
			public const int actionModeWebSearchDrawable = 2130772115;
			
			// aapt resource value: 0x7f01007c
			public const int actionOverflowButtonStyle = 2130772092;
			
			// aapt resource value: 0x7f01007d
			public const int actionOverflowMenuStyle = 2130772093;
			
			// aapt resource value: 0x7f010058
			public const int actionProviderClass = 2130772056;
			
			// aapt resource value: 0x7f010057
			public const int actionViewClass = 2130772055;
			
			// aapt resource value: 0x7f0100a3
			public const int activityChooserViewStyle = 2130772131;
			
			// aapt resource value: 0x7f010000
			public const int adSize = 2130771968;
			
			// aapt resource value: 0x7f010001
			public const int adSizes = 2130771969;
			
			// aapt resource value: 0x7f010002
			public const int adUnitId = 2130771970;
			
			// aapt resource value: 0x7f010016
			public const int appTheme = 2130771990;
			
			// aapt resource value: 0x7f0100eb
			public const int auxiliary_view_position = 2130772203;
			
			// aapt resource value: 0x7f010036
			public const int background = 2130772022;
			
			// aapt resource value: 0x7f010038
			public const int backgroundSplit = 2130772024;
			
			// aapt resource value: 0x7f010037
			public const int backgroundStacked = 2130772023;
			
			// aapt resource value: 0x7f010050
			public const int barSize = 2130772048;
			
			// aapt resource value: 0x7f01009e
			public const int buttonBarButtonStyle = 2130772126;
			
			// aapt resource value: 0x7f01009d
			public const int buttonBarStyle = 2130772125;
			
			// aapt resource value: 0x7f01001d
			public const int buyButtonAppearance = 2130771997;
			
			// aapt resource value: 0x7f01001a
			public const int buyButtonHeight = 2130771994;
			
			// aapt resource value: 0x7f01001c
			public const int buyButtonText = 2130771996;
			
			// aapt resource value: 0x7f01001b
			public const int buyButtonWidth = 2130771995;
			
			// aapt resource value: 0x7f010007
			public const int cameraBearing = 2130771975;
			
			// aapt resource value: 0x7f010008
			public const int cameraTargetLat = 2130771976;
			
			// aapt resource value: 0x7f010009
			public const int cameraTargetLng = 2130771977;
			
			// aapt resource value: 0x7f01000a
			public const int cameraTilt = 2130771978;
			
			// aapt resource value: 0x7f01000b
			public const int cameraZoom = 2130771979;
			
			// aapt resource value: 0x7f0100f3
			public const int centered = 2130772211;
			
			// aapt resource value: 0x7f010005
			public const int circleCrop = 2130771973;
			
			// aapt resource value: 0x7f0100fe
			public const int clipPadding = 2130772222;
			
			// aapt resource value: 0x7f01005f
			public const int closeIcon = 2130772063;
			
			// aapt resource value: 0x7f010046
			public const int closeItemLayout = 2130772038;
			
			// aapt resource value: 0x7f0100ce
			public const int collapseContentDescription = 2130772174;
			
			// aapt resource value: 0x7f0100cd
			public const int collapseIcon = 2130772173;
			
			// aapt resource value: 0x7f01004a
			public const int color = 2130772042;
			
			// aapt resource value: 0x7f0100be
			public const int colorAccent = 2130772158;
			
			// aapt resource value: 0x7f0100c2
			public const int colorButtonNormal = 2130772162;
			
			// aapt resource value: 0x7f0100c0
			public const int colorControlActivated = 2130772160;
			
			// aapt resource value: 0x7f0100c1
			public const int colorControlHighlight = 2130772161;
			
			// aapt resource value: 0x7f0100bf
			public const int colorControlNormal = 2130772159;
			
			// aapt resource value: 0x7f0100bc
			public const int colorPrimary = 2130772156;
			
			// aapt resource value: 0x7f0100bd
			public const int colorPrimaryDark = 2130772157;
			
			// aapt resource value: 0x7f0100c3
			public const int colorSwitchThumbNormal = 2130772163;
			
			// aapt resource value: 0x7f010063
			public const int commitIcon = 2130772067;
			
			// aapt resource value: 0x7f0100e2
			public const int confirm_logout = 2130772194;
			
			// aapt resource value: 0x7f010041
			public const int contentInsetEnd = 2130772033;
			
			// aapt resource value: 0x7f010042
			public const int contentInsetLeft = 2130772034;
			
			// aapt resource value: 0x7f010043
			public const int contentInsetRight = 2130772035;
			
			// aapt resource value: 0x7f010040
			public const int contentInsetStart = 2130772032;
			
			// aapt resource value: 0x7f010039
			public const int customNavigationLayout = 2130772025;
			
			// aapt resource value: 0x7f01006a
			public const int disableChildrenWhenDisabled = 2130772074;
			
			// aapt resource value: 0x7f01002f
			public const int displayOptions = 2130772015;
			
			// aapt resource value: 0x7f010035
			public const int divider = 2130772021;
			
			// aapt resource value: 0x7f0100a2
			public const int dividerHorizontal = 2130772130;
			
			// aapt resource value: 0x7f010054
			public const int dividerPadding = 2130772052;
			
			// aapt resource value: 0x7f0100a1
			public const int dividerVertical = 2130772129;
			
			// aapt resource value: 0x7f0100d3
			public const int dividerWidth = 2130772179;
			
			// aapt resource value: 0x7f0100dc
			public const int done_button_background = 2130772188;
			
			// aapt resource value: 0x7f0100da
			public const int done_button_text = 2130772186;
			
			// aapt resource value: 0x7f01004c
			public const int drawableSize = 2130772044;
			
			// aapt resource value: 0x7f01002a
			public const int drawerArrowStyle = 2130772010;
			
			// aapt resource value: 0x7f0100b4
			public const int dropDownListViewStyle = 2130772148;
			
			// aapt resource value: 0x7f010098
			public const int dropdownListPreferredItemHeight = 2130772120;
			
			// aapt resource value: 0x7f0100a9
			public const int editTextBackground = 2130772137;
			
			// aapt resource value: 0x7f0100a8
			public const int editTextColor = 2130772136;
			
			// aapt resource value: 0x7f010044
			public const int elevation = 2130772036;
			
			// aapt resource value: 0x7f010017
			public const int environment = 2130771991;
			
			// aapt resource value: 0x7f010048
			public const int expandActivityOverflowButtonDrawable = 2130772040;
			
			// aapt resource value: 0x7f010029
			public const int externalRouteEnabledDrawable = 2130772009;
			
			// aapt resource value: 0x7f0100d7
			public const int extra_fields = 2130772183;
			
			// aapt resource value: 0x7f01010a
			public const int fadeDelay = 2130772234;
			
			// aapt resource value: 0x7f01010b
			public const int fadeLength = 2130772235;
			
			// aapt resource value: 0x7f010109
			public const int fades = 2130772233;
			
			// aapt resource value: 0x7f0100e3
			public const int fetch_user_info = 2130772195;
			
			// aapt resource value: 0x7f0100f7
			public const int fillColor = 2130772215;
			
			// aapt resource value: 0x7f0100ff
			public const int footerColor = 2130772223;
			
			// aapt resource value: 0x7f010102
			public const int footerIndicatorHeight = 2130772226;
			
			// aapt resource value: 0x7f010101
			public const int footerIndicatorStyle = 2130772225;
			
			// aapt resource value: 0x7f010103
			public const int footerIndicatorUnderlinePadding = 2130772227;
			
			// aapt resource value: 0x7f010100
			public const int footerLineHeight = 2130772224;
			
			// aapt resource value: 0x7f010104
			public const int footerPadding = 2130772228;
			
			// aapt resource value: 0x7f0100e8
			public const int foreground_color = 2130772200;
			
			// aapt resource value: 0x7f010019
			public const int fragmentMode = 2130771993;
			
			// aapt resource value: 0x7f010018
			public const int fragmentStyle = 2130771992;
			
			// aapt resource value: 0x7f01004d
			public const int gapBetweenBars = 2130772045;
			
			// aapt resource value: 0x7f0100fd
			public const int gapWidth = 2130772221;
			
			// aapt resource value: 0x7f010060
			public const int goIcon = 2130772064;
			
			// aapt resource value: 0x7f01010d
			public const int goal_title = 2130772237;
			
			// aapt resource value: 0x7f01002b
			public const int height = 2130772011;
			
			// aapt resource value: 0x7f01003f
			public const int hideOnContentScroll = 2130772031;
			
			// aapt resource value: 0x7f01009b
			public const int homeAsUpIndicator = 2130772123;
			
			// aapt resource value: 0x7f01003a
			public const int homeLayout = 2130772026;
			
			// aapt resource value: 0x7f0100ec
			public const int horizontal_alignment = 2130772204;
			
			// aapt resource value: 0x7f010033
			public const int icon = 2130772019;
			
			// aapt resource value: 0x7f01005d
			public const int iconifiedByDefault = 2130772061;
			
			// aapt resource value: 0x7f010110
			public const int image = 2130772240;
			
			// aapt resource value: 0x7f010004
			public const int imageAspectRatio = 2130771972;
			
			// aapt resource value: 0x7f010003
			public const int imageAspectRatioAdjust = 2130771971;
			
			// aapt resource value: 0x7f01003c
			public const int indeterminateProgressStyle = 2130772028;
			
			// aapt resource value: 0x7f010047
			public const int initialActivityCount = 2130772039;
			
			// aapt resource value: 0x7f01002c
			public const int isLightTheme = 2130772012;
			
			// aapt resource value: 0x7f0100e7
			public const int is_cropped = 2130772199;
			
			// aapt resource value: 0x7f01003e
			public const int itemPadding = 2130772030;
			
			// aapt resource value: 0x7f01010c
			public const int item_details_type = 2130772236;
			
			// aapt resource value: 0x7f01005c
			public const int layout = 2130772060;
			
			// aapt resource value: 0x7f010105
			public const int linePosition = 2130772229;
			
			// aapt resource value: 0x7f0100fc
			public const int lineWidth = 2130772220;
			
			// aapt resource value: 0x7f0100bb
			public const int listChoiceBackgroundIndicator = 2130772155;
			
			// aapt resource value: 0x7f0100b5
			public const int listPopupWindowStyle = 2130772149;
			
			// aapt resource value: 0x7f0100af
			public const int listPreferredItemHeight = 2130772143;
			
			// aapt resource value: 0x7f0100b1
			public const int listPreferredItemHeightLarge = 2130772145;
			
			// aapt resource value: 0x7f0100b0
			public const int listPreferredItemHeightSmall = 2130772144;
			
			// aapt resource value: 0x7f0100b2
			public const int listPreferredItemPaddingLeft = 2130772146;
			
			// aapt resource value: 0x7f0100b3
			public const int listPreferredItemPaddingRight = 2130772147;
			
			// aapt resource value: 0x7f01000c
			public const int liteMode = 2130771980;
			
			// aapt resource value: 0x7f0100e4
			public const int login_text = 2130772196;
			
			// aapt resource value: 0x7f010034
			public const int logo = 2130772020;
			
			// aapt resource value: 0x7f0100e5
			public const int logout_text = 2130772197;
			
			// aapt resource value: 0x7f010006
			public const int mapType = 2130771974;
			
			// aapt resource value: 0x7f0100d5
			public const int martines_font = 2130772181;
			
			// aapt resource value: 0x7f010020
			public const int maskedWalletDetailsBackground = 2130772000;
			
			// aapt resource value: 0x7f010022
			public const int maskedWalletDetailsButtonBackground = 2130772002;
			
			// aapt resource value: 0x7f010021
			public const int maskedWalletDetailsButtonTextAppearance = 2130772001;
			
			// aapt resource value: 0x7f01001f
			public const int maskedWalletDetailsHeaderTextAppearance = 2130771999;
			
			// aapt resource value: 0x7f010024
			public const int maskedWalletDetailsLogoImageType = 2130772004;
			
			// aapt resource value: 0x7f010023
			public const int maskedWalletDetailsLogoTextColor = 2130772003;
			
			// aapt resource value: 0x7f01001e
			public const int maskedWalletDetailsTextAppearance = 2130771998;
			
			// aapt resource value: 0x7f0100cb
			public const int maxButtonHeight = 2130772171;
			
			// aapt resource value: 0x7f010052
			public const int measureWithLargestChild = 2130772050;
			
			// aapt resource value: 0x7f010025
			public const int mediaRouteButtonStyle = 2130772005;
			
			// aapt resource value: 0x7f010026
			public const int mediaRouteConnectingDrawable = 2130772006;
			
			// aapt resource value: 0x7f010027
			public const int mediaRouteOffDrawable = 2130772007;
			
			// aapt resource value: 0x7f010028
			public const int mediaRouteOnDrawable = 2130772008;
			
			// aapt resource value: 0x7f01004f
			public const int middleBarArrowSize = 2130772047;
			
			// aapt resource value: 0x7f0100dd
			public const int multi_select = 2130772189;
			
			// aapt resource value: 0x7f0100d0
			public const int navigationContentDescription = 2130772176;
			
			// aapt resource value: 0x7f0100cf
			public const int navigationIcon = 2130772175;
			
			// aapt resource value: 0x7f01002e
			public const int navigationMode = 2130772014;
			
			// aapt resource value: 0x7f0100e9
			public const int object_id = 2130772201;
			
			// aapt resource value: 0x7f01005a
			public const int overlapAnchor = 2130772058;
			
			// aapt resource value: 0x7f0100d2
			public const int paddingEnd = 2130772178;
			
			// aapt resource value: 0x7f0100d1
			public const int paddingStart = 2130772177;
			
			// aapt resource value: 0x7f0100f8
			public const int pageColor = 2130772216;
			
			// aapt resource value: 0x7f0100b8
			public const int panelBackground = 2130772152;
			
			// aapt resource value: 0x7f0100ba
			public const int panelMenuListTheme = 2130772154;
			
			// aapt resource value: 0x7f0100b9
			public const int panelMenuListWidth = 2130772153;
			
			// aapt resource value: 0x7f0100a6
			public const int popupMenuStyle = 2130772134;
			
			// aapt resource value: 0x7f010069
			public const int popupPromptView = 2130772073;
			
			// aapt resource value: 0x7f010045
			public const int popupTheme = 2130772037;
			
			// aapt resource value: 0x7f0100a7
			public const int popupWindowStyle = 2130772135;
			
			// aapt resource value: 0x7f010059
			public const int preserveIconSpacing = 2130772057;
			
			// aapt resource value: 0x7f0100e6
			public const int preset_size = 2130772198;
			
			// aapt resource value: 0x7f01003d
			public const int progressBarPadding = 2130772029;
			
			// aapt resource value: 0x7f01003b
			public const int progressBarStyle = 2130772027;
			
			// aapt resource value: 0x7f010067
			public const int prompt = 2130772071;
			
			// aapt resource value: 0x7f0100d4
			public const int proxima_font = 2130772180;
			
			// aapt resource value: 0x7f010065
			public const int queryBackground = 2130772069;
			
			// aapt resource value: 0x7f01005e
			public const int queryHint = 2130772062;
			
			// aapt resource value: 0x7f0100f9
			public const int radius = 2130772217;
			
			// aapt resource value: 0x7f0100de
			public const int radius_in_meters = 2130772190;
			
			// aapt resource value: 0x7f01010f
			public const int recommendation = 2130772239;
			
			// aapt resource value: 0x7f0100df
			public const int results_limit = 2130772191;
			
			// aapt resource value: 0x7f010061
			public const int searchIcon = 2130772065;
			
			// aapt resource value: 0x7f0100ae
			public const int searchViewStyle = 2130772142;
			
			// aapt resource value: 0x7f0100e0
			public const int search_text = 2130772192;
			
			// aapt resource value: 0x7f01009f
			public const int selectableItemBackground = 2130772127;
			
			// aapt resource value: 0x7f0100a0
			public const int selectableItemBackgroundBorderless = 2130772128;
			
			// aapt resource value: 0x7f010106
			public const int selectedBold = 2130772230;
			
			// aapt resource value: 0x7f0100f4
			public const int selectedColor = 2130772212;
			
			// aapt resource value: 0x7f010055
			public const int showAsAction = 2130772053;
			
			// aapt resource value: 0x7f010116
			public const int showCaret = 2130772246;
			
			// aapt resource value: 0x7f010053
			public const int showDividers = 2130772051;
			
			// aapt resource value: 0x7f010115
			public const int showSeparator = 2130772245;
			
			// aapt resource value: 0x7f010071
			public const int showText = 2130772081;
			
			// aapt resource value: 0x7f0100d6
			public const int show_pictures = 2130772182;
			
			// aapt resource value: 0x7f0100e1
			public const int show_search_box = 2130772193;
			
			// aapt resource value: 0x7f0100d8
			public const int show_title_bar = 2130772184;
			
			// aapt resource value: 0x7f0100fa
			public const int snap = 2130772218;
			
			// aapt resource value: 0x7f01004b
			public const int spinBars = 2130772043;
			
			// aapt resource value: 0x7f01009a
			public const int spinnerDropDownItemStyle = 2130772122;
			
			// aapt resource value: 0x7f010068
			public const int spinnerMode = 2130772072;
			
			// aapt resource value: 0x7f010099
			public const int spinnerStyle = 2130772121;
			
			// aapt resource value: 0x7f010070
			public const int splitTrack = 2130772080;
			
			// aapt resource value: 0x7f01005b
			public const int state_above_anchor = 2130772059;
			
			// aapt resource value: 0x7f0100fb
			public const int strokeColor = 2130772219;
			
			// aapt resource value: 0x7f0100f5
			public const int strokeWidth = 2130772213;
			
			// aapt resource value: 0x7f0100ea
			public const int style = 2130772202;
			
			// aapt resource value: 0x7f010066
			public const int submitBackground = 2130772070;
			
			// aapt resource value: 0x7f010030
			public const int subtitle = 2130772016;
			
			// aapt resource value: 0x7f0100c5
			public const int subtitleTextAppearance = 2130772165;
			
			// aapt resource value: 0x7f010032
			public const int subtitleTextStyle = 2130772018;
			
			// aapt resource value: 0x7f010064
			public const int suggestionRowLayout = 2130772068;
			
			// aapt resource value: 0x7f010112
			public const int swipeAnimationTime = 2130772242;
			
			// aapt resource value: 0x7f010114
			public const int swipeBackView = 2130772244;
			
			// aapt resource value: 0x7f010113
			public const int swipeFrontView = 2130772243;
			
			// aapt resource value: 0x7f010111
			public const int swipeSectionalView = 2130772241;
			
			// aapt resource value: 0x7f01006e
			public const int switchMinWidth = 2130772078;
			
			// aapt resource value: 0x7f01006f
			public const int switchPadding = 2130772079;
			
			// aapt resource value: 0x7f0100aa
			public const int switchStyle = 2130772138;
			
			// aapt resource value: 0x7f01006d
			public const int switchTextAppearance = 2130772077;
			
			// aapt resource value: 0x7f010049
			public const int textAllCaps = 2130772041;
			
			// aapt resource value: 0x7f010095
			public const int textAppearanceLargePopupMenu = 2130772117;
			
			// aapt resource value: 0x7f0100b6
			public const int textAppearanceListItem = 2130772150;
			
			// aapt resource value: 0x7f0100b7
			public const int textAppearanceListItemSmall = 2130772151;
			
			// aapt resource value: 0x7f0100ac
			public const int textAppearanceSearchResultSubtitle = 2130772140;
			
			// aapt resource value: 0x7f0100ab
			public const int textAppearanceSearchResultTitle = 2130772139;
			
			// aapt resource value: 0x7f010096
			public const int textAppearanceSmallPopupMenu = 2130772118;
			
			// aapt resource value: 0x7f0100ad
			public const int textColorSearchUrl = 2130772141;
			
			// aapt resource value: 0x7f0100cc
			public const int theme = 2130772172;
			
			// aapt resource value: 0x7f010051
			public const int thickness = 2130772049;
			
			// aapt resource value: 0x7f01006c
			public const int thumbTextPadding = 2130772076;
			
			// aapt resource value: 0x7f01002d
			public const int title = 2130772013;
			
			// aapt resource value: 0x7f0100ca
			public const int titleMarginBottom = 2130772170;
			
			// aapt resource value: 0x7f0100c8
			public const int titleMarginEnd = 2130772168;
			
			// aapt resource value: 0x7f0100c7
			public const int titleMarginStart = 2130772167;
			
			// aapt resource value: 0x7f0100c9
			public const int titleMarginTop = 2130772169;
			
			// aapt resource value: 0x7f0100c6
			public const int titleMargins = 2130772166;
			
			// aapt resource value: 0x7f010107
			public const int titlePadding = 2130772231;
			
			// aapt resource value: 0x7f0100c4
			public const int titleTextAppearance = 2130772164;
			
			// aapt resource value: 0x7f010031
			public const int titleTextStyle = 2130772017;
			
			// aapt resource value: 0x7f0100db
			public const int title_bar_background = 2130772187;
			
			// aapt resource value: 0x7f0100d9
			public const int title_text = 2130772185;
			
			// aapt resource value: 0x7f0100a5
			public const int toolbarNavigationButtonStyle = 2130772133;
			
			// aapt resource value: 0x7f0100a4
			public const int toolbarStyle = 2130772132;
			
			// aapt resource value: 0x7f01004e
			public const int topBottomBarArrowSize = 2130772046;
			
			// aapt resource value: 0x7f010108
			public const int topPadding = 2130772232;
			
			// aapt resource value: 0x7f01006b
			public const int track = 2130772075;
			
			// aapt resource value: 0x7f01000d
			public const int uiCompass = 2130771981;
			
			// aapt resource value: 0x7f010015
			public const int uiMapToolbar = 2130771989;
			
			// aapt resource value: 0x7f01000e
			public const int uiRotateGestures = 2130771982;
			
			// aapt resource value: 0x7f01000f
			public const int uiScrollGestures = 2130771983;
			
			// aapt resource value: 0x7f010010
			public const int uiTiltGestures = 2130771984;
			
			// aapt resource value: 0x7f010011
			public const int uiZoomControls = 2130771985;
			
			// aapt resource value: 0x7f010012
			public const int uiZoomGestures = 2130771986;
			
			// aapt resource value: 0x7f0100f6
			public const int unselectedColor = 2130772214;
			
			// aapt resource value: 0x7f010013
			public const int useViewLifecycle = 2130771987;
			
			// aapt resource value: 0x7f01010e
			public const int value = 2130772238;
			
			// aapt resource value: 0x7f010062
			public const int voiceIcon = 2130772066;
			
			// aapt resource value: 0x7f0100ed
			public const int vpiCirclePageIndicatorStyle = 2130772205;
			
			// aapt resource value: 0x7f0100ee
			public const int vpiIconPageIndicatorStyle = 2130772206;
			
			// aapt resource value: 0x7f0100ef
			public const int vpiLinePageIndicatorStyle = 2130772207;
			
			// aapt resource value: 0x7f0100f1
			public const int vpiTabPageIndicatorStyle = 2130772209;
			
			// aapt resource value: 0x7f0100f0
			public const int vpiTitlePageIndicatorStyle = 2130772208;
			
			// aapt resource value: 0x7f0100f2
			public const int vpiUnderlinePageIndicatorStyle = 2130772210;
			
			// aapt resource value: 0x7f010072
			public const int windowActionBar = 2130772082;
			
			// aapt resource value: 0x7f010073
			public const int windowActionBarOverlay = 2130772083;
			
			// aapt resource value: 0x7f010074
			public const int windowActionModeOverlay = 2130772084;
			
			// aapt resource value: 0x7f010078
			public const int windowFixedHeightMajor = 2130772088;
			
			// aapt resource value: 0x7f010076
			public const int windowFixedHeightMinor = 2130772086;
			
			// aapt resource value: 0x7f010075
			public const int windowFixedWidthMajor = 2130772085;
			
			// aapt resource value: 0x7f010077
			public const int windowFixedWidthMinor = 2130772087;
			
			// aapt resource value: 0x7f010014
			public const int zOrderOnTop = 2130771988;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Boolean {
			
			// aapt resource value: 0x7f0b0000
			public const int abc_action_bar_embed_tabs = 2131492864;
			
			// aapt resource value: 0x7f0b0001
			public const int abc_action_bar_embed_tabs_pre_jb = 2131492865;
			
			// aapt resource value: 0x7f0b0002
			public const int abc_action_bar_expanded_action_views_exclusive = 2131492866;
			
			// aapt resource value: 0x7f0b0003
			public const int abc_config_actionMenuItemAllCaps = 2131492867;
			
			// aapt resource value: 0x7f0b0004
			public const int abc_config_allowActionMenuItemTextWithIcon = 2131492868;
			
			// aapt resource value: 0x7f0b0005
			public const int abc_config_showMenuShortcutsWhenKeyboardPresent = 2131492869;
			
			// aapt resource value: 0x7f0b0006
			public const int default_circle_indicator_centered = 2131492870;
			
			// aapt resource value: 0x7f0b0007
			public const int default_circle_indicator_snap = 2131492871;
			
			// aapt resource value: 0x7f0b0008
			public const int default_line_indicator_centered = 2131492872;
			
			// aapt resource value: 0x7f0b0009
			public const int default_title_indicator_selected_bold = 2131492873;
			
			// aapt resource value: 0x7f0b000a
			public const int default_underline_indicator_fades = 2131492874;
			
			// aapt resource value: 0x7f0b000b
			public const int ga_autoActivityTracking = 2131492875;
			
			// aapt resource value: 0x7f0b000c
			public const int ga_reportUncaughtExceptions = 2131492876;
			
			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public partial class Color {
			
			// aapt resource value: 0x7f0a008f
			public const int abc_background_cache_hint_selector_material_dark = 2131361935;
			
			// aapt resource value: 0x7f0a0090
			public const int abc_background_cache_hint_selector_material_light = 2131361936;
			
			// aapt resource value: 0x7f0a0017
			public const int abc_input_method_navigation_guard = 2131361815;
			
			// aapt resource value: 0x7f0a0091
			public const int abc_primary_text_disable_only_material_dark = 2131361937;
			
			// aapt resource value: 0x7f0a0092
			public const int abc_primary_text_disable_only_material_light = 2131361938;
			
			// aapt resource value: 0x7f0a0093
			public const int abc_primary_text_material_dark = 2131361939;
			
			// aapt resource value: 0x7f0a0094
			public const int abc_primary_text_material_light = 2131361940;
			
			// aapt resource value: 0x7f0a0095
			public const int abc_search_url_text = 2131361941;
			
			// aapt resource value: 0x7f0a0018
			public const int abc_search_url_text_normal = 2131361816;
			
			// aapt resource value: 0x7f0a0019
			public const int abc_search_url_text_pressed = 2131361817;
			
			// aapt resource value: 0x7f0a001a
			public const int abc_search_url_text_selected = 2131361818;
			
			// aapt resource value: 0x7f0a0096
			public const int abc_secondary_text_material_dark = 2131361942;
			
			// aapt resource value: 0x7f0a0097
			public const int abc_secondary_text_material_light = 2131361943;
			
			// aapt resource value: 0x7f0a001b
			public const int accent_material_dark = 2131361819;
			
			// aapt resource value: 0x7f0a001c
			public const int accent_material_light = 2131361820;
			
			// aapt resource value: 0x7f0a001d
			public const int background_floating_material_dark = 2131361821;
			
			// aapt resource value: 0x7f0a001e
			public const int background_floating_material_light = 2131361822;
			
			// aapt resource value: 0x7f0a001f
			public const int background_material_dark = 2131361823;
			
			// aapt resource value: 0x7f0a0020
			public const int background_material_light = 2131361824;
			
			// aapt resource value: 0x7f0a0086
			public const int blue = 2131361926;
			
			// aapt resource value: 0x7f0a0021
			public const int bright_foreground_disabled_material_dark = 2131361825;
			
			// aapt resource value: 0x7f0a0022
			public const int bright_foreground_disabled_material_light = 2131361826;
			
			// aapt resource value: 0x7f0a0023
			public const int bright_foreground_inverse_material_dark = 2131361827;
			
			// aapt resource value: 0x7f0a0024
			public const int bright_foreground_inverse_material_light = 2131361828;
			
			// aapt resource value: 0x7f0a0025
			public const int bright_foreground_material_dark = 2131361829;
			
			// aapt resource value: 0x7f0a0026
			public const int bright_foreground_material_light = 2131361830;
			
			// aapt resource value: 0x7f0a008d
			public const int button_blue = 2131361933;
			
			// aapt resource value: 0x7f0a008e
			public const int button_blue_pressed = 2131361934;
			
			// aapt resource value: 0x7f0a0098
			public const int button_blue_text_selector = 2131361944;
			
			// aapt resource value: 0x7f0a0099
			public const int button_dark_grey_text_selector = 2131361945;
			
			// aapt resource value: 0x7f0a009a
			public const int button_light_grey_text_selector = 2131361946;
			
			// aapt resource value: 0x7f0a0027
			public const int button_material_dark = 2131361831;
			
			// aapt resource value: 0x7f0a0028
			public const int button_material_light = 2131361832;
			
			// aapt resource value: 0x7f0a009b
			public const int button_white_text_selector = 2131361947;
			
			// aapt resource value: 0x7f0a004a
			public const int com_facebook_blue = 2131361866;
			
			// aapt resource value: 0x7f0a0051
			public const int com_facebook_likeboxcountview_border_color = 2131361873;
			
			// aapt resource value: 0x7f0a0052
			public const int com_facebook_likeboxcountview_text_color = 2131361874;
			
			// aapt resource value: 0x7f0a0050
			public const int com_facebook_likebutton_text_color = 2131361872;
			
			// aapt resource value: 0x7f0a004f
			public const int com_facebook_likeview_text_color = 2131361871;
			
			// aapt resource value: 0x7f0a004e
			public const int com_facebook_loginview_text_color = 2131361870;
			
			// aapt resource value: 0x7f0a0048
			public const int com_facebook_picker_search_bar_background = 2131361864;
			
			// aapt resource value: 0x7f0a0049
			public const int com_facebook_picker_search_bar_text = 2131361865;
			
			// aapt resource value: 0x7f0a004c
			public const int com_facebook_usersettingsfragment_connected_shadow_color = 2131361868;
			
			// aapt resource value: 0x7f0a004b
			public const int com_facebook_usersettingsfragment_connected_text_color = 2131361867;
			
			// aapt resource value: 0x7f0a004d
			public const int com_facebook_usersettingsfragment_not_connected_text_color = 2131361869;
			
			// aapt resource value: 0x7f0a0009
			public const int common_action_bar_splitter = 2131361801;
			
			// aapt resource value: 0x7f0a0000
			public const int common_signin_btn_dark_text_default = 2131361792;
			
			// aapt resource value: 0x7f0a0002
			public const int common_signin_btn_dark_text_disabled = 2131361794;
			
			// aapt resource value: 0x7f0a0003
			public const int common_signin_btn_dark_text_focused = 2131361795;
			
			// aapt resource value: 0x7f0a0001
			public const int common_signin_btn_dark_text_pressed = 2131361793;
			
			// aapt resource value: 0x7f0a0008
			public const int common_signin_btn_default_background = 2131361800;
			
			// aapt resource value: 0x7f0a0004
			public const int common_signin_btn_light_text_default = 2131361796;
			
			// aapt resource value: 0x7f0a0006
			public const int common_signin_btn_light_text_disabled = 2131361798;
			
			// aapt resource value: 0x7f0a0007
			public const int common_signin_btn_light_text_focused = 2131361799;
			
			// aapt resource value: 0x7f0a0005
			public const int common_signin_btn_light_text_pressed = 2131361797;
			
			// aapt resource value: 0x7f0a009c
			public const int common_signin_btn_text_dark = 2131361948;
			
			// aapt resource value: 0x7f0a009d
			public const int common_signin_btn_text_light = 2131361949;
			
			// aapt resource value: 0x7f0a005b
			public const int default_circle_indicator_fill_color = 2131361883;
			
			// aapt resource value: 0x7f0a005c
			public const int default_circle_indicator_page_color = 2131361884;
			
			// aapt resource value: 0x7f0a005d
			public const int default_circle_indicator_stroke_color = 2131361885;
			
			// aapt resource value: 0x7f0a005e
			public const int default_line_indicator_selected_color = 2131361886;
			
			// aapt resource value: 0x7f0a005f
			public const int default_line_indicator_unselected_color = 2131361887;
			
			// aapt resource value: 0x7f0a0060
			public const int default_title_indicator_footer_color = 2131361888;
			
			// aapt resource value: 0x7f0a0061
			public const int default_title_indicator_selected_color = 2131361889;
			
			// aapt resource value: 0x7f0a0062
			public const int default_title_indicator_text_color = 2131361890;
			
			// aapt resource value: 0x7f0a0063
			public const int default_underline_indicator_selected_color = 2131361891;
			
			// aapt resource value: 0x7f0a0029
			public const int dim_foreground_disabled_material_dark = 2131361833;
			
			// aapt resource value: 0x7f0a002a
			public const int dim_foreground_disabled_material_light = 2131361834;
			
			// aapt resource value: 0x7f0a002b
			public const int dim_foreground_material_dark = 2131361835;
			
			// aapt resource value: 0x7f0a002c
			public const int dim_foreground_material_light = 2131361836;
			
			// aapt resource value: 0x7f0a0089
			public const int green = 2131361929;
			
			// aapt resource value: 0x7f0a002d
			public const int highlighted_text_material_dark = 2131361837;
			
			// aapt resource value: 0x7f0a002e
			public const int highlighted_text_material_light = 2131361838;
			
			// aapt resource value: 0x7f0a002f
			public const int hint_foreground_material_dark = 2131361839;
			
			// aapt resource value: 0x7f0a0030
			public const int hint_foreground_material_light = 2131361840;
			
			// aapt resource value: 0x7f0a008c
			public const int holo_blue_dark = 2131361932;
			
			// aapt resource value: 0x7f0a0088
			public const int lightBlue = 2131361928;
			
			// aapt resource value: 0x7f0a008a
			public const int lightGreen = 2131361930;
			
			// aapt resource value: 0x7f0a0085
			public const int lightPink = 2131361925;
			
			// aapt resource value: 0x7f0a0083
			public const int lightPurple = 2131361923;
			
			// aapt resource value: 0x7f0a0031
			public const int link_text_material_dark = 2131361841;
			
			// aapt resource value: 0x7f0a0032
			public const int link_text_material_light = 2131361842;
			
			// aapt resource value: 0x7f0a0033
			public const int material_blue_grey_800 = 2131361843;
			
			// aapt resource value: 0x7f0a0034
			public const int material_blue_grey_900 = 2131361844;
			
			// aapt resource value: 0x7f0a0035
			public const int material_blue_grey_950 = 2131361845;
			
			// aapt resource value: 0x7f0a0036
			public const int material_deep_teal_200 = 2131361846;
			
			// aapt resource value: 0x7f0a0037
			public const int material_deep_teal_500 = 2131361847;
			
			// aapt resource value: 0x7f0a0087
			public const int mediumBlue = 2131361927;
			
			// aapt resource value: 0x7f0a0065
			public const int named_111111 = 2131361893;
			
			// aapt resource value: 0x7f0a0074
			public const int named_141414 = 2131361908;
			
			// aapt resource value: 0x7f0a0075
			public const int named_1e1e1e = 2131361909;
			
			// aapt resource value: 0x7f0a0066
			public const int named_222222 = 2131361894;
			
			// aapt resource value: 0x7f0a0076
			public const int named_282828 = 2131361910;
			
			// aapt resource value: 0x7f0a0067
			public const int named_333333 = 2131361895;
			
			// aapt resource value: 0x7f0a0077
			public const int named_424242 = 2131361911;
			
			// aapt resource value: 0x7f0a0068
			public const int named_444444 = 2131361896;
			
			// aapt resource value: 0x7f0a0081
			public const int named_46cefe = 2131361921;
			
			// aapt resource value: 0x7f0a0069
			public const int named_555555 = 2131361897;
			
			// aapt resource value: 0x7f0a006a
			public const int named_666666 = 2131361898;
			
			// aapt resource value: 0x7f0a0078
			public const int named_747474 = 2131361912;
			
			// aapt resource value: 0x7f0a006b
			public const int named_777777 = 2131361899;
			
			// aapt resource value: 0x7f0a006c
			public const int named_888888 = 2131361900;
			
			// aapt resource value: 0x7f0a0079
			public const int named_898989 = 2131361913;
			
			// aapt resource value: 0x7f0a007a
			public const int named_929292 = 2131361914;
			
			// aapt resource value: 0x7f0a006d
			public const int named_999999 = 2131361901;
			
			// aapt resource value: 0x7f0a007c
			public const int named_a7a7a7 = 2131361916;
			
			// aapt resource value: 0x7f0a006e
			public const int named_aaaaaa = 2131361902;
			
			// aapt resource value: 0x7f0a0080
			public const int named_b9b9b9 = 2131361920;
			
			// aapt resource value: 0x7f0a006f
			public const int named_bbbbbb = 2131361903;
			
			// aapt resource value: 0x7f0a0070
			public const int named_cccccc = 2131361904;
			
			// aapt resource value: 0x7f0a007b
			public const int named_cdcdcd = 2131361915;
			
			// aapt resource value: 0x7f0a007d
			public const int named_cecece = 2131361917;
			
			// aapt resource value: 0x7f0a0071
			public const int named_dddddd = 2131361905;
			
			// aapt resource value: 0x7f0a007e
			public const int named_ebebeb = 2131361918;
			
			// aapt resource value: 0x7f0a0072
			public const int named_eeeeee = 2131361906;
			
			// aapt resource value: 0x7f0a007f
			public const int named_f2f2f2 = 2131361919;
			
			// aapt resource value: 0x7f0a0073
			public const int named_ffffff = 2131361907;
			
			// aapt resource value: 0x7f0a0064
			public const int pathcolor = 2131361892;
			
			// aapt resource value: 0x7f0a0084
			public const int pink = 2131361924;
			
			// aapt resource value: 0x7f0a0038
			public const int primary_dark_material_dark = 2131361848;
			
			// aapt resource value: 0x7f0a0039
			public const int primary_dark_material_light = 2131361849;
			
			// aapt resource value: 0x7f0a003a
			public const int primary_material_dark = 2131361850;
			
			// aapt resource value: 0x7f0a003b
			public const int primary_material_light = 2131361851;
			
			// aapt resource value: 0x7f0a003c
			public const int primary_text_default_material_dark = 2131361852;
			
			// aapt resource value: 0x7f0a003d
			public const int primary_text_default_material_light = 2131361853;
			
			// aapt resource value: 0x7f0a003e
			public const int primary_text_disabled_material_dark = 2131361854;
			
			// aapt resource value: 0x7f0a003f
			public const int primary_text_disabled_material_light = 2131361855;
			
			// aapt resource value: 0x7f0a0082
			public const int purple = 2131361922;
			
			// aapt resource value: 0x7f0a009e
			public const int radio_button_blue_text_selector = 2131361950;
			
			// aapt resource value: 0x7f0a008b
			public const int red = 2131361931;
			
			// aapt resource value: 0x7f0a0040
			public const int ripple_material_dark = 2131361856;
			
			// aapt resource value: 0x7f0a0041
			public const int ripple_material_light = 2131361857;
			
			// aapt resource value: 0x7f0a0042
			public const int secondary_text_default_material_dark = 2131361858;
			
			// aapt resource value: 0x7f0a0043
			public const int secondary_text_default_material_light = 2131361859;
			
			// aapt resource value: 0x7f0a0044
			public const int secondary_text_disabled_material_dark = 2131361860;
			
			// aapt resource value: 0x7f0a0045
			public const int secondary_text_disabled_material_light = 2131361861;
			
			// aapt resource value: 0x7f0a0046
			public const int switch_thumb_normal_material_dark = 2131361862;
			
			// aapt resource value: 0x7f0a0047
			public const int switch_thumb_normal_material_light = 2131361863;
			
			// aapt resource value: 0x7f0a0053
			public const int vpi__background_holo_dark = 2131361875;
			
			// aapt resource value: 0x7f0a0054
			public const int vpi__background_holo_light = 2131361876;
			
			// aapt resource value: 0x7f0a0057
			public const int vpi__bright_foreground_disabled_holo_dark = 2131361879;
			
			// aapt resource value: 0x7f0a0058
			public const int vpi__bright_foreground_disabled_holo_light = 2131361880;
			
			// aapt resource value: 0x7f0a0055
			public const int vpi__bright_foreground_holo_dark = 2131361877;
			
			// aapt resource value: 0x7f0a0056
			public const int vpi__bright_foreground_holo_light = 2131361878;
			
			// aapt resource value: 0x7f0a0059
			public const int vpi__bright_foreground_inverse_holo_dark = 2131361881;
			
			// aapt resource value: 0x7f0a005a
			public const int vpi__bright_foreground_inverse_holo_light = 2131361882;
			
			// aapt resource value: 0x7f0a009f
			public const int vpi__dark_theme = 2131361951;
			
			// aapt resource value: 0x7f0a00a0
			public const int vpi__light_theme = 2131361952;
			
			// aapt resource value: 0x7f0a000f
			public const int wallet_bright_foreground_disabled_holo_light = 2131361807;
			
			// aapt resource value: 0x7f0a000a
			public const int wallet_bright_foreground_holo_dark = 2131361802;
			
			// aapt resource value: 0x7f0a0010
			public const int wallet_bright_foreground_holo_light = 2131361808;
			
			// aapt resource value: 0x7f0a000c
			public const int wallet_dim_foreground_disabled_holo_dark = 2131361804;
			
			// aapt resource value: 0x7f0a000b
			public const int wallet_dim_foreground_holo_dark = 2131361803;
			
			// aapt resource value: 0x7f0a000e
			public const int wallet_dim_foreground_inverse_disabled_holo_dark = 2131361806;
			
			// aapt resource value: 0x7f0a000d
			public const int wallet_dim_foreground_inverse_holo_dark = 2131361805;
			
			// aapt resource value: 0x7f0a0014
			public const int wallet_highlighted_text_holo_dark = 2131361812;
			
			// aapt resource value: 0x7f0a0013
			public const int wallet_highlighted_text_holo_light = 2131361811;
			
			// aapt resource value: 0x7f0a0012
			public const int wallet_hint_foreground_holo_dark = 2131361810;
			
			// aapt resource value: 0x7f0a0011
			public const int wallet_hint_foreground_holo_light = 2131361809;
			
			// aapt resource value: 0x7f0a0015
			public const int wallet_holo_blue_light = 2131361813;
			
			// aapt resource value: 0x7f0a0016
			public const int wallet_link_text_light = 2131361814;
			
			// aapt resource value: 0x7f0a00a1
			public const int wallet_primary_text_holo_light = 2131361953;
			
			// aapt resource value: 0x7f0a00a2
			public const int wallet_secondary_text_holo_dark = 2131361954;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}

		public partial class Dimension {
			
			// aapt resource value: 0x7f0c0000
			public const int abc_action_bar_default_height_material = 2131558400;
			
			// aapt resource value: 0x7f0c0001
			public const int abc_action_bar_default_padding_material = 2131558401;
			
			// aapt resource value: 0x7f0c0002
			public const int abc_action_bar_icon_vertical_padding_material = 2131558402;
			
			// aapt resource value: 0x7f0c0003
			public const int abc_action_bar_progress_bar_size = 2131558403;
			
			// aapt resource value: 0x7f0c0004
			public const int abc_action_bar_stacked_max_height = 2131558404;
			
			// aapt resource value: 0x7f0c0005
			public const int abc_action_bar_stacked_tab_max_width = 2131558405;
			
			// aapt resource value: 0x7f0c0006
			public const int abc_action_bar_subtitle_bottom_margin_material = 2131558406;
			
			// aapt resource value: 0x7f0c0007
			public const int abc_action_bar_subtitle_top_margin_material = 2131558407;
			
			// aapt resource value: 0x7f0c0008
			public const int abc_action_button_min_height_material = 2131558408;
			
			// aapt resource value: 0x7f0c0009
			public const int abc_action_button_min_width_material = 2131558409;
			
			// aapt resource value: 0x7f0c000a
			public const int abc_action_button_min_width_overflow_material = 2131558410;
			
			// aapt resource value: 0x7f0c000b
			public const int abc_config_prefDialogWidth = 2131558411;
			
			// aapt resource value: 0x7f0c000c
			public const int abc_control_inset_material = 2131558412;
			
			// aapt resource value: 0x7f0c000d
			public const int abc_control_padding_material = 2131558413;
			
			// aapt resource value: 0x7f0c000e
			public const int abc_dropdownitem_icon_width = 2131558414;
			
			// aapt resource value: 0x7f0c000f
			public const int abc_dropdownitem_text_padding_left = 2131558415;
			
			// aapt resource value: 0x7f0c0010
			public const int abc_dropdownitem_text_padding_right = 2131558416;
			
			// aapt resource value: 0x7f0c0011
			public const int abc_panel_menu_list_width = 2131558417;
			
			// aapt resource value: 0x7f0c0012
			public const int abc_search_view_preferred_width = 2131558418;
			
			// aapt resource value: 0x7f0c0013
			public const int abc_search_view_text_min_width = 2131558419;
			
			// aapt resource value: 0x7f0c0014
			public const int abc_text_size_body_1_material = 2131558420;
			
			// aapt resource value: 0x7f0c0015
			public const int abc_text_size_body_2_material = 2131558421;
			
			// aapt resource value: 0x7f0c0016
			public const int abc_text_size_button_material = 2131558422;
			
			// aapt resource value: 0x7f0c0017
			public const int abc_text_size_caption_material = 2131558423;
			
			// aapt resource value: 0x7f0c0018
			public const int abc_text_size_display_1_material = 2131558424;
			
			// aapt resource value: 0x7f0c0019
			public const int abc_text_size_display_2_material = 2131558425;
			
			// aapt resource value: 0x7f0c001a
			public const int abc_text_size_display_3_material = 2131558426;
			
			// aapt resource value: 0x7f0c001b
			public const int abc_text_size_display_4_material = 2131558427;
			
			// aapt resource value: 0x7f0c001c
			public const int abc_text_size_headline_material = 2131558428;
			
			// aapt resource value: 0x7f0c001d
			public const int abc_text_size_large_material = 2131558429;
			
			// aapt resource value: 0x7f0c001e
			public const int abc_text_size_medium_material = 2131558430;
			
			// aapt resource value: 0x7f0c001f
			public const int abc_text_size_menu_material = 2131558431;
			
			// aapt resource value: 0x7f0c0020
			public const int abc_text_size_small_material = 2131558432;
			
			// aapt resource value: 0x7f0c0021
			public const int abc_text_size_subhead_material = 2131558433;
			
			// aapt resource value: 0x7f0c0022
			public const int abc_text_size_subtitle_material_toolbar = 2131558434;
			
			// aapt resource value: 0x7f0c0023
			public const int abc_text_size_title_material = 2131558435;
			
			// aapt resource value: 0x7f0c0024
			public const int abc_text_size_title_material_toolbar = 2131558436;
			
			// aapt resource value: 0x7f0c0040
			public const int com_facebook_likeboxcountview_border_radius = 2131558464;
			
			// aapt resource value: 0x7f0c0041
			public const int com_facebook_likeboxcountview_border_width = 2131558465;
			
			// aapt resource value: 0x7f0c003f
			public const int com_facebook_likeboxcountview_caret_height = 2131558463;
			
			// aapt resource value: 0x7f0c003e
			public const int com_facebook_likeboxcountview_caret_width = 2131558462;
			
			// aapt resource value: 0x7f0c0043
			public const int com_facebook_likeboxcountview_text_padding = 2131558467;
			
			// aapt resource value: 0x7f0c0042
			public const int com_facebook_likeboxcountview_text_size = 2131558466;
			
			// aapt resource value: 0x7f0c003c
			public const int com_facebook_likebutton_compound_drawable_padding = 2131558460;
			
			// aapt resource value: 0x7f0c003b
			public const int com_facebook_likebutton_padding_bottom = 2131558459;
			
			// aapt resource value: 0x7f0c0038
			public const int com_facebook_likebutton_padding_left = 2131558456;
			
			// aapt resource value: 0x7f0c0039
			public const int com_facebook_likebutton_padding_right = 2131558457;
			
			// aapt resource value: 0x7f0c003a
			public const int com_facebook_likebutton_padding_top = 2131558458;
			
			// aapt resource value: 0x7f0c003d
			public const int com_facebook_likebutton_text_size = 2131558461;
			
			// aapt resource value: 0x7f0c0036
			public const int com_facebook_likeview_edge_padding = 2131558454;
			
			// aapt resource value: 0x7f0c0037
			public const int com_facebook_likeview_internal_padding = 2131558455;
			
			// aapt resource value: 0x7f0c0035
			public const int com_facebook_likeview_text_size = 2131558453;
			
			// aapt resource value: 0x7f0c0033
			public const int com_facebook_loginview_compound_drawable_padding = 2131558451;
			
			// aapt resource value: 0x7f0c0032
			public const int com_facebook_loginview_padding_bottom = 2131558450;
			
			// aapt resource value: 0x7f0c002f
			public const int com_facebook_loginview_padding_left = 2131558447;
			
			// aapt resource value: 0x7f0c0030
			public const int com_facebook_loginview_padding_right = 2131558448;
			
			// aapt resource value: 0x7f0c0031
			public const int com_facebook_loginview_padding_top = 2131558449;
			
			// aapt resource value: 0x7f0c0034
			public const int com_facebook_loginview_text_size = 2131558452;
			
			// aapt resource value: 0x7f0c002c
			public const int com_facebook_picker_divider_width = 2131558444;
			
			// aapt resource value: 0x7f0c002b
			public const int com_facebook_picker_place_image_size = 2131558443;
			
			// aapt resource value: 0x7f0c0046
			public const int com_facebook_profilepictureview_preset_size_large = 2131558470;
			
			// aapt resource value: 0x7f0c0045
			public const int com_facebook_profilepictureview_preset_size_normal = 2131558469;
			
			// aapt resource value: 0x7f0c0044
			public const int com_facebook_profilepictureview_preset_size_small = 2131558468;
			
			// aapt resource value: 0x7f0c0047
			public const int com_facebook_tooltip_horizontal_padding = 2131558471;
			
			// aapt resource value: 0x7f0c002e
			public const int com_facebook_usersettingsfragment_profile_picture_height = 2131558446;
			
			// aapt resource value: 0x7f0c002d
			public const int com_facebook_usersettingsfragment_profile_picture_width = 2131558445;
			
			// aapt resource value: 0x7f0c0059
			public const int dashboard_chart_margin_left_right = 2131558489;
			
			// aapt resource value: 0x7f0c0058
			public const int dashboard_chart_margin_top = 2131558488;
			
			// aapt resource value: 0x7f0c005f
			public const int dashboard_chart_view_arrow_size = 2131558495;
			
			// aapt resource value: 0x7f0c0057
			public const int dashboard_chart_view_background_image_height = 2131558487;
			
			// aapt resource value: 0x7f0c0056
			public const int dashboard_chart_view_background_image_width = 2131558486;
			
			// aapt resource value: 0x7f0c005a
			public const int dashboard_chart_view_degrees_per_dot = 2131558490;
			
			// aapt resource value: 0x7f0c005e
			public const int dashboard_chart_view_dot_ratio = 2131558494;
			
			// aapt resource value: 0x7f0c005d
			public const int dashboard_chart_view_radius_ratio = 2131558493;
			
			// aapt resource value: 0x7f0c0060
			public const int dashboard_chart_view_text_calories_operator_text_size = 2131558496;
			
			// aapt resource value: 0x7f0c0061
			public const int dashboard_chart_view_text_calories_text_size = 2131558497;
			
			// aapt resource value: 0x7f0c005b
			public const int dashboard_chart_view_x_ratio = 2131558491;
			
			// aapt resource value: 0x7f0c005c
			public const int dashboard_chart_view_y_ratio = 2131558492;
			
			// aapt resource value: 0x7f0c0062
			public const int dashboard_progress_bar_icon_margin_left_right = 2131558498;
			
			// aapt resource value: 0x7f0c0063
			public const int dashboard_progress_bar_text_margin_bottom = 2131558499;
			
			// aapt resource value: 0x7f0c0064
			public const int dashboard_screen_margin_date = 2131558500;
			
			// aapt resource value: 0x7f0c0048
			public const int default_circle_indicator_radius = 2131558472;
			
			// aapt resource value: 0x7f0c0049
			public const int default_circle_indicator_stroke_width = 2131558473;
			
			// aapt resource value: 0x7f0c004b
			public const int default_line_indicator_gap_width = 2131558475;
			
			// aapt resource value: 0x7f0c004a
			public const int default_line_indicator_line_width = 2131558474;
			
			// aapt resource value: 0x7f0c004c
			public const int default_line_indicator_stroke_width = 2131558476;
			
			// aapt resource value: 0x7f0c004d
			public const int default_title_indicator_clip_padding = 2131558477;
			
			// aapt resource value: 0x7f0c004f
			public const int default_title_indicator_footer_indicator_height = 2131558479;
			
			// aapt resource value: 0x7f0c0050
			public const int default_title_indicator_footer_indicator_underline_padding = 2131558480;
			
			// aapt resource value: 0x7f0c004e
			public const int default_title_indicator_footer_line_height = 2131558478;
			
			// aapt resource value: 0x7f0c0051
			public const int default_title_indicator_footer_padding = 2131558481;
			
			// aapt resource value: 0x7f0c0052
			public const int default_title_indicator_text_size = 2131558482;
			
			// aapt resource value: 0x7f0c0053
			public const int default_title_indicator_title_padding = 2131558483;
			
			// aapt resource value: 0x7f0c0054
			public const int default_title_indicator_top_padding = 2131558484;
			
			// aapt resource value: 0x7f0c0025
			public const int dialog_fixed_height_major = 2131558437;
			
			// aapt resource value: 0x7f0c0026
			public const int dialog_fixed_height_minor = 2131558438;
			
			// aapt resource value: 0x7f0c0027
			public const int dialog_fixed_width_major = 2131558439;
			
			// aapt resource value: 0x7f0c0028
			public const int dialog_fixed_width_minor = 2131558440;
			
			// aapt resource value: 0x7f0c0029
			public const int disabled_alpha_material_dark = 2131558441;
			
			// aapt resource value: 0x7f0c002a
			public const int disabled_alpha_material_light = 2131558442;
			
			// aapt resource value: 0x7f0c0077
			public const int login_registration_edit_text_height = 2131558519;
			
			// aapt resource value: 0x7f0c0079
			public const int login_registration_edit_text_padding_left_right = 2131558521;
			
			// aapt resource value: 0x7f0c0078
			public const int login_registration_edit_text_padding_top_bottom = 2131558520;
			
			// aapt resource value: 0x7f0c007a
			public const int login_registration_edit_text_text_size = 2131558522;
			
			// aapt resource value: 0x7f0c0055
			public const int nav_drawer_width = 2131558485;
			
			// aapt resource value: 0x7f0c007f
			public const int notification_bell_icon_dimens = 2131558527;
			
			// aapt resource value: 0x7f0c007d
			public const int notification_drawer_item_delete_btn_width = 2131558525;
			
			// aapt resource value: 0x7f0c007e
			public const int notification_user_profile_picture_dimen = 2131558526;
			
			// aapt resource value: 0x7f0c0068
			public const int reload_screen_bell_background_icon_width_height = 2131558504;
			
			// aapt resource value: 0x7f0c0067
			public const int reload_screen_bell_icon_width_height = 2131558503;
			
			// aapt resource value: 0x7f0c0066
			public const int reload_screen_sync_background_icon_width_height = 2131558502;
			
			// aapt resource value: 0x7f0c0065
			public const int reload_screen_sync_icon_width_height = 2131558501;
			
			// aapt resource value: 0x7f0c007c
			public const int startup_slides_image_margin_top = 2131558524;
			
			// aapt resource value: 0x7f0c007b
			public const int startup_slides_image_margin_top_first = 2131558523;
			
			// aapt resource value: 0x7f0c0069
			public const int stat_column_width = 2131558505;
			
			// aapt resource value: 0x7f0c006e
			public const int stat_duration_button_marginLeft = 2131558510;
			
			// aapt resource value: 0x7f0c006f
			public const int stat_duration_button_width_height = 2131558511;
			
			// aapt resource value: 0x7f0c006c
			public const int stat_duration_layout_height = 2131558508;
			
			// aapt resource value: 0x7f0c006b
			public const int stat_duration_padding_left_right = 2131558507;
			
			// aapt resource value: 0x7f0c006a
			public const int stat_duration_padding_top_bottom = 2131558506;
			
			// aapt resource value: 0x7f0c006d
			public const int stat_duration_text_size = 2131558509;
			
			// aapt resource value: 0x7f0c0075
			public const int stat_picker_done_button_padding_right = 2131558517;
			
			// aapt resource value: 0x7f0c0074
			public const int stat_picker_done_button_text_size = 2131558516;
			
			// aapt resource value: 0x7f0c0076
			public const int stat_picker_height = 2131558518;
			
			// aapt resource value: 0x7f0c0072
			public const int stat_selection_image_margin_left = 2131558514;
			
			// aapt resource value: 0x7f0c0073
			public const int stat_selection_image_width_height = 2131558515;
			
			// aapt resource value: 0x7f0c0071
			public const int stat_selection_padding_right = 2131558513;
			
			// aapt resource value: 0x7f0c0070
			public const int stat_selection_padding_top_bottom = 2131558512;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
	}
}
#pragma warning restore 1591
