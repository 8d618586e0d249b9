/*
 * Holds navigation data for the app's menus. Navigation builds fresh arrays of NavItem pairs, each
 * a localized title and a screen identifier string, for the prototype list, the main menu and the
 * settings menu. PrototypeTitles projects the prototype list down to its titles. The file also
 * carries a set of message-name string constants and an extension method that sets an
 * unviewed-notification count on a screen from the main thread.
 */
using System;

namespace FitnessBandCore
{
    /// <summary>
    /// Each constant's value is the same text as its name.
    /// </summary>
    public class TrackMessageManagerConsts
    {
        public const string ON_OPEN_NOTIFICATIONS_DRAWER = "ON_OPEN_NOTIFICATIONS_DRAWER";
        public const string GO_TO_SCREEN = "GO_TO_SCREEN";
        public const string HARD_RESET_SCREEN = "HARD_RESET_SCREEN";
    }
    /// <summary>
    /// Only the static members do work; an instance carries no state.
    /// </summary>
    public class Navigation
    {
        public Navigation() { }

        /**
         * Default list of nav items to be used within development prototype screens.
         */
        public static NavItem[] PrototypeList() {
            // A new array and new NavItem objects are built on every call. Titles are looked up in
            // the catalog at that moment, so they follow the language current at call time.
            NavItem[] navItems = new NavItem[] {
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Date picker", null), 
                    "DtePickerScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Debugging", null), 
                    "DebuggingScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Soft keyboard", null), 
                    "SoftKeyboardScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Map view, GPS", null), 
                    "MapViewScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Web view - store", null), 
                    "WebViewScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Web view - live workout", null), 
                    "LiveWorkoutScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Street view", null), 
                    "StreetViewScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Bluetooth heartrate", null), 
                    "BluetoothScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Rest API calls", null), 
                    "RestApiScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Persistent store", null), 
                    "PersistantStoreScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Swipe gestures", null), 
                    "SwipeGesturesScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Charts", null),
                    "ChartsScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Google Analytics", null), 
                    "GoogleAnalyticsScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Facebook / Twitter", null), 
                    "FacebookTwitterScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Push notes", null), 
                    "PushNotesScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("In-app purchases", null), 
                    "InAppPurchaseScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Multi-tasking", null), 
                    "MultiTaskingScreen" 
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Music playlist", null), 
                    "MusicPlaylistScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Audio", null),
                    String.Empty // no target, just text
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Memory usage", null), 
                    "MemoryUsageScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Food Search", null), 
                    "FoodSearchScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Scan Barcode", null),
                    "BarcodeScannerScreen"
                )
            };

            return(navItems);
        }

        /**
         * Static nav items.
         */
        public static NavItem[] GetMainMenuNavItems() {
            // Three entries, rebuilt with freshly localized titles on each call.
            NavItem[] navItems = new NavItem[] {
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Home", null), 
                    "HomeScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Settings", null), 
                    "SettingsScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Prototype", null), 
                    "ProtoListScreen"
                )
            };

            return(navItems);
        }

        /**
         * Static nav items.
         */
        public static NavItem[] GetSettingsNavItems() {
            // Seven entries. The last uses "SignOut" as its screen value, unlike the others, which
            // end in "Screen".
            NavItem[] navItems = new NavItem[] {
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("User Settings", null),
                    "UserSettingsScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Advanced Settings", null),
                    "AdvancedSettingsScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Sleep Settings", null), 
                    "SleepSettingsScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Fitness Goals", null), 
                    "FitnessGoalsScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("Help", null), 
                    "HelpScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("About", null), 
                    "AboutScreen"
                ),
                new NavItem(
                    FitnessBandCore.Vernacular.Catalog.GetString("SignOut", null), 
                    "SignOut"
                )
            };

            return(navItems);
        }
        
        /**
         * Returns titles from prototype list.
         */
        public static String[] PrototypeTitles()
        {
            // Calling PrototypeList rebuilds and relocalizes the items. titles[i] lines up with
            // PrototypeList()[i], so a selected index maps back to that entry's screen.
            NavItem[] navItems = PrototypeList();
            String[] titles = new String[navItems.Length];
            for (int i=0; i<navItems.Length; i++) {
                titles[i] = navItems[i].title;
            }
            return(titles);
        }
    }

    public class NavItem
    {
        /// <summary>
        /// Public fields set once by the constructor. screen can be String.Empty for a text-only
        /// entry such as the Audio item.
        /// </summary>
        public String title;
        public String screen;

        public NavItem(String title, String screen) 
        {
            this.title = title;
            this.screen = screen;
        }

        public override String ToString()
        {
            // Returns only the title, so anything that shows items through ToString displays the
            // localized text.
            return(title);
        }
    }
    public static partial class INotificationScreenExtensions
    {
        /// <summary>
        /// Extension for any INotificationScreen that treats obj as a boxed int count. A null obj
        /// is ignored. Anything other than a boxed int fails the unboxing cast inside the delegate.
        /// </summary>
        public static void OnNewNotificationMessageImplementation(this INotificationScreen screen, object obj)
        {
            if (obj == null)
                return;
            (screen as bellalio.CrossScreen).RunOnMainThread(delegate
            {
                // Set inside RunOnMainThread, reached through the screen's CrossScreen type, so
                // the property change happens on the main thread.
                screen.UnviewedNotificationCount = (int)obj;
            });
        }
    }
}
