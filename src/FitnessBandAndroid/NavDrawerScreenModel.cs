/*
 * Builds the navigation drawer's button models, each pairing an icon and localized title with a
 * command built from an activity type and the given context. Six entries go into ButtonModels in
 * drawer order, while Settings and Help are kept in their own properties with null titles.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using Android.Util;
using bellalio;
using Vernacular;
using Android.Support.V4.App;

namespace FitnessBandAndroid
{
    public class NavDrawerScreenModel
    {
        /// <summary>
        /// Filled by the constructor in the order: Dashboard, Stats, Messages, Friends, News Feed,
        /// Leaderboard.
        /// </summary>
        public List<NavDrawerButtonModel> ButtonModels = new List<NavDrawerButtonModel>();

        public NavDrawerScreenModel(Context context,Android.Support.V4.App.FragmentManager manager, NavigationDrawerActivity navDrawer, FitnessBandCore.BusinessLayer businessLayer)
        {
            // Each command is built from an activity type and the context passed in.
            DrawerNavigationCommand mainNavigationCommand = new DrawerNavigationCommand(typeof(MainActivity),context);
            DrawerNavigationCommand statsNavigationCommand = new DrawerNavigationCommand(typeof(FitnessBandCore.StatsScreenActivity),context);
            DrawerNavigationCommand leaderboardNavigationCommand = new DrawerNavigationCommand(typeof(FitnessBandCore.LeaderboardScreenActivity),context);
            DrawerNavigationCommand communityNavigationCommand = new DrawerNavigationCommand(typeof(CommunityScreenActivity),context);
            DrawerNavigationCommand messagesNavigationCommand = new DrawerNavigationCommand(typeof(FitnessBandCore.MessagesScreenActivity),context);
            DrawerNavigationCommand friendsNavigationCommand = new DrawerNavigationCommand(typeof(FitnessBandCore.FriendsScreenActivity),context);
            DrawerNavigationCommand settingsNavigationCommand = new DrawerNavigationCommand(typeof(SettingsScreenActivity),context);
            DrawerNavigationCommand helpNavigationCommand = new DrawerNavigationCommand(typeof(HelpSettingsScreenActivity),context);
            // The order of the Add calls, not the order the commands are declared above, decides
            // the list order; the News Feed button uses communityNavigationCommand.
            ButtonModels.Add(new NavDrawerButtonModel(Resource.Drawable.icon_dashboard_reg,Catalog.GetString("Dashboard"),mainNavigationCommand));
            ButtonModels.Add(new NavDrawerButtonModel(Resource.Drawable.icon_stats_reg,Catalog.GetString("Stats"),statsNavigationCommand));
            ButtonModels.Add(new NavDrawerButtonModel(Resource.Drawable.icon_messages_reg,Catalog.GetString("Messages"),messagesNavigationCommand));
            ButtonModels.Add(new NavDrawerButtonModel(Resource.Drawable.icon_friends_reg,Catalog.GetString("Friends"),friendsNavigationCommand));
            ButtonModels.Add(new NavDrawerButtonModel(Resource.Drawable.icon_newsfeed_reg,Catalog.GetString("News Feed"),communityNavigationCommand));
            ButtonModels.Add(new NavDrawerButtonModel(Resource.Drawable.icon_leaderboard_reg,Catalog.GetString("Leaderboard"),leaderboardNavigationCommand));
            // Settings and Help stay out of ButtonModels and get null titles, unlike the listed
            // buttons.
            SettingsBtnModel = new NavDrawerButtonModel(Resource.Drawable.icon_settings_reg,null,settingsNavigationCommand);
            HelpBtnModel = new NavDrawerButtonModel(Resource.Drawable.icon_help_reg,null,helpNavigationCommand);
        }

        /// <summary>
        /// Assigned only in the constructor, though the setter is public.
        /// </summary>
        public NavDrawerButtonModel SettingsBtnModel { get; set;}

        public NavDrawerButtonModel HelpBtnModel { get; set;}
    }
}
