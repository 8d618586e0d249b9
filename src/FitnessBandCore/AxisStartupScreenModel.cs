/*
 * Builds the ordered list of onboarding pages for the Axis HR band. The pages are a greeting,
 * pairing instructions, a Bluetooth search page, a connected page, and then a walkthrough of the
 * band's screens that ends by restarting the main activity. Each page is a StartupScreenDef with
 * its labels, image and button callbacks filled in, appended to startupScreensDefinitions, so list
 * order is display order. Most Next buttons call AdvanceToNextScreen. The search page instead
 * reacts to MessageManager listeners keyed by the screen, which CustomSetup adds and
 * CustomTeardown or a connection event removes.
 */
using System;
using System.Text;
using Vernacular;
using bellalio;
using FitnessBandAndroid;
using Android.Content;
using Android.Widget;
using Android.Graphics;

namespace FitnessBandCore
{
    public class AxisStartupScreenModel : StartupScreenModel
    {
        /// <summary>
        /// All pages are defined once here, so whether the search page is included depends on the
        /// band's connection state when this model is constructed.
        /// </summary>
        public AxisStartupScreenModel ()
        {
            // One variable is reused, but each page gets a fresh instance before its fields are
            // set, so definitions already added to the list are never altered.
            StartupScreenDef def;

            // Intro screen

            def = new StartupScreenDef ();
            def.backgroundImgResID = Resource.Drawable.launch_intro_new;
            def.NextBtnTapped = AdvanceToNextScreen;
            // The null-conditional chain passes null to the format call when there is no session,
            // user or first name.
            def.titleLabelText = Catalog.Format ("HI {0}", BusinessLayer.Instance.UserSession?.User?.FirstName?.ToUpper ());
            def.infoLabelText = Catalog.GetString("Ready to start your fitness journey?");
            startupScreensDefinitions.Add (def);
            // PAIR UP AND CONNECT

            def = new StartupScreenDef ();
            def.backgroundImgResID = Resource.Drawable.launch_before_plug_in_new;
            def.NextBtnTapped = AdvanceToNextScreen;
            def.titleLabelText = Catalog.GetString("PAIR UP");
            def.infoLabelText = Catalog.GetString("Make sure Bluetooth is turned on in your phone settings. The Bluetooth on your band should automatically connect.");
            startupScreensDefinitions.Add (def);
            // Connect to Band Device screen
            def = new StartupScreenDef();
            // Shown by cancelAction when the search is cancelled by the user or aborted by the
            // connector.
            string connectLaterMessage = Catalog.GetString(
                "You may connect with your Axis HR device later by refreshing your data on the main dashboard screen",
                "message to the user explaining how to connect with their device later");
            def.backgroundImgResID = Resource.Drawable.launch_before_plug_in_new;
            // Removes only the two connection listeners and leaves the Bluetooth-on listener to
            // remove itself or to CustomTeardown. It is also the Next handler, so leaving by Next
            // stops a later connect event from advancing again.
            Action<StartupScreen> unregisterAction = delegate(StartupScreen screen) {
                MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTED");
                MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTION_ABORTED");
            };
            // Serves both the Cancel button and the abort event. It detaches the connection
            // listeners first so a late connect event cannot advance a page that is being
            // replaced. It then tells the user how to connect later and jumps straight to goal
            // setup with DeviceType "axis". If the host activity is not a
            // NavigationDrawerActivity, only the message is shown.
            Action<StartupScreen> cancelAction = delegate(StartupScreen screen) {
                unregisterAction(screen);

                screen.ShowMessage(connectLaterMessage);

                // advance to the next screen and manually set its parent activity
                GoalRegistrationSlidersScreen goalRegistrationSlidersScreen = new GoalRegistrationSlidersScreen();
                goalRegistrationSlidersScreen.DeviceType = "axis";
                if (screen.Activity is FitnessBandAndroid.NavigationDrawerActivity) {
                    (screen.Activity as FitnessBandAndroid.NavigationDrawerActivity).SetMainFragment(goalRegistrationSlidersScreen);
                }
            };
            def.CancelBtnTapped = cancelAction;
            def.NextBtnTapped = unregisterAction;
            def.CustomSetup = (StartupScreen screen) => {
                // The flag is set, and a scan is started with a null argument, every time the
                // search page is set up.
                SyncingLayer.Instance.hasCompletedSetup = true;
                ((FitnessBandConnector)screen.BusinessLayer.FitnessBandConnection).StartScan(null);
                // Listeners are removed before advancing so one connection cannot advance the
                // walkthrough twice.
                MessageManager.AddListener(screen, (object obj) => {
                    unregisterAction(screen);
                    AdvanceToNextScreen(screen);
                }, "BLE_DEVICE_CONNECTED");
                // The abort listener removes itself first, so a repeated abort event cannot run
                // cancelAction a second time.
                MessageManager.AddListener(screen, (object obj) => {
                    MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTION_ABORTED");
                    cancelAction(screen);
                }, "BLE_DEVICE_CONNECTION_ABORTED");
                // When Bluetooth is switched on during the search, this listener removes itself so
                // it fires once. A new scan starts only if the connector is neither connected nor
                // connecting, and a NullReferenceException from these checks is caught and
                // ignored.
                MessageManager.AddListener (screen, (a) => {
                    MessageManager.RemoveListener (screen, "BLUETOOTH_TURNED_ON");
                    try {
                        if (!((FitnessBandConnector)screen.BusinessLayer.FitnessBandConnection).IsConnected () && !((FitnessBandConnector)screen.BusinessLayer.FitnessBandConnection).IsConnecting ()) {
                            ((FitnessBandConnector)screen.BusinessLayer.FitnessBandConnection).StartScan (null);
                        }
                    } catch(NullReferenceException) {
                    }
                }, "BLUETOOTH_TURNED_ON");
            };
            // Removes all three listeners, including the Bluetooth one when it never fired, so no
            // callback outlives the page.
            def.CustomTeardown = (StartupScreen screen) => {
                MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTED");
                MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTION_ABORTED");
                MessageManager.RemoveListener (screen, "BLUETOOTH_TURNED_ON");
            };
            // The big Next button is hidden while Cancel and a progress indicator show, so this
            // page is left only through Cancel, a connection event or an abort.
            def.largeNextBtnHidden = true;
            def.largeCancelBtnHidden = false;
            def.progressIndicatorHidden = false;
            def.titleLabelText = Catalog.GetString("SEARCHING FOR YOUR AXIS HR");
            def.infoLabelText = Catalog.GetString("Hang in there...we’re looking for your Axis HR.");
            // The callbacks above are built either way, but the search page is added only when no
            // band is connected at construction time.
            if(!SyncingLayer.Instance.IsFitnessBandConnected())
            {
				startupScreensDefinitions.Add (def);
            }

            // Welcome to Axis HR screen

            def = new StartupScreenDef ();
            def.backgroundImgResID = Resource.Drawable.launch_intro_new;
            // Next here replaces the main fragment with goal setup instead of calling
            // AdvanceToNextScreen, the same switch cancelAction makes but without its message.
            def.NextBtnTapped =
                delegate(StartupScreen screen) {
                    // advance to the next screen and manually set its parent activity
                        GoalRegistrationSlidersScreen goalRegistrationSlidersScreen = new GoalRegistrationSlidersScreen();
                        goalRegistrationSlidersScreen.DeviceType = "axis";
                        if (screen.Activity is FitnessBandAndroid.NavigationDrawerActivity) {
                            (screen.Activity as FitnessBandAndroid.NavigationDrawerActivity).SetMainFragment(goalRegistrationSlidersScreen);
                        }
                };
            def.titleLabelText = Catalog.GetString("VOILA!\nYOU'RE CONNECTED");
            startupScreensDefinitions.Add (def);

            // Records the index of the first walkthrough page. With no band connected the list
            // holds intro, pair, search and welcome, giving 4; with a band connected the search
            // page is skipped, giving 3.
            postIntroIndex = startupScreensDefinitions.Count;

            // Getting Started screen

            def = new StartupScreenDef ();
            def.backgroundImgResID = Resource.Drawable.launch_featurebandview_new;
            def.NextBtnTapped = AdvanceToNextScreen;
            def.titleLabelText = Catalog.GetString("GETTING STARTED");
            def.infoLabelText = Catalog.GetString("Using your Axis HR is simple. Just swipe left or right to navigate between different screens to stay on top of your stats.");
            // The two localized sentences are translated separately and joined with a blank line.
            def.infoLabelText += "\n\n";
            def.infoLabelText += Catalog.GetString("You can always double tap anywhere to return to the Time and Date screen.");
            startupScreensDefinitions.Add (def);

            // Know your screens

            def = new StartupScreenDef ();
            def.backgroundImgResID = Resource.Drawable.launch_know_your_screens_new;
            def.NextBtnTapped = AdvanceToNextScreen;
            def.titleLabelText = Catalog.GetString("KNOW YOUR SCREENS");
            def.infoLabelText = Catalog.GetString("Your Axis HR displays the default Time and Date screen, plus eight more screens.");
            // Points this page at a dedicated screen type rather than the default layout.
            def.specialScreenType = typeof(FitnessBandAndroid.AxisKnowScreensStartupScreen);
            startupScreensDefinitions.Add (def);

            // Step count screen

            def = new StartupScreenDef ();
            def.backgroundImgResID = Resource.Drawable.launch_screen_steps_new;
            def.NextBtnTapped = AdvanceToNextScreen;
            def.backgroundImgFitCenter = true;
            def.titleLabelText = Catalog.GetString("COUNT YOUR STEPS");
            def.infoLabelText = Catalog.GetString("Move your body! Quickly check your steps by swiping to the Total Steps screen. Tap the menu on the right to see how far you've progressed in your daily step goal.");
            startupScreensDefinitions.Add (def);

            // Sleep tracking screen

            def = new StartupScreenDef ();
            def.backgroundImgResID = Resource.Drawable.launch_screen_sleep_new;
            def.NextBtnTapped = AdvanceToNextScreen;
            def.backgroundImgFitCenter = true;
            def.titleLabelText = Catalog.GetString("MONITOR YOUR SLEEP");
            def.infoLabelText = Catalog.GetString("Catch some Zzzs while your Axis HR automatically tracks your sleep. You can easily view all your nightly stats in the app.");
            startupScreensDefinitions.Add (def);

            // Heart rate screen

            def = new StartupScreenDef ();
            def.backgroundImgResID = Resource.Drawable.launch_screen_heart_rate_new;
            def.NextBtnTapped = AdvanceToNextScreen;
            def.backgroundImgFitCenter = true;
            def.titleLabelText = Catalog.GetString("VIEW YOUR HEART RATE");
            def.infoLabelText = Catalog.GetString("Your Axis HR tracks your heart rate all day long*. Simply swipe to the Heart Rate screen to see your heart rate. While you're working out, you'll get heart rate stats more frequently.");
            def.infoLabelText += "\n\n";
            def.infoLabelText += Catalog.GetString("*Learn more about heart rate tracking accuracy in your owner's manual.");
            startupScreensDefinitions.Add (def);

            // GPS workout screen

            def = new StartupScreenDef ();
            def.backgroundImgResID = Resource.Drawable.launch_screen_gpsworkout_new;
            def.NextBtnTapped = AdvanceToNextScreen;
            def.backgroundImgFitCenter = true;
            def.titleLabelText = Catalog.GetString("RECORD YOUR WORKOUTS");
            def.infoLabelText = Catalog.GetString("Your Axis HR will auto-detect and record workouts that exceed five minutes. If you prefer to manually record a workout, swipe to the Workout screen and tap play. When you're finished, press stop, and you're good to go.");
            startupScreensDefinitions.Add (def);

            // Nutrition screen

            def = new StartupScreenDef ();
            def.backgroundImgResID = Resource.Drawable.launch_screen_nutrition_new;
            def.NextBtnTapped = AdvanceToNextScreen;
            def.backgroundImgFitCenter = true;
            def.titleLabelText = Catalog.GetString("TRACK YOUR NUTRITION");
            def.infoLabelText = Catalog.GetString("Calorie counting is finally easy. Swipe to your Calories Consumed screen to view your intake for the day. Add or subtract in 50-calorie increments with the plus or minus signs. To save, don't touch your screen for three seconds.");
            def.specialScreenType = typeof(FitnessBandAndroid.AxisNutritionStartupScreen);
            startupScreensDefinitions.Add (def);

            // Dashboard Screen

            def = new StartupScreenDef ();
            def.backgroundImgResID = Resource.Drawable.launch_screen_dashboard_new;
            def.NextBtnTapped = AdvanceToNextScreen;
            def.backgroundImgFitCenter = true;
            def.titleLabelText = Catalog.GetString("HIT YOUR CALORIE GOALS");
            def.infoLabelText = Catalog.GetString("Your Net Calories Goal screen show how many calories you need to eat or burn to achieve your desired net calories.");
            def.specialScreenType = typeof(FitnessBandAndroid.AxisCalorieGoalStartupScreen);
            startupScreensDefinitions.Add (def);

            // Launch dashboard to explain visual cues

            def = new StartupScreenDef ();
            def.backgroundImgResID = Resource.Drawable.tf_app_screen;
            // Wraps AdvanceToNextScreen in a lambda, which behaves the same as the method group
            // used on the other pages.
            def.NextBtnTapped = (StartupScreen screen) => {
                AdvanceToNextScreen(screen);
            };
            def.titleLabelText = Catalog.GetString("CLICK ANY OF THE 4\nICONS FOR STATS");
            startupScreensDefinitions.Add (def);

            // Calorie logging visual cue

            def = new StartupScreenDef ();
            def.backgroundImgResID = Resource.Drawable.log_calories;
            // The final page acts only inside a NavigationDrawerActivity. It re-enables the back
            // button on the host, marks the app to exit, and starts MainActivity.
            def.NextBtnTapped = (StartupScreen screen) => {
                if (screen.Activity is FitnessBandAndroid.NavigationDrawerActivity) {
                    if (screen.Activity is FitnessBandAndroid.MainActivity) {
                        (screen.Activity as FitnessBandAndroid.MainActivity).backButtonEnabled = true;
                    } else {
                        (screen.Activity as FitnessBandAndroid.FitnessBandActivityWithDrawers).backButtonEnabled = true;
                    }
                    (screen.Activity.Application as FitnessBandAndroid.FitnessBandApp).shouldExit = true;
                    Intent intent = new Intent(screen.Activity, typeof(FitnessBandAndroid.MainActivity));
                    // NewTask together with ClearTask clears the existing task stack, so the
                    // onboarding activities are not left behind the new MainActivity.
                    intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                    screen.Activity.StartActivity(intent);
                }
            };
            def.titleLabelText = Catalog.GetString("TAP THE PEAR ICON\nTO LOG CALORIES");
            startupScreensDefinitions.Add (def);
        }
    }
}
