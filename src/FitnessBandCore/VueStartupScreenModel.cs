/*
 * Builds the Vue band's onboarding sequence in the base class's startupScreensDefinitions. Two
 * intro screens are followed by a searching screen, which is included only if no band is connected
 * at construction time, and then a connected screen. postIntroIndex records where the seven-screen
 * tutorial and closing part begins. While the searching screen is shown, listeners registered
 * under the screen object react to connect, abort and Bluetooth-on messages, and teardown removes
 * them. Finishing the last screen relaunches MainActivity in a cleared task.
 */
using System;
using Android.App;
using Android.Content;
using FitnessBandAndroid;
using bellalio;

namespace FitnessBandCore
{
  public class VueStartupScreenModel : StartupScreenModel
  {
    public VueStartupScreenModel()
    {
      StartupScreenDef screenObj0 = new StartupScreenDef ();
      screenObj0.backgroundImgResID = Resource.Drawable.vue_splash_screen_1;
      screenObj0.NextBtnTapped = AdvanceToNextScreen;
      screenObj0.titleLabelText = Vernacular.Catalog.GetString("WEAR IT YOUR WAY");
      screenObj0.infoLabelText = Vernacular.Catalog.GetString("Slip the Vue in your pocket, or wear it with a wristband or clip.  Make sure the square is closest to your body.");
      screenObj0.appendLabelText = Vernacular.Catalog.GetString("*Clip sold separately");
      startupScreensDefinitions.Add (screenObj0);

      StartupScreenDef screenObj1 = new StartupScreenDef ();
      screenObj1.backgroundImgResID = Resource.Drawable.vue_splash_screen_2;
      screenObj1.NextBtnTapped = AdvanceToNextScreen;
      screenObj1.titleLabelText = Vernacular.Catalog.GetString("PAIR UP");
      screenObj1.infoLabelText = Vernacular.Catalog.GetString("Make sure Bluetooth is turned on in your phone settings. Power on your Vue by lightly pressing the square on your touchscreen for five seconds.");
      startupScreensDefinitions.Add (screenObj1);

      // Computed once and captured by cancelAction, so every cancel shows the same localized text.
      string connectLaterMessage = Vernacular.Catalog.GetString("You may connect with your iFit Vue device later by refreshing your data on the main dashboard screen", "message to the user explaining how to connect with their device later");

      StartupScreenDef screenObj2 = new StartupScreenDef ();
      screenObj2.backgroundImgResID = Resource.Drawable.splash_2;
      // Removes the connected and aborted listeners but not the Bluetooth-on one. It also serves
      // as the searching screen's Next handler, which therefore does not advance by itself.
      Action<StartupScreen> unregisterAction = (screen) => {
        //Disable the device status listeners so these messages don't 
        //mess with the main app
        MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTED");
        MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTION_ABORTED");
      };
      // Abandons the search: listeners are dropped first so a late connect message cannot advance
      // the screen as well, the connect-later message is shown, and goal registration for a "vue"
      // device becomes the main fragment.
      Action<StartupScreen> cancelAction = (screen) => {
        unregisterAction(screen);
        screen.ShowMessage(connectLaterMessage);
        GoalRegistrationSlidersScreen fragment = new GoalRegistrationSlidersScreen();
        fragment.DeviceType = "vue";

        // Without a NavigationDrawerActivity host, no fragment change happens and the user stays
        // on the searching screen after the message.
        if(screen.Activity is NavigationDrawerActivity)
          (screen.Activity as NavigationDrawerActivity).SetMainFragment(fragment, false, true);
      };
      screenObj2.CancelBtnTapped = cancelAction;
      screenObj2.NextBtnTapped = unregisterAction;
      screenObj2.CustomSetup = (screen) => {
        // Set before the scan starts, so it holds whether the search succeeds or is cancelled.
        SyncingLayer.Instance.hasCompletedSetup = true;
        screen.BusinessLayer.FitnessBandConnection.StartScan(); 
        //Promote the next screen when the device connects (basically stop explaining what's going on and let's the connection happen)
        MessageManager.AddListener(screen, (obj) => {
          // Listeners are removed before advancing, so a repeated connected message cannot advance
          // twice.
          unregisterAction(screen);
          AdvanceToNextScreen(screen); 
        }, "BLE_DEVICE_CONNECTED");

        //Move on without the device if the connection was aborted
        MessageManager.AddListener(screen, (obj) => {
          // Removes itself before cancelling, so a repeated abort message does not rerun
          // cancelAction.
          MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTION_ABORTED");
          cancelAction(screen); 
        }, "BLE_DEVICE_CONNECTION_ABORTED");

        //If the user turns on Bluetooth, connect to the fitness band automatically
        MessageManager.AddListener(screen, (a)=>{
          // Self-removing, so later Bluetooth-on messages are ignored on this screen.
          MessageManager.RemoveListener(screen, "BLUETOOTH_TURNED_ON");
          try{
            // Skips the scan when a connection exists or is in progress, avoiding a second
            // attempt; NullReferenceException from these calls is swallowed.
            if(!screen.BusinessLayer.FitnessBandConnection.IsConnected() && !screen.BusinessLayer.FitnessBandConnection.IsConnecting())
            {
              screen.BusinessLayer.FitnessBandConnection.StartScan();
            }
          }
          catch(NullReferenceException){}
        }, "BLUETOOTH_TURNED_ON");
      };

      // Clears every listener this screen registered, whichever of them are still active.
      screenObj2.CustomTeardown = (screen) => {
        MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTED");
        MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTION_ABORTED");
        MessageManager.RemoveListener(screen, "BLUETOOTH_TURNED_ON");
      };
      screenObj2.largeNextBtnHidden = true;
      screenObj2.largeCancelBtnHidden = false;
      screenObj2.progressIndicatorHidden = false;
      screenObj2.titleLabelText = Vernacular.Catalog.GetString("SEARCHING FOR YOUR VUE");
      screenObj2.infoLabelText = Vernacular.Catalog.GetString("Hang in there...we’re looking for your Vue.");
      // Evaluated only when the model is constructed; a band that connects later does not change
      // the list.
      if(!SyncingLayer.Instance.IsFitnessBandConnected())
        startupScreensDefinitions.Add(screenObj2);


      StartupScreenDef screenObj3 = new StartupScreenDef ();
      screenObj3.backgroundImgResID = Resource.Drawable.splash_2;
      // Next jumps to goal registration rather than advancing, so the tutorial screens after
      // postIntroIndex are not reached from here by Next.
      screenObj3.NextBtnTapped = (screen) => {
        GoalRegistrationSlidersScreen fragment = new GoalRegistrationSlidersScreen();
        fragment.DeviceType = "vue";
        if(screen.Activity is NavigationDrawerActivity)
          (screen.Activity as NavigationDrawerActivity).SetMainFragment(fragment, false, true);
      };
      screenObj3.titleLabelText = Vernacular.Catalog.GetString("VOILA!\nYOU'RE CONNECTED");
      startupScreensDefinitions.Add (screenObj3);


      // Equals the number of screens added so far: 4 with the searching screen, 3 without, which
      // is the index of MAIN SCREENS.
      postIntroIndex = startupScreensDefinitions.Count;


      StartupScreenDef screenObj4 = new StartupScreenDef ();
      screenObj4.backgroundImgResID = Resource.Drawable.vue_splash_screen_3;
      screenObj4.NextBtnTapped = AdvanceToNextScreen;
      screenObj4.titleLabelText = Vernacular.Catalog.GetString("MAIN SCREENS");
      screenObj4.infoLabelText = Vernacular.Catalog.GetString("Gently tap the square once on your touchscreen to flip through the seven main screens. You’ll see a screen for Time and Date, Calories In, Calories Out, Net Calories, Steps, Miles, and Workout.");
      startupScreensDefinitions.Add (screenObj4);


      StartupScreenDef screenObj5 = new StartupScreenDef ();
      screenObj5.backgroundImgResID = Resource.Drawable.vue_splash_screen_4;
      screenObj5.NextBtnTapped = AdvanceToNextScreen;
      screenObj5.titleLabelText = Vernacular.Catalog.GetString("LOG CALORIES");
      screenObj5.infoLabelText = Vernacular.Catalog.GetString("On the Calories In screen, double tap the square to log calories. Single tap to increase in 50-calorie increments. Double tap again when complete. If you've accidentally passed your desired calorie increment, hold the square button for 5 seconds to return to your Calories In screen.");
      startupScreensDefinitions.Add (screenObj5);


      StartupScreenDef screenObj6 = new StartupScreenDef ();
      screenObj6.backgroundImgResID = Resource.Drawable.vue_splash_screen_5;
      screenObj6.NextBtnTapped = AdvanceToNextScreen;
      screenObj6.titleLabelText = Vernacular.Catalog.GetString("START A WORKOUT");
      screenObj6.infoLabelText = Vernacular.Catalog.GetString("Workout mode will automatically activate after five minutes of exercise. Double tap the square if you want to manually begin a workout. ");
      startupScreensDefinitions.Add (screenObj6);


      StartupScreenDef screenObj7 = new StartupScreenDef ();
      screenObj7.backgroundImgResID = Resource.Drawable.vue_splash_screen_6;
      screenObj7.NextBtnTapped = AdvanceToNextScreen;
      screenObj7.titleLabelText = Vernacular.Catalog.GetString("VIEW GOALS");
      screenObj7.infoLabelText = Vernacular.Catalog.GetString("Double tap the square to see your daily goals, single tap again for the percentage you’ve completed. This works for your Calories Out, Net Calories, Steps, and Miles.");
      startupScreensDefinitions.Add (screenObj7);

      StartupScreenDef screenObj8 = new StartupScreenDef ();
      screenObj8.backgroundImgResID = Resource.Drawable.vue_splash_screen_7;
      screenObj8.NextBtnTapped = AdvanceToNextScreen;
      screenObj8.titleLabelText = Vernacular.Catalog.GetString("BATTERY LIFE");
      screenObj8.infoLabelText = Vernacular.Catalog.GetString("On the Time and Date screen, double tap the square to view Battery Life.");
      startupScreensDefinitions.Add (screenObj8);

      StartupScreenDef screenObj9 = new StartupScreenDef ();
      screenObj9.backgroundImgResID = Resource.Drawable.vue_splash_screen_optional_dashboard_journey;
      // Same effect as passing AdvanceToNextScreen directly, as the earlier tutorial screens do.
      screenObj9.NextBtnTapped = (screen) => {
        AdvanceToNextScreen (screen);
      };
      screenObj9.titleLabelText = Vernacular.Catalog.GetString("CLICK ANY OF THE 3\nROWS BELOW FOR STATS");
      startupScreensDefinitions.Add (screenObj9);

      StartupScreenDef screenObj10 = new StartupScreenDef ();
      screenObj10.backgroundImgResID = Resource.Drawable.vue_splash_screen_final;
      screenObj10.NextBtnTapped = (screen) => {
        // Only a NavigationDrawerActivity host is handled: back is re-enabled on MainActivity or,
        // otherwise, on a FitnessBandActivityWithDrawers, and shouldExit is set on the app.
        if (screen.Activity is NavigationDrawerActivity) {
          if (screen.Activity is MainActivity)
            (screen.Activity as MainActivity).backButtonEnabled = true;
          else
            (screen.Activity as FitnessBandActivityWithDrawers).backButtonEnabled = true;
          ((FitnessBandApp)screen.Activity.Application).shouldExit = true;
          Intent intent = new Intent (screen.Activity, typeof(MainActivity));
          // ClearTask with NewTask starts MainActivity as the root of an emptied task, removing
          // the onboarding screens from the back stack.
          intent.AddFlags (ActivityFlags.ClearTask | ActivityFlags.NewTask);
          screen.Activity.StartActivity (intent);

        }
      };
      screenObj10.titleLabelText = Vernacular.Catalog.GetString("TAP THE PEAR ICON\nTO LOG CALORIES");
      startupScreensDefinitions.Add (screenObj10);
    } 
  }
}
