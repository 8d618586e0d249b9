/*
 * Builds the settings menu. The constructor creates one command per entry, either a navigation to
 * a screen type through the fragment manager or an inline action. It wraps each command in a list
 * item model and hands the list to a SimpleListAdapter stored in Adapter, and ItemSelected
 * forwards a tapped position to that adapter. The Calibrate entry appears only when the syncing
 * layer is not in IsFitPro mode. A block of diagnostic entries is added only when
 * AboutScreenListViewModel.shouldShowDebug is true, so item positions depend on both flags.
 * Several actions change shared global state: preferences, FirmwareUpdater flags and the default
 * request URL.
 */
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using FitnessBandAndroid;
using Newtonsoft.Json;
using RestSharp;
using bellalio;
using System;
using Android.OS;
using Android.Bluetooth;

namespace FitnessBandCore
{
    public class SettingsScreenModel : ListScreenModel
    {
        /// <summary>
        /// Checked before each dialog is shown, so nothing is shown for a finishing activity. The
        /// checks cast it with "as Activity", so a context that is not an Activity makes them throw
        /// a NullReferenceException.
        /// </summary>
        private Context Context;
        /// <summary>
        /// Sent as the argument of the LOGOUT_CLEANUP_PRELOGIN message by both the sign-out action
        /// and the base URL change.
        /// </summary>
        public static readonly string UserInitiatedLogout = "user_initiated";
        private const bool SHOULD_SHOW_DEBUG_ALWAYS = false;
        private AutomatedConnectionTest test;

        public SettingsScreenModel(Context context, Android.Support.V4.App.FragmentManager manager, BusinessLayer businessLayer)
        {
            Context = context;

            // Each navigation entry pairs the shared fragment manager with the type of screen it
            // opens.
            Command UserSettingsCommand = new FragmentNavigationCommand(manager, typeof(UserSettingsScreen));
            Command AdvancedCommand = new FragmentNavigationCommand(manager, typeof(AdvancedSettingsScreen));
            Command SleepCommand = new FragmentNavigationCommand(manager, typeof(SleepSettingsScreen));
            Command GoalCommand = new FragmentNavigationCommand(manager, typeof(GoalSettingsScreen));
            Command CalibrateCommand = new FragmentNavigationCommand(manager, typeof(CalibrateSettingsScreen));
            Command HelpCommand = new FragmentNavigationCommand(manager, typeof(HelpSettingsScreen));

            // Picks the tutorial model from the stored connected-device type. Both duo shapes
            // share one model, and any other value, including null, falls to the Vue model.
            Command TutorialCommand = new ActionCommand(new Action(() =>
                {
                    StartupScreen s = new StartupScreen();

                    switch (CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE))
                    {
                        case "act":
                            s.MyModel = new ActStartupScreenModel();
                            break;
                        case "active":
                            s.MyModel = new ActiveStartupScreenModel();
                            break;
                        case "classic":
                            s.MyModel = new ClassicStartupScreenModel();
                            break;
                        case "duo_round":
                        case "duo_square":
                            s.MyModel = new DuoStartupScreenModel();
                            break;
                        case "link":
                            s.MyModel = new LinkStartupScreenModel();
                            break;
                        case "axis":
                            s.MyModel = new AxisStartupScreenModel();
                            break;
                        default:
                            s.MyModel = new VueStartupScreenModel();
                            break;
                    }

                    // Resets the model index to 0 before the fragment is shown. The context must
                    // be a NavigationDrawerActivity, because the fragment is handed to it through
                    // a cast.
                    s.MyModelIndex = 0;

                    ((NavigationDrawerActivity)Context).SetMainFragment(s, true, false);
                }));

            Command AboutCommand = new FragmentNavigationCommand(manager, typeof(AboutScreen));

