#pragma warning disable 1591

namespace FitnessBandAndroid {
	
	
	/// <summary>
	///  AUTO-GENERATED FILE. DO NOT MODIFY.
	/// </summary>
	public partial class Resource {
		
		public partial class Id {
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			// aapt resource value: 0x7f0b0001
			public const int abc_max_action_buttons = 2131427329;
			
			// aapt resource value: 0x7f0b0002
			public const int default_circle_indicator_orientation = 2131427330;
			
			// aapt resource value: 0x7f0b0003
			public const int default_title_indicator_footer_indicator_style = 2131427331;
			
			// aapt resource value: 0x7f0b0004
			public const int default_title_indicator_line_position = 2131427332;
			
			// aapt resource value: 0x7f0b0005
			public const int default_underline_indicator_fade_delay = 2131427333;
			
			// aapt resource value: 0x7f0b0006
			public const int default_underline_indicator_fade_length = 2131427334;
			
			// aapt resource value: 0x7f0b0000
			public const int google_play_services_version = 2131427328;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public partial class Layout {
			// aapt resource value: 0x7f030000
			public const int abc_action_bar_title_item = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int abc_action_bar_up_container = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int abc_action_bar_view_list_nav_layout = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int abc_action_menu_item_layout = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int abc_action_menu_layout = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int abc_action_mode_bar = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int abc_action_mode_close_item_material = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int abc_activity_chooser_view = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int abc_activity_chooser_view_include = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int abc_activity_chooser_view_list_item = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int abc_expanded_menu_layout = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int abc_list_menu_item_checkbox = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int abc_list_menu_item_icon = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int abc_list_menu_item_layout = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int abc_list_menu_item_radio = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int abc_popup_menu_item_layout = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int abc_screen_content_include = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int abc_screen_simple = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int abc_screen_simple_overlay_action_mode = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int abc_screen_toolbar = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int abc_search_dropdown_item_icons_2line = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int abc_search_view = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int abc_simple_dropdown_hint = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int AboutScreen = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int AboutScreenLegal = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int AboutSettingsScreen = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int ActionBarCenteredTitle = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int ActionBarSyncStatus = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int ActionBarWithBackButton = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int AdvancedSettingsScreen = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int AdvancedStartupSettingsScreen = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int AutomatedConnectionTestLayout = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int AxisGoalsStartupScreen = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int AxisLogCaloriesStartupScreen = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int AxisStartWorkoutStartupScreen = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int BarcodeScannerScreen = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int BarcodeScannerView = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int BluetoothScreen = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int CalibrateSettingsScreen = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int CaloriesDashboardScreen = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int ChangeProfilePicScreen = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int ChartsScreen = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int com_facebook_friendpickerfragment = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int com_facebook_login_activity_layout = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int com_facebook_picker_activity_circle_row = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int com_facebook_picker_checkbox = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int com_facebook_picker_image = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int com_facebook_picker_list_row = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int com_facebook_picker_list_section_header = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int com_facebook_picker_search_box = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int com_facebook_picker_title_bar = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int com_facebook_picker_title_bar_stub = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int com_facebook_placepickerfragment = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int com_facebook_placepickerfragment_list_row = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int com_facebook_search_bar_layout = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int com_facebook_tooltip_bubble = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int com_facebook_usersettingsfragment = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int CommunityDetailCommentCell = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int CommunityDetailItemCell = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int CommunityDetailScreen = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int CommunityDetailSendCommentCell = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int CommunityListViewItem = 2130903101;
			
			// aapt resource value: 0x7f03003e
			public const int CommunityScreen = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int ContentView = 2130903103;
			
			// aapt resource value: 0x7f030040
			public const int CountryPickerDialog = 2130903104;
			
			// aapt resource value: 0x7f030041
			public const int DashboardActiveItem = 2130903105;
			
			// aapt resource value: 0x7f030042
			public const int DashboardChart = 2130903106;
			
			// aapt resource value: 0x7f030043
			public const int DashboardChartView = 2130903107;
			
			// aapt resource value: 0x7f030044
			public const int DashboardHeartRateItem = 2130903108;
			
			// aapt resource value: 0x7f030045
			public const int DashboardProgressItem = 2130903109;
			
			// aapt resource value: 0x7f030046
			public const int DashboardScreen = 2130903110;
			
			// aapt resource value: 0x7f030047
			public const int DatabaseDebugScreen = 2130903111;
			
			// aapt resource value: 0x7f030048
			public const int DatePickerScreen = 2130903112;
			
			// aapt resource value: 0x7f030049
			public const int DateTimePickerDialog = 2130903113;
			
			// aapt resource value: 0x7f03004a
			public const int DebuggingScreen = 2130903114;
			
			// aapt resource value: 0x7f03004b
			public const int DebugScreen = 2130903115;
			
			// aapt resource value: 0x7f03004c
			public const int DevicePickerDialog = 2130903116;
			
			// aapt resource value: 0x7f03004d
			public const int DeviceSettingsScreen = 2130903117;
			
			// aapt resource value: 0x7f03004e
			public const int DeviceSetupCell = 2130903118;
			
			// aapt resource value: 0x7f03004f
			public const int DeviceSetupScreen = 2130903119;
			
			// aapt resource value: 0x7f030050
			public const int DeviceSyncScreen = 2130903120;
			
			// aapt resource value: 0x7f030051
			public const int EditEntityScreen = 2130903121;
			
			// aapt resource value: 0x7f030052
			public const int FacebookTwitterScreen = 2130903122;
			
			// aapt resource value: 0x7f030053
			public const int FilterListViewItem = 2130903123;
			
			// aapt resource value: 0x7f030054
			public const int FilterListViewItemHeader = 2130903124;
			
			// aapt resource value: 0x7f030055
			public const int FirmwareUpdateLayout = 2130903125;
			
			// aapt resource value: 0x7f030056
			public const int FoodAddAnotherCell = 2130903126;
			
			// aapt resource value: 0x7f030057
			public const int FoodDetailScreen = 2130903127;
			
			// aapt resource value: 0x7f030058
			public const int FoodSearchCell = 2130903128;
			
			// aapt resource value: 0x7f030059
			public const int FoodSearchKeyboardScreen = 2130903129;
			
			// aapt resource value: 0x7f03005a
			public const int FoodSearchResultsScreen = 2130903130;
			
			// aapt resource value: 0x7f03005b
			public const int FoodSearchScreen = 2130903131;
			
			// aapt resource value: 0x7f03005c
			public const int FriendActionBar = 2130903132;
			
			// aapt resource value: 0x7f03005d
			public const int FriendCell = 2130903133;
			
			// aapt resource value: 0x7f03005e
			public const int FriendScreen = 2130903134;
			
			// aapt resource value: 0x7f03005f
			public const int GenderPickerControl = 2130903135;
			
			// aapt resource value: 0x7f030060
			public const int GoalRegistrationSlidersScreen = 2130903136;
			
			// aapt resource value: 0x7f030061
			public const int GoalsBar = 2130903137;
			
			// aapt resource value: 0x7f030062
			public const int GoalSettingScreenFormList = 2130903138;
			
			// aapt resource value: 0x7f030063
			public const int GoalSettingsScreen = 2130903139;
			
			// aapt resource value: 0x7f030064
			public const int GoalSliderView = 2130903140;
			
			// aapt resource value: 0x7f030065
			public const int GoalWorkoutScreen = 2130903141;
			
			// aapt resource value: 0x7f030066
			public const int HeartRateDashboardScreen = 2130903142;
			
			// aapt resource value: 0x7f030067
			public const int HeartRateDashboardScrollBar = 2130903143;
			
			// aapt resource value: 0x7f030068
			public const int HeartRateDashboardTabButton = 2130903144;
			
			// aapt resource value: 0x7f030069
			public const int HeartRateIntervalPickerDialog = 2130903145;
			
			// aapt resource value: 0x7f03006a
			public const int HeartRateZone = 2130903146;
			
			// aapt resource value: 0x7f03006b
			public const int HeightPickerDialog = 2130903147;
			
			// aapt resource value: 0x7f03006c
			public const int HelpSettingsScreen = 2130903148;
			
			// aapt resource value: 0x7f03006d
			public const int HelpSubScreen = 2130903149;
			
			// aapt resource value: 0x7f03006e
			public const int InAppPurchaseScreen = 2130903150;
			
			// aapt resource value: 0x7f03006f
			public const int ItemDetails = 2130903151;
			
			// aapt resource value: 0x7f030070
			public const int LeaderboardCell = 2130903152;
			
			// aapt resource value: 0x7f030071
			public const int LeaderboardScreen = 2130903153;
			
			// aapt resource value: 0x7f030072
			public const int LoadingBar = 2130903154;
			
			// aapt resource value: 0x7f030073
			public const int LoginScreen = 2130903155;
			
			// aapt resource value: 0x7f030074
			public const int LogListItem = 2130903156;
			
			// aapt resource value: 0x7f030075
			public const int LogNutritionCategoryList = 2130903157;
			
			// aapt resource value: 0x7f030076
			public const int LogNutritionLogFoodScreen = 2130903158;
			
			// aapt resource value: 0x7f030077
			public const int LogNutritionMyLibraryScreen = 2130903159;
			
			// aapt resource value: 0x7f030078
			public const int LogNutritionQuickFoodItemListScreen = 2130903160;
			
			// aapt resource value: 0x7f030079
			public const int LogNutritionScreen = 2130903161;
			
			// aapt resource value: 0x7f03007a
			public const int LogSleepScreen = 2130903162;
			
			// aapt resource value: 0x7f03007b
			public const int LogWorkoutScreen = 2130903163;
			
			// aapt resource value: 0x7f03007c
			public const int Main = 2130903164;
			
			// aapt resource value: 0x7f03007d
			public const int MapViewScreen = 2130903165;
			
			// aapt resource value: 0x7f03007e
			public const int MemoryUsageScreen = 2130903166;
			
			// aapt resource value: 0x7f03007f
			public const int MessagesActionBar = 2130903167;
			
			// aapt resource value: 0x7f030080
			public const int MessagesConversationCell = 2130903168;
			
			// aapt resource value: 0x7f030081
			public const int MessagesConversationScreen = 2130903169;
			
			// aapt resource value: 0x7f030082
			public const int MessagesMainScreenCell = 2130903170;
			
			// aapt resource value: 0x7f030083
			public const int MessagesNewMessageCell = 2130903171;
			
			// aapt resource value: 0x7f030084
			public const int MessagesNewMessageScreen = 2130903172;
			
			// aapt resource value: 0x7f030085
			public const int MessagesScreen = 2130903173;
			
			// aapt resource value: 0x7f030086
			public const int MessageToDeviceTestScreen = 2130903174;
			
			// aapt resource value: 0x7f030087
			public const int MoonSunHeaderView = 2130903175;
			
			// aapt resource value: 0x7f030088
			public const int mr_media_route_chooser_dialog = 2130903176;
			
			// aapt resource value: 0x7f030089
			public const int mr_media_route_controller_dialog = 2130903177;
			
			// aapt resource value: 0x7f03008a
			public const int mr_media_route_list_item = 2130903178;
			
			// aapt resource value: 0x7f03008b
			public const int MultiTaskingScreen = 2130903179;
			
			// aapt resource value: 0x7f03008c
			public const int MusicPlaylistScreen = 2130903180;
			
			// aapt resource value: 0x7f03008d
			public const int MyInfoWindow = 2130903181;
			
			// aapt resource value: 0x7f03008e
			public const int NavDrawerFragment = 2130903182;
			
			// aapt resource value: 0x7f03008f
			public const int NavigationDrawer = 2130903183;
			
			// aapt resource value: 0x7f030090
			public const int NavigationListItem = 2130903184;
			
			// aapt resource value: 0x7f030091
			public const int NotificationBellView = 2130903185;
			
			// aapt resource value: 0x7f030092
			public const int NotificationDrawerFragment = 2130903186;
			
			// aapt resource value: 0x7f030093
			public const int NotificationItemView = 2130903187;
			
			// aapt resource value: 0x7f030094
			public const int NutritionFactsCell = 2130903188;
			
			// aapt resource value: 0x7f030095
			public const int NutritionFactsScreen = 2130903189;
			
			// aapt resource value: 0x7f030096
			public const int PersistantStoreScreen = 2130903190;
			
			// aapt resource value: 0x7f030097
			public const int ProtoDefault = 2130903191;
			
			// aapt resource value: 0x7f030098
			public const int PushNotesScreen = 2130903192;
			
			// aapt resource value: 0x7f030099
			public const int QuickFoodCategoryListViewItem = 2130903193;
			
			// aapt resource value: 0x7f03009a
			public const int QuickFoodListItem = 2130903194;
			
			// aapt resource value: 0x7f03009b
			public const int RegistrationScreen = 2130903195;
			
			// aapt resource value: 0x7f03009c
			public const int RegistrationScreenTwo = 2130903196;
			
			// aapt resource value: 0x7f03009d
			public const int RestApi = 2130903197;
			
			// aapt resource value: 0x7f03009e
			public const int SearchFoodActionBar = 2130903198;
			
			// aapt resource value: 0x7f03009f
			public const int SearchForItemsCell = 2130903199;
			
			// aapt resource value: 0x7f0300a0
			public const int SettingsListItem = 2130903200;
			
			// aapt resource value: 0x7f0300a1
			public const int SettingsSwitchItem = 2130903201;
			
			// aapt resource value: 0x7f0300a2
			public const int SimpleListItem = 2130903202;
			
			// aapt resource value: 0x7f0300a3
			public const int SimplePickerDialog = 2130903203;
			
			// aapt resource value: 0x7f0300a4
			public const int SimpleTextEntryDialog = 2130903204;
			
			// aapt resource value: 0x7f0300a5
			public const int SleepDashboardScreen = 2130903205;
			
			// aapt resource value: 0x7f0300a6
			public const int SleepSettingsScreen = 2130903206;
			
			// aapt resource value: 0x7f0300a7
			public const int SlideScreen = 2130903207;
			
			// aapt resource value: 0x7f0300a8
			public const int SoftKeyboard = 2130903208;
			
			// aapt resource value: 0x7f0300a9
			public const int StartupScreen = 2130903209;
			
			// aapt resource value: 0x7f0300aa
			public const int StartUpSignInScreen = 2130903210;
			
			// aapt resource value: 0x7f0300ab
			public const int StartupSlidesScreen = 2130903211;
			
			// aapt resource value: 0x7f0300ac
			public const int StartUpWelcomeScreen = 2130903212;
			
			// aapt resource value: 0x7f0300ad
			public const int StatsScreen = 2130903213;
			
			// aapt resource value: 0x7f0300ae
			public const int StatsSectionView = 2130903214;
			
			// aapt resource value: 0x7f0300af
			public const int StepsDashboardScreen = 2130903215;

			// aapt resource value: 0x7f0300b0
			public const int StreetViewScreen = 2130903216;

			// aapt resource value: 0x7f0300b1
			public const int support_simple_spinner_dropdown_item = 2130903217;
			
			// aapt resource value: 0x7f0300b2
			public const int SwipeGesturesFragment = 2130903218;
			
			// aapt resource value: 0x7f0300b3
			public const int SwipeGesturesScreen = 2130903219;
			
			// aapt resource value: 0x7f0300b4
			public const int SyncProgressBar = 2130903220;
			
			// aapt resource value: 0x7f0300b5
			public const int TextFieldListItem = 2130903221;
			
			// aapt resource value: 0x7f0300b6
			public const int TimeZonePickerDialog = 2130903222;
			
			// aapt resource value: 0x7f0300b7
			public const int TipsScreen = 2130903223;
			
			// aapt resource value: 0x7f0300b8
			public const int user_avatar_view = 2130903224;
			
			// aapt resource value: 0x7f0300b9
			public const int UserHistoryListViewItem = 2130903225;
			
			// aapt resource value: 0x7f0300ba
			public const int UserHistoryListViewItemEmpty = 2130903226;
			
			// aapt resource value: 0x7f0300bb
			public const int UserHistoryProfileHeader = 2130903227;
			
			// aapt resource value: 0x7f0300bc
			public const int UserHistoryScreen = 2130903228;
			
			// aapt resource value: 0x7f0300bd
			public const int UserProfileFriendsSummaryCell = 2130903229;
			
			// aapt resource value: 0x7f0300be
			public const int UserSettingsScreen = 2130903230;
			
			// aapt resource value: 0x7f0300bf
			public const int WakeUpWindowPickerDialog = 2130903231;
			
			// aapt resource value: 0x7f0300c0
			public const int WebViewScreen = 2130903232;
			
			// aapt resource value: 0x7f0300c1
			public const int WeightPickerDialog = 2130903233;
			
			// aapt resource value: 0x7f0300c2
			public const int zxingscanneractivitylayout = 2130903234;

			// aapt resource value: 0x7f0300c3
			public const int zxingscannerfragmentlayout = 2130903235;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Menu {
			// aapt resource value: 0x7f0f0000
			public const int CheckmarkMenu = 2131689472;
			
			// aapt resource value: 0x7f0f0001
			public const int ProtoListMenu = 2131689473;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public class Raw {
			// aapt resource value: 0x7f070000
			public const int gtm_analytics = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int fenrevio_wear = 2131165185;
			
			static Raw() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw() {
			}
		}
	}
}
#pragma warning restore 1591
