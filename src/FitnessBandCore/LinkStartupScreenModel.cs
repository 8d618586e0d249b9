/*
 * Builds the ordered list of onboarding screens for the Link band in the base class's
 * startupScreensDefinitions. Two intro screens come first. A searching screen follows only when no
 * band is connected yet, then a connected screen, and postIntroIndex marks where the device
 * tutorial begins. The searching screen starts a scan and registers message listeners keyed by the
 * screen object. A connection advances to the next screen, while an abort or cancel shows a
 * message and jumps to goal registration. The last screen restarts MainActivity as a fresh task.
 */
using System;
using Android.App;
using Android.Content;
using FitnessBandAndroid;
using bellalio;

namespace FitnessBandCore
{
  public class LinkStartupScreenModel : StartupScreenModel
  {
    public LinkStartupScreenModel()
    {
      StartupScreenDef screenObj0 = new StartupScreenDef ();
      screenObj0.backgroundImgResID = Resource.Drawable.link_splash_screen_1;
      screenObj0.NextBtnTapped = AdvanceToNextScreen;
      screenObj0.titleLabelText = Vernacular.Catalog.GetString("WEAR IT YOUR WAY");
      screenObj0.infoLabelText = Vernacular.Catalog.GetString("Slip the Link in your pocket, or wear it with a wristband or clip.  When using the band, make sure the squares align and the lights show through the window.");
      screenObj0.appendLabelText = Vernacular.Catalog.GetString("*Clip sold separately");
      startupScreensDefinitions.Add (screenObj0);

      StartupScreenDef screenObj1 = new StartupScreenDef ();
      screenObj1.backgroundImgResID = Resource.Drawable.link_splash_screen_2;
      screenObj1.NextBtnTapped = AdvanceToNextScreen;
      screenObj1.titleLabelText = Vernacular.Catalog.GetString("PAIR UP");
      screenObj1.infoLabelText = Vernacular.Catalog.GetString("Make sure Bluetooth is turned on in your phone settings. Power on your Link by firmly pressing the square button once.");
      startupScreensDefinitions.Add (screenObj1);

      string connectLaterMessage = Vernacular.Catalog.GetString("You may connect with your iFit Link device later by refreshing your data on the main dashboard screen", "message to the user explaining how to connect with their device later");

      StartupScreenDef screenObj2 = new StartupScreenDef ();
      screenObj2.backgroundImgResID = Resource.Drawable.splash_4;
      // Removes only the connected and aborted listeners. The Bluetooth-on listener is left for
      // its own one-shot removal or for CustomTeardown. Because this is also the Next handler,
      // Next on the searching screen does not call AdvanceToNextScreen itself.
      Action<StartupScreen> unregisterAction = (screen) => {
        //Disable the device status listeners so these messages don't 
        //mess with the main app
        MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTED");
        MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTION_ABORTED");
      };
      // Leaves the search without a device: it drops the listeners so a later connect message
      // cannot also advance, shows the connect-later message, and swaps in goal registration for a
      // "link" device. If the host is not a NavigationDrawerActivity, only the message appears.
      Action<StartupScreen> cancelAction = (screen) => {
        unregisterAction(screen);
        screen.ShowMessage(connectLaterMessage);
        GoalRegistrationSlidersScreen fragment = new GoalRegistrationSlidersScreen();
        fragment.DeviceType = "link";

        if(screen.Activity is NavigationDrawerActivity)
          (screen.Activity as NavigationDrawerActivity).SetMainFragment(fragment, false, true);
      };
      screenObj2.CancelBtnTapped = cancelAction;
      screenObj2.NextBtnTapped = unregisterAction;
      // Marks setup as completed before scanning, so the flag is set even if the user cancels the
      // search.
      screenObj2.CustomSetup = (screen) => {
        SyncingLayer.Instance.hasCompletedSetup = true;
        screen.BusinessLayer.FitnessBandConnection.StartScan(); 
        //Promote the next screen when the device connects (basically stop explaining what's going on and let's the connection happen)
        MessageManager.AddListener(screen, (obj) => {
          // Unregisters before advancing so that a second connected message cannot push past the
          // connected screen.
          unregisterAction(screen);
          AdvanceToNextScreen(screen); 
        }, "BLE_DEVICE_CONNECTED");

        //Move on without the device if the connection was aborted
        MessageManager.AddListener(screen, (obj) => {
          // Removes this listener before cancelling; cancelAction removes it again through
          // unregisterAction.
          MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTION_ABORTED");
          cancelAction(screen); 
        }, "BLE_DEVICE_CONNECTION_ABORTED");

        //If the user turns on Bluetooth, connect to the fitness band automatically
        MessageManager.AddListener(screen, (a)=>{
          // One-shot: only the first Bluetooth-on message can trigger a scan.
          MessageManager.RemoveListener(screen, "BLUETOOTH_TURNED_ON");
          try{
            // Scans only when the band is neither connected nor connecting, so an attempt already
            // under way is not restarted; a NullReferenceException from these calls is caught and
            // ignored.
            if(!screen.BusinessLayer.FitnessBandConnection.IsConnected() && !screen.BusinessLayer.FitnessBandConnection.IsConnecting())
            {
              screen.BusinessLayer.FitnessBandConnection.StartScan();
            }
          }
          catch(NullReferenceException){}
        }, "BLUETOOTH_TURNED_ON");
      };

      // Removes all three listeners when the screen is torn down, including any that
      // unregisterAction left behind.
      screenObj2.CustomTeardown = (screen) => {
        MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTED");
        MessageManager.RemoveListener(screen, "BLE_DEVICE_CONNECTION_ABORTED");
        MessageManager.RemoveListener(screen, "BLUETOOTH_TURNED_ON");
      };
      screenObj2.largeNextBtnHidden = true;
      screenObj2.largeCancelBtnHidden = false;
      screenObj2.progressIndicatorHidden = false;
      screenObj2.titleLabelText = Vernacular.Catalog.GetString("SEARCHING FOR YOUR LINK");
      screenObj2.infoLabelText = Vernacular.Catalog.GetString("Hang in there... we're looking for your Link.");
      // Checked once while the model is built: with a band already connected, PAIR UP leads
      // straight to the connected screen.
      if(!SyncingLayer.Instance.IsFitnessBandConnected())
        startupScreensDefinitions.Add(screenObj2);


      StartupScreenDef screenObj3 = new StartupScreenDef ();
      screenObj3.backgroundImgResID = Resource.Drawable.splash_4;
      // Next replaces the main fragment with goal registration instead of advancing, so the
      // screens after this one are not reached through this button.
      screenObj3.NextBtnTapped = (screen) => {
        GoalRegistrationSlidersScreen fragment = new GoalRegistrationSlidersScreen();
        fragment.DeviceType = "link";
        if(screen.Activity is NavigationDrawerActivity)
          (screen.Activity as NavigationDrawerActivity).SetMainFragment(fragment, false, true);
      };
      screenObj3.titleLabelText = Vernacular.Catalog.GetString("VOILA!\nYOU'RE CONNECTED");
      startupScreensDefinitions.Add (screenObj3);


      // Index of the first tutorial screen: 4 when the searching screen was added, otherwise 3.
      postIntroIndex = startupScreensDefinitions.Count;


      StartupScreenDef screenObj4 = new StartupScreenDef ();
      screenObj4.backgroundImgResID = Resource.Drawable.link_splash_screen_3;
      screenObj4.NextBtnTapped = AdvanceToNextScreen;
      screenObj4.titleLabelText = Vernacular.Catalog.GetString("SEE YOUR GOALS");
      screenObj4.infoLabelText = Vernacular.Catalog.GetString("Firmly press the square button once to check your goal progression. Each light indicates 25% completion of your goal.");
      startupScreensDefinitions.Add (screenObj4);


      StartupScreenDef screenObj5 = new StartupScreenDef ();
      screenObj5.backgroundImgResID = Resource.Drawable.link_splash_screen_2;
      screenObj5.NextBtnTapped = AdvanceToNextScreen;
      screenObj5.titleLabelText = Vernacular.Catalog.GetString("VIEW BATTERY LIFE");
      screenObj5.infoLabelText = Vernacular.Catalog.GetString("Firmly double press the square button for battery life. Each light indicates 25% of your battery life.");
      startupScreensDefinitions.Add (screenObj5);


      StartupScreenDef screenObj6 = new StartupScreenDef ();
      screenObj6.backgroundImgResID = Resource.Drawable.link_splash_screen_2;
      screenObj6.NextBtnTapped = AdvanceToNextScreen;
      screenObj6.titleLabelText = Vernacular.Catalog.GetString("START A WORKOUT");
      screenObj6.infoLabelText = Vernacular.Catalog.GetString("Workout mode will automatically activate after five minutes of exercise. Triple press the square button to manually begin a workout. The lights will flash back and forth to confirm you're about to start.");
      startupScreensDefinitions.Add (screenObj6);


      StartupScreenDef screenObj8 = new StartupScreenDef ();
      screenObj8.backgroundImgResID = Resource.Drawable.vue_splash_screen_optional_dashboard_journey;
      screenObj8.NextBtnTapped = (screen) => {
        AdvanceToNextScreen (screen);
      };
      screenObj8.titleLabelText = Vernacular.Catalog.GetString("CLICK ANY OF THE 3\nROWS BELOW FOR STATS");
      startupScreensDefinitions.Add (screenObj8);

      StartupScreenDef screenObj9 = new StartupScreenDef ();
      screenObj9.backgroundImgResID = Resource.Drawable.vue_splash_screen_final;
      screenObj9.NextBtnTapped = (screen) => {
        // Final handling happens only for a NavigationDrawerActivity host: the back button is
        // re-enabled on MainActivity or else on a FitnessBandActivityWithDrawers, and the app's
        // shouldExit flag is set.
        if (screen.Activity is NavigationDrawerActivity) {
          if (screen.Activity is MainActivity)
            (screen.Activity as MainActivity).backButtonEnabled = true;
          else
            (screen.Activity as FitnessBandActivityWithDrawers).backButtonEnabled = true;
          ((FitnessBandApp)screen.Activity.Application).shouldExit = true;
          Intent intent = new Intent (screen.Activity, typeof(MainActivity));
          // ClearTask with NewTask empties the current task, so the new MainActivity is its only
          // activity and Back cannot return to these screens.
          intent.AddFlags (ActivityFlags.ClearTask | ActivityFlags.NewTask);
          screen.Activity.StartActivity (intent);

        }
      };
      screenObj9.titleLabelText = Vernacular.Catalog.GetString("TAP THE PEAR ICON\nTO LOG CALORIES");
      startupScreensDefinitions.Add (screenObj9);
    } 
  }
}