            // Asks for confirmation first. Only Yes sends the logout cleanup message and clears
            // the static ShouldBackButtonBeAllowed flag; No does nothing.
            Command LogoutCommand = new ActionCommand(new Action(() =>
                {
                    AlertDialog.Builder dialog = new AlertDialog.Builder(context);
                    dialog.SetMessage(Vernacular.Catalog.GetString("Are you sure you want to sign out?"));
                    dialog.SetNegativeButton(Vernacular.Catalog.GetString("No"), delegate { });
                    dialog.SetPositiveButton(Vernacular.Catalog.GetString("Yes"), delegate
                        {
                            MessageManager.SendMessage("LOGOUT_CLEANUP_PRELOGIN", UserInitiatedLogout);
                            BaseFitnessBandActivity.ShouldBackButtonBeAllowed = false;
                        });
                    // Skips showing the dialog when the activity is already finishing.
                    if (Context != null && !(Context as Activity).IsFinishing)
                        dialog.Create().Show();
                }));

            // Toasts before and after loading demo data. The completion toast goes through
            // RunOnUiThread, so it works on whatever thread PutDummyDataInDatabase runs its
            // callback.
            Command PutDemoDataCommand = new ActionCommand(new Action(() =>
                {
                    ((Activity)context).RunOnUiThread(new Action(() =>
                        {
                            Toast.MakeText(context, Vernacular.Catalog.GetString("Loading demo data -- please wait"), ToastLength.Short).Show();
                        }));
                    businessLayer.PutDummyDataInDatabase(new Action(() =>
                        {
                            ((Activity)context).RunOnUiThread(new Action(() =>
                                {
                                    Toast.MakeText(context, Vernacular.Catalog.GetString("Done doing Demo Data"), ToastLength.Short).Show();
                                }));
                        }));
                }));
                
            Command DatabaseDebugCommand = new FragmentNavigationCommand(manager, typeof(DatabaseDebugScreen));
            Command DebugScreenCommand = new FragmentNavigationCommand(manager, typeof(DebugScreen));
            Command DeviceHistoryCommand = new FragmentNavigationCommand(manager, typeof(DeviceHistoryInfoScreen));
            Command DeviceSettingsHistoryCommand = new FragmentNavigationCommand(manager, typeof(DeviceSettingsHistoryScreen));
            // Opens a dialog prefilled with the current DefaultFenrevioUrl. A null result changes
            // nothing. Any non-null string, even an empty one, replaces the static URL and sends
            // the same logout message as Sign Out, so the user signs in again against the new
            // address.
            Command ChangeBaseUrlCommand = new ActionCommand(new Action(() =>
                {
                    SimpleTextEntryDialog dialog = new SimpleTextEntryDialog(
                        Vernacular.Catalog.GetString("Change Base URL (You Will Be Signed Out)"), 
                        "required", 
                        BaseRestRequest.DefaultFenrevioUrl, 
                        new Action<string>((newBaseUrl) => {
                        if (newBaseUrl != null)
                        {
                            BaseRestRequest.DefaultFenrevioUrl = newBaseUrl;
                            MessageManager.SendMessage("LOGOUT_CLEANUP_PRELOGIN", SettingsScreenModel.UserInitiatedLogout);
                        }
                    }));

                    if (Context != null && !(Context as Activity).IsFinishing)
                        dialog.Show(manager, "change_base_url_dialog");
                }));
            Command DeviceValuesSetLogCommand = new FragmentNavigationCommand(manager, typeof(DeviceValuesSetLogScreen));
            // Reads the battery level once, while the dialog is built. The cast to
            // FitnessBandCommunicator throws an InvalidCastException if the connection is any
            // other type.
            Command CheckBatteryPercentCommand = new ActionCommand(new Action(() =>
                {
                    AlertDialog.Builder dialog = new AlertDialog.Builder(context);
                    dialog.SetTitle(Vernacular.Catalog.GetString("Device Battery Percent"));
                    dialog.SetMessage(Vernacular.Catalog.GetString("Battery is at ") + ((FitnessBandCommunicator)businessLayer.FitnessBandConnection).GetBatteryLevel() + "%");
                    dialog.SetNegativeButton(Vernacular.Catalog.GetString("Okay"), delegate { });
                    if (Context != null && !(Context as Activity).IsFinishing)
                        dialog.Create().Show();
                }));
            // Copies the log files and the database to an accessible directory, then toasts. The
            // copy results are not checked, so the toast appears either way.
            Command ExportAppDataCommand = new ActionCommand(new Action(() =>
                {
                    CalvoVexFileUtil.CopyOldLogFilesToAccessibleDir();
                    CalvoVexFileUtil.CopyOldDatabaseToAccessibleDir();
                    Toast.MakeText(context, Vernacular.Catalog.GetString("App Data Exported. See SD Card.", "presented to a user after selecting the app data export debug option"), ToastLength.Long).Show();
                }));
            // Copies the log files before emailing them. Only a false return from EmailLogFiles
            // shows the failure toast. This entry needs a signed-in user, because it reads
            // UserSession.User.UserName.
            Command SendDataToDevsCommand = new ActionCommand(new Action(() =>
                {
                    CalvoVexFileUtil.CopyOldLogFilesToAccessibleDir();

                    bool success = CalvoVexFileUtil.EmailLogFiles(((Activity)context), businessLayer.UserSession.User.UserName);
                    if (!success)
                        Toast.MakeText(context, Vernacular.Catalog.GetString("Failed to zip files."), ToastLength.Long).Show();
                }));
            // Sends an erase request to the band with a null argument, and no confirmation step
            // comes first.
            Command DeleteDataCommand = new ActionCommand(new Action(() =>
                {
                    ((FitnessBandCommunicator)businessLayer.FitnessBandConnection).RequestEraseData(null);
                }));

