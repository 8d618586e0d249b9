// The onboarding pages for the Classic (StartupScreen pages; SetupDeviceScreen, the Settings tutorial
// and AdvancedStartupSettingsScreen start it): pairing, a Bluetooth search page, a connected page that
// leads to the goal sliders, then (from postIntroIndex, after the advanced settings step) the
// walkthrough that ends by restarting MainActivity. Built like the Vue/Link models; the tree has the
// Classic's pictures but not its tutorial texts, so its own pages carry titles only.
using System;
using Android.App;
using Android.Content;
using FitnessBandAndroid;
using bellalio;

namespace FitnessBandCore
{
  public class ClassicStartupScreenModel : StartupScreenModel
  {
    public ClassicStartupScreenModel()
    {
      StartupScreenDef pairDef = new StartupScreenDef ();
      // The pairing page has no custom setup; its Next button only moves on to the next page in
      // startupScreensDefinitions.
      pairDef.backgroundImgResID = Resource.Drawable.classic_device;
      pairDef.NextBtnTapped = AdvanceToNextScreen;
      pairDef.titleLabelText = Vernacular.Catalog.GetString("PAIR UP");
      startupScreensDefinitions.Add (pairDef);


      StartupScreenDef searchDef = new StartupScreenDef ();
      searchDef.backgroundImgResID = Resource.Drawable.classic_ble_search;
      // Drops only the connected and aborted listeners; the BLUETOOTH_TURNED_ON listener stays
      // until it fires once or CustomTeardown runs.
      Action<StartupScreen> unregisterAction = (screen) => {
        //Disable the device status listeners so these messages don't
        //mess with the main app
        MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTED");
        MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTION_ABORTED");
      };
      // Cancelling the search drops the device listeners and jumps straight to the goal sliders,
      // so the connected page is skipped.
      Action<StartupScreen> cancelAction = (screen) => {
        unregisterAction(screen);
        ShowGoalSliders(screen);
      };
      searchDef.CancelBtnTapped = cancelAction;
      // This Next handler only drops the listeners; it does not call AdvanceToNextScreen itself.
      searchDef.NextBtnTapped = unregisterAction;
      searchDef.CustomSetup = (screen) => {
        // The setup flag is set as soon as the search page is set up, before any device answers,
        // so it stays set even if the user cancels or the connection aborts.
        SyncingLayer.Instance.hasCompletedSetup = true;
        screen.BusinessLayer.FitnessBandConnection.StartScan();
        //Promote the next screen when the device connects
        MessageManager.AddListener(screen, (obj) => {
          // The listeners are dropped before advancing so a later BLE_DEVICE_CONNECTED message
          // cannot advance the pages a second time.
          unregisterAction(screen);
          AdvanceToNextScreen(screen);
        }, "BLE_DEVICE_CONNECTED");

        //Move on without the device if the connection was aborted
        MessageManager.AddListener(screen, (obj) => {
          // The aborted listener removes itself and then leaves through cancelAction, which also
          // drops the connected listener and opens the goal sliders.
          MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTION_ABORTED");
          cancelAction(screen);
        }, "BLE_DEVICE_CONNECTION_ABORTED");

        //If the user turns on Bluetooth, connect to the fitness band automatically
        MessageManager.AddListener(screen, (a)=>{
          // The Bluetooth listener removes itself first, so it reacts to one BLUETOOTH_TURNED_ON
          // message only.
          MessageManager.RemoveListener(screen, "BLUETOOTH_TURNED_ON");
          try{
            // A new scan starts only when the band is neither connected nor connecting, so a scan
            // already under way is not restarted; if the business layer or its connection is null,
            // the NullReferenceException is swallowed and nothing happens.
            if(!screen.BusinessLayer.FitnessBandConnection.IsConnected() && !screen.BusinessLayer.FitnessBandConnection.IsConnecting())
            {
              screen.BusinessLayer.FitnessBandConnection.StartScan();
            }
          }
          catch(NullReferenceException){}
        }, "BLUETOOTH_TURNED_ON");
      };
      // Teardown removes all three listeners, including the Bluetooth one that unregisterAction
      // leaves in place.
      searchDef.CustomTeardown = (screen) => {
        MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTED");
        MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTION_ABORTED");
        MessageManager.RemoveListener(screen, "BLUETOOTH_TURNED_ON");
      };
      // With the Next button hidden, this page moves on only through the connect message, the
      // abort message or Cancel, while the progress indicator shows.
      searchDef.largeNextBtnHidden = true;
      searchDef.largeCancelBtnHidden = false;
      searchDef.progressIndicatorHidden = false;
      searchDef.titleLabelText = Vernacular.Catalog.GetString("SEARCHING FOR YOUR CLASSIC");
      // The search page is added only if no band is connected when the model is built; otherwise
      // the pairing page leads straight to the connected page.
      if(!SyncingLayer.Instance.IsFitnessBandConnected())
        startupScreensDefinitions.Add(searchDef);


      StartupScreenDef connectedDef = new StartupScreenDef ();
      connectedDef.backgroundImgResID = Resource.Drawable.support_switch_device_congrats;
      connectedDef.NextBtnTapped = ShowGoalSliders;
      connectedDef.titleLabelText = Vernacular.Catalog.GetString("VOILA!\nYOU'RE CONNECTED");
      startupScreensDefinitions.Add (connectedDef);


      // The walkthrough starts right after the connected page: postIntroIndex is 3 when the search
      // page was added and 2 when it was not, so it is read from the list's count rather than
      // fixed.
      postIntroIndex = startupScreensDefinitions.Count;

      StartupScreenDef stepsDef = new StartupScreenDef ();
      stepsDef.backgroundImgResID = Resource.Drawable.classic_steps;
      stepsDef.NextBtnTapped = AdvanceToNextScreen;
      stepsDef.titleLabelText = Vernacular.Catalog.GetString("STEPS");
      startupScreensDefinitions.Add (stepsDef);

      StartupScreenDef stepsDialDef = new StartupScreenDef ();
      stepsDialDef.backgroundImgResID = Resource.Drawable.classic_steps_dial;
      stepsDialDef.NextBtnTapped = AdvanceToNextScreen;
      stepsDialDef.titleLabelText = Vernacular.Catalog.GetString("STEPS DIAL");
      startupScreensDefinitions.Add (stepsDialDef);

      StartupScreenDef caloriesInDef = new StartupScreenDef ();
      caloriesInDef.backgroundImgResID = Resource.Drawable.classic_calories_in;
      caloriesInDef.NextBtnTapped = AdvanceToNextScreen;
      caloriesInDef.titleLabelText = Vernacular.Catalog.GetString("CALORIES IN");
      startupScreensDefinitions.Add (caloriesInDef);

      StartupScreenDef netCaloriesDef = new StartupScreenDef ();
      netCaloriesDef.backgroundImgResID = Resource.Drawable.classic_net_calories;
      netCaloriesDef.NextBtnTapped = AdvanceToNextScreen;
      netCaloriesDef.titleLabelText = Vernacular.Catalog.GetString("NET CALORIES");
      startupScreensDefinitions.Add (netCaloriesDef);


      StartupScreenDef statsDef = new StartupScreenDef ();
      statsDef.backgroundImgResID = Resource.Drawable.vue_splash_screen_optional_dashboard_journey;
      statsDef.NextBtnTapped = AdvanceToNextScreen;
      statsDef.titleLabelText = Vernacular.Catalog.GetString("CLICK ANY OF THE 3\nROWS BELOW FOR STATS");
      startupScreensDefinitions.Add (statsDef);

      StartupScreenDef finalDef = new StartupScreenDef ();
      finalDef.backgroundImgResID = Resource.Drawable.vue_splash_screen_final;
      // This handler does something only when the host activity is a NavigationDrawerActivity; it
      // re-enables the back button, sets shouldExit on the app, and then starts MainActivity.
      finalDef.NextBtnTapped = (screen) => {
        if (screen.Activity is NavigationDrawerActivity) {
          if (screen.Activity is MainActivity)
            (screen.Activity as MainActivity).backButtonEnabled = true;
          else
            (screen.Activity as FitnessBandActivityWithDrawers).backButtonEnabled = true;
          ((FitnessBandApp)screen.Activity.Application).shouldExit = true;
          Intent intent = new Intent (screen.Activity, typeof(MainActivity));
          // ClearTask together with NewTask starts MainActivity in a fresh task, so the onboarding
          // activities are removed from the back stack.
          intent.AddFlags (ActivityFlags.ClearTask | ActivityFlags.NewTask);
          screen.Activity.StartActivity (intent);
        }
      };
      finalDef.titleLabelText = Vernacular.Catalog.GetString("TAP THE PEAR ICON\nTO LOG CALORIES");
      startupScreensDefinitions.Add (finalDef);
    }

    /// <summary>
    /// Opens the goal sliders set to the Classic device type as the main fragment; if the activity
    /// is not a NavigationDrawerActivity, nothing is shown.
    /// </summary>
    void ShowGoalSliders(StartupScreen screen)
    {
      GoalRegistrationSlidersScreen fragment = new GoalRegistrationSlidersScreen();
      fragment.DeviceType = PrefConsts.CLASSIC;
      if(screen.Activity is NavigationDrawerActivity)
        (screen.Activity as NavigationDrawerActivity).SetMainFragment(fragment, false, true);
    }
  }
}
