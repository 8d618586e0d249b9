/*
 * Builds the Duo's onboarding pages, in order, as StartupScreenDef entries in
 * startupScreensDefinitions. The pages are power-on and pairing instructions, a search page, a
 * congratulations page, and a tutorial run that ends by restarting MainActivity. The search page
 * is the only one with setup and teardown: it starts a scan and subscribes the screen to
 * MessageManager for the connected, aborted and Bluetooth-turned-on messages, and each way off
 * that page removes those listeners. Most buttons call AdvanceToNextScreen, but the
 * congratulations page and a failed search open the goal sliders for a "duo_round" device instead.
 */
using System;
using Android.App;
using bellalio;
using Android.Content;
using FitnessBandAndroid;
using Vernacular;
using FitnessBandCore;

namespace FitnessBandCore
{
    public class DuoStartupScreenModel : StartupScreenModel
    {
		public DuoStartupScreenModel()
		{
			// One StartupScreenDef variable is reused for every page. Each page is added to the
			// list before the variable gets a fresh instance, so later assignments never change a
			// page already added.
			StartupScreenDef screenDef = new StartupScreenDef ();
			
			screenDef.backgroundImgResID = Resource.Drawable.support_switch_duo_device_case;
			
			
			screenDef.NextBtnTapped = this.AdvanceToNextScreen;
			screenDef.titleLabelText = Catalog.GetString("TURN ON");
			screenDef.infoLabelText =  Catalog.GetString("With the digital face up, hold the top and bottom buttons on the left-hand side for two seconds.");
			
			
			
			this.startupScreensDefinitions.Add(screenDef);
			
			screenDef = new StartupScreenDef ();
			screenDef.backgroundImgResID = Resource.Drawable.support_switch_duo_device_hand;
			
			
			screenDef.NextBtnTapped = this.AdvanceToNextScreen;
			screenDef.titleLabelText = Catalog.GetString("PAIR UP");
			screenDef.infoLabelText =  Catalog.GetString("To sync, make sure Bluetooth is turned on in your phone settings. From either a blank screen or the Time and Date screen, hold the left top and bottom buttons to enter sync mode. The word “Sync” will appear, along with the pairing number of your Duo.");
			
			
			
			this.startupScreensDefinitions.Add(screenDef);
			
			screenDef = new StartupScreenDef ();
            // Captured by cancelAction. The user sees it whenever the search ends without a
            // connection, whether cancelled or aborted.
            string connectLaterMessage = Catalog.GetString("You may connect with your iFit Duo device later by refreshing your data on the main dashboard screen", "message to the user explaining how to connect with their device later");

            screenDef.backgroundImgResID = Resource.Drawable.support_switch_duo_device_search;
            // Removes only the connected and aborted listeners. The Bluetooth listener removes
            // itself when it fires, and CustomTeardown removes all three.
            System.Action<StartupScreen> unregisterAction = (screen) =>
            {
                MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTED");
                MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTION_ABORTED");
            };
            // Shared by the Cancel button and the aborted handler, so both ways out of a failed
            // search drop the listeners, show the connect-later message and move to the goal
            // sliders.
            System.Action<StartupScreen> cancelAction = (screen) =>
            {
                unregisterAction(screen);
                screen.ShowMessage(connectLaterMessage);

                var goalSlidersFragment = new GoalRegistrationSlidersScreen();
                goalSlidersFragment.DeviceType = "duo_round";
                // Navigation happens only when the host is a NavigationDrawerActivity. In any
                // other host the message still shows and the listeners are still removed, but the
                // screen stays where it is.
                if (screen.Activity is NavigationDrawerActivity)
                {
                    (screen.Activity as NavigationDrawerActivity).SetMainFragment(goalSlidersFragment, false, true);
                }
            };
            screenDef.CancelBtnTapped = cancelAction;

			// The large Next button is hidden on this page (see below), so this handler only drops
			// the listeners if it is ever called.
			screenDef.NextBtnTapped = unregisterAction;
            screenDef.CustomSetup = (screen) =>
            {
                // Marks setup as complete on the shared SyncingLayer before the scan starts, even
                // if the scan later fails.
                SyncingLayer.Instance.hasCompletedSetup = true;
                screen.BusinessLayer.FitnessBandConnection.StartScan();
                // On a connection the search listeners are removed before advancing, so the page
                // left behind keeps no handlers.
                Action<object> connected = (obj) =>
                {
                    unregisterAction(screen);
                    AdvanceToNextScreen(screen);
                };
                // Drops its own listener first, then runs the same path as the Cancel button.
                Action<object> aborted = (obj) =>
                {
                    MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTION_ABORTED");
                    cancelAction(screen);
                };
                MessageManager.AddListener(screen, connected, "BLE_DEVICE_CONNECTED");
                MessageManager.AddListener(screen, aborted, "BLE_DEVICE_CONNECTION_ABORTED");
				// Fires at most once per setup because it removes itself first. It restarts the
				// scan only when the band is neither connected nor connecting, so a scan already
				// in progress is not restarted. A NullReferenceException from the BusinessLayer or
				// connection chain is swallowed so it does not escape the message handler.
				MessageManager.AddListener(screen, (a) => { 
						MessageManager.RemoveListener(screen, "BLUETOOTH_TURNED_ON");
						try
						{
							if(!screen.BusinessLayer.FitnessBandConnection.IsConnected() && !screen.BusinessLayer.FitnessBandConnection.IsConnecting()) 
							{
								screen.BusinessLayer.FitnessBandConnection.StartScan();
							}
						}
						catch (NullReferenceException) {}
				}, "BLUETOOTH_TURNED_ON");
            };
            // Removes all three subscriptions, which also covers leaving the page by a route that
            // did not run the handlers above.
            screenDef.CustomTeardown = (screen) =>
            {
                MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTED");
                MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTION_ABORTED");
                MessageManager.RemoveListener(screen, "BLUETOOTH_TURNED_ON");
            };
            // Only Cancel and the progress indicator show while searching. Moving forward is left
            // to the connected message.
            screenDef.largeNextBtnHidden = true;
            screenDef.largeCancelBtnHidden = false;
            screenDef.progressIndicatorHidden = false;
			screenDef.titleLabelText = Catalog.GetString("SEARCHING FOR YOUR DUO");
			screenDef.infoLabelText =  Catalog.GetString("Hang in there...we’re looking for your Duo.");
			
			
			
			// Decided once, in the constructor. If a band is already connected at that moment, the
			// list goes from PAIR UP straight to the congratulations page.
			if(!SyncingLayer.Instance.IsFitnessBandConnected()) 
			{
				this.startupScreensDefinitions.Add(screenDef);
			}
			
			screenDef = new StartupScreenDef ();
			screenDef.backgroundImgResID = Resource.Drawable.support_switch_device_congrats;
			
			
			// Goes to the goal sliders rather than to the next page in the list.
			screenDef.NextBtnTapped = (screen) => 
			{
                var goalSlidersFragment = new GoalRegistrationSlidersScreen();
                goalSlidersFragment.DeviceType = "duo_round";
                if (screen.Activity is NavigationDrawerActivity)
                {
                    (screen.Activity as NavigationDrawerActivity).SetMainFragment(goalSlidersFragment, false, true);

                }
            };
			screenDef.titleLabelText = Catalog.GetString("VOILA!\nYOU'RE CONNECTED");
			
			
			
			this.startupScreensDefinitions.Add(screenDef);

            // Index the next page (MAIN SCREENS) will get. With no band connected, four pages come
            // first, so the value is 4. With a band connected the search page is skipped and it is
            // 3.
            this.postIntroIndex = this.startupScreensDefinitions.Count;



			screenDef = new StartupScreenDef ();
			screenDef.backgroundImgResID = Resource.Drawable.support_switch_duo_device_main_screen;
			
			
			screenDef.NextBtnTapped = this.AdvanceToNextScreen;
			screenDef.titleLabelText = Catalog.GetString("MAIN SCREENS");
			screenDef.infoLabelText =  Catalog.GetString("Press the bottom button to flip through the five main screens. The Duo will display your Net Calories, Calories In, Calories Out, Steps, and Distance.");
			
			
			
			this.startupScreensDefinitions.Add(screenDef);
			
			screenDef = new StartupScreenDef ();
			screenDef.backgroundImgResID = Resource.Drawable.support_switch_duo_device_log_calories;
			
			
			screenDef.NextBtnTapped = this.AdvanceToNextScreen;
			screenDef.titleLabelText = Catalog.GetString("LOG CALORIES");
			screenDef.infoLabelText =  Catalog.GetString("Press the top left button once to display the Time and Date screen, then hold for 3 seconds. Press the top left button again to log 50-calorie increments. When you’re done, press the bottom button once to confirm your calorie amount.");
			
			
			
			this.startupScreensDefinitions.Add(screenDef);
			
			screenDef = new StartupScreenDef ();
			screenDef.backgroundImgResID = Resource.Drawable.support_switch_duo_device_start_workout;
			
			
			screenDef.NextBtnTapped = this.AdvanceToNextScreen;
			screenDef.titleLabelText = Catalog.GetString("START A WORKOUT");
			screenDef.infoLabelText =  Catalog.GetString("Press the top left button once, then hold the bottom button for 3 seconds. Press the top button again to access the Workout screen. Next, press the bottom button to start a workout. ");
			
			
			
			this.startupScreensDefinitions.Add(screenDef);
			
			screenDef = new StartupScreenDef ();
			screenDef.backgroundImgResID = Resource.Drawable.support_switch_duo_device_battery_life;
			
			
			screenDef.NextBtnTapped = this.AdvanceToNextScreen;
			screenDef.titleLabelText = Catalog.GetString("BATTERY LIFE");
			screenDef.infoLabelText =  Catalog.GetString("To view your Duo’s battery life, press the top left button once to display the Time and Date screen. Then, double press the top left button.");
			
			
			
			this.startupScreensDefinitions.Add(screenDef);
			
			screenDef = new StartupScreenDef ();
			screenDef.backgroundImgResID = Resource.Drawable.support_switch_duo_device_cutout_custom2;
			
			
			// Same effect as passing AdvanceToNextScreen directly, as the pages above do.
			screenDef.NextBtnTapped = (screen) =>
			{
				this.AdvanceToNextScreen(screen);
			};
			screenDef.titleLabelText = Catalog.GetString("CLICK ANY OF THE 3\nROWS BELOW FOR STATS");
			
			
			
			this.startupScreensDefinitions.Add(screenDef);
			
			screenDef = new StartupScreenDef ();
			screenDef.backgroundImgResID = Resource.Drawable.support_switch_duo_device_cutout_custom1;
			
			
			// Last page. Inside a NavigationDrawerActivity it re-enables the back button, sets
			// shouldExit on the application, then starts MainActivity. In any other host the tap
			// does nothing.
			screenDef.NextBtnTapped = (screen) =>
			{
                if (screen.Activity is NavigationDrawerActivity)
                {
                    // MainActivity is tested first. Every other drawer host is cast to
                    // FitnessBandActivityWithDrawers.
                    if (screen.Activity is MainActivity)
                    {
                        (screen.Activity as MainActivity).backButtonEnabled = true;
                    }
                    else 
                    {
                        (screen.Activity as FitnessBandActivityWithDrawers).backButtonEnabled = true;
                    }
                    ((FitnessBandApp)screen.Activity.Application).shouldExit = true;
                    // Android clears the current task when ClearTask is combined with NewTask, so
                    // MainActivity starts in a fresh task and the onboarding screens are not left
                    // on the back stack.
                    var intent = new Intent(screen.Activity, typeof(MainActivity));
                    intent.AddFlags(ActivityFlags.ClearTask);
                    intent.AddFlags(ActivityFlags.NewTask);
                    screen.Activity.StartActivity(intent);
                }
			};
			screenDef.titleLabelText = Catalog.GetString("TAP THE PEAR ICON\nTO LOG CALORIES");
			
			
			
			this.startupScreensDefinitions.Add(screenDef);
			
		}
    }
}