            // Flips the stored preference and reports the new state. For example, a stored false
            // becomes true, and the toast reads ON.
            ActionCommand ToggleShowDebugSyncStep = new ActionCommand(new Action(() =>
                {
                    bool isShowing = !CrossPrefs.getBool(PrefConsts.SHOW_DEBUG_SYNC_STEP);
                    CrossPrefs.putBool(PrefConsts.SHOW_DEBUG_SYNC_STEP, isShowing);
                    Toast.MakeText(context, string.Format("Show debug sync step toggled {0}", isShowing ? "ON" : "OFF"), ToastLength.Long).Show();
                }));

            // This toggle and the next change static FirmwareUpdater properties rather than
            // preferences, unlike the debug sync step and firmware test toggles.
            ActionCommand ToggleAlwaysUpdate = new ActionCommand(new Action(() =>
                {
                    FirmwareUpdater.ForceUpdate = !FirmwareUpdater.ForceUpdate;
                    Toast.MakeText(context, string.Format("Always update is now {0}", FirmwareUpdater.ForceUpdate ? "ON" : "OFF"), ToastLength.Long).Show();
                }));

            ActionCommand ToggleAlwaysUpdateWithPulseOn = new ActionCommand(new Action(() =>
                {
                    FirmwareUpdater.ForcePulseOnUpdate = !FirmwareUpdater.ForcePulseOnUpdate;
                    Toast.MakeText(context, string.Format("Always update pulse on is now {0}", FirmwareUpdater.ForcePulseOnUpdate ? "ON" : "OFF"), ToastLength.Long).Show();
                }));

            Command GenSleepCommand = new ActionCommand(new Action(() =>
                {
                    businessLayer.GenerateFakeSleepItems();
                }));

            Command AutomatedTCCommand = new ActionCommand(new Action(() => 
                {
                    AutomatedConnectionTestDialog dialog = new AutomatedConnectionTestDialog();
                    if (Context != null && !(Context as Activity).IsFinishing)
                        dialog.Show(manager, "automated_connection_test");
                }));

            // The toast uses !curr, the value just written, not the value read.
            ActionCommand ToggleNewFirmwareTest = new ActionCommand(new Action(() =>
                {
                    bool curr = CrossPrefs.getBool(PrefConsts.TEST_NEW_FIRMWARE);
                    CrossPrefs.putBool(PrefConsts.TEST_NEW_FIRMWARE, !curr);
                    Toast.MakeText(context, string.Format("Testing new firmware is now {0}", !curr ? "ON" : "OFF"), ToastLength.Long).Show();
                }));

            Command TestBluetoothCommand = new FragmentNavigationCommand(manager, typeof(BluetoothTestScreen));
            Command TestMessagesCommand = new FragmentNavigationCommand(manager, typeof(MessageToDeviceTestScreen));

            // Items are handed to the adapter in the order they are added. With Calibrate present,
            // Help is the sixth item; without it, Help is the fifth.
            List<SimpleListItemModel> items = new List<SimpleListItemModel>();
            items.Add(new SimpleListItemModel(Resource.Drawable.user, Vernacular.Catalog.GetString("User"), true, UserSettingsCommand));
            items.Add(new SimpleListItemModel(Resource.Drawable.advanced, Vernacular.Catalog.GetString("Advanced", string.Empty), true, AdvancedCommand));
            items.Add(new SimpleListItemModel(Resource.Drawable.sleep, Vernacular.Catalog.GetString("Sleep"), true, SleepCommand));
            items.Add(new SimpleListItemModel(Resource.Drawable.goal, Vernacular.Catalog.GetString("Goals", string.Empty), true, GoalCommand));
            if (CalibrateBandFromApp())
                items.Add(new SimpleListItemModel(Resource.Drawable.configure, Vernacular.Catalog.GetString("Calibrate"), true, CalibrateCommand));
            items.Add(new SimpleListItemModel(Resource.Drawable.help, Vernacular.Catalog.GetString("Help"), true, HelpCommand));
            items.Add(new SimpleListItemModel(Resource.Drawable.tutorial, Vernacular.Catalog.GetString("Show Tutorial"), true, TutorialCommand));
            items.Add(new SimpleListItemModel(Resource.Drawable.about, Vernacular.Catalog.GetString("About"), true, AboutCommand));
            items.Add(new SimpleListItemModel(Resource.Drawable.logout, Vernacular.Catalog.GetString("Sign Out"), false, LogoutCommand));

            // The debug entries are appended after Sign Out only if the static flag is true when
            // this constructor runs. Changing the flag later does not alter a model that already
            // exists.
            if (AboutScreenListViewModel.shouldShowDebug)
            {
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("DEMO DATA"), true, PutDemoDataCommand));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Database Debug"), false, DatabaseDebugCommand));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, "BLUETOOTH TEST", true, TestBluetoothCommand));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, "MESSAGE TEST", true, TestMessagesCommand));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Debug"), false, DebugScreenCommand));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Device Hist/Info"), false, DeviceHistoryCommand));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Device Values Set Logs"), false, DeviceValuesSetLogCommand));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Settings Sync Logs"), false, DeviceSettingsHistoryCommand));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Set Base Url"), false, ChangeBaseUrlCommand));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Device Battery Percent"), false, CheckBatteryPercentCommand));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Export App Data"), false, ExportAppDataCommand));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Send Data to Devs"), false, SendDataToDevsCommand));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Delete Device Data"), false, DeleteDataCommand));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Toggle Show Debug Sync Step"), false, ToggleShowDebugSyncStep));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Toggle Always Update"), false, ToggleAlwaysUpdate));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Toggle Always Update Pulse On"), false, ToggleAlwaysUpdateWithPulseOn));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Test New Firmware"), false, ToggleNewFirmwareTest));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Gen Sleep Jan2"), false, GenSleepCommand));
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Automated Connection Test"), false, AutomatedTCCommand));
                // Builds its navigation command inline rather than through a named local.
                items.Add(new SimpleListItemModel(Resource.Drawable.icon, Vernacular.Catalog.GetString("Main Menu"), true, new FragmentNavigationCommand(manager, typeof(MainMenuScreen))));
            }

            // Adapter belongs to ListScreenModel and is read by ListScreen.OnCreate, so it must be
            // assigned here before that fragment is created.
            Adapter = new SimpleListAdapter(context, items);
        }

        /// <summary>
        /// Delegates to the adapter set in the constructor. The cast fails if Adapter has been
        /// replaced by another adapter type.
        /// </summary>
        public override void ItemSelected(int position)
        {
            ((SimpleListAdapter)Adapter).ItemSelected(position);
        }

        /// <summary>
        /// True unless the SyncingLayer singleton reports IsFitPro. It is read once, while the item
        /// list is built.
        /// </summary>
        private bool CalibrateBandFromApp()
        {
            return !SyncingLayer.Instance.IsFitPro;
        }
    }
}
