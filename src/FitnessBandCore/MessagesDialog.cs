/*
 * Shows Android alert dialogs and saves in-app question notifications about the band: connection
 * and sync failures, low battery, sleep mode, Bluetooth off, data erase and follow-up questions.
 * Most dialog methods do nothing unless the app is in the foreground, and they post their work to
 * the UI thread of the Activity held in context. Nested click-listener objects carry the pressed
 * button id back to private callbacks. These callbacks call the connector, the communicator or the
 * business layer. The question notifications are driven by shared preferences.
 * CreateNotificationEquipment writes the counter and timestamp that CreateMsgDialogQuestionsShow
 * later reads. A static flag stops the low-battery warning from repeating.
 */
using System;
using Android.Content;
using Android.App;
using Newtonsoft.Json;
using System.Collections.Generic;
using bellalio;
using Android.OS;
using FitnessBandAndroid;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.Text;
using Java.IO;
using Android.Text.Method;
using System.Text;
using Vernacular;


namespace FitnessBandCore
{
    public class MessagesDialog : IMesssagesDialog
    {
        private Context context;
        /// <summary>
        /// Android passes these DialogButtonType values as the `which` argument to click listeners,
        /// so the callbacks compare against them rather than against button positions.
        /// </summary>
        private readonly int PositiveButtonId;
        private readonly int NegativeButtonId;
        private readonly int NeutralButtonId;
        private BusinessLayer businessLayer;
        /// <summary>
        /// Static, so it is shared by every instance of this class. It holds false after a
        /// low-battery warning until a reading above 35 re-arms it.
        /// </summary>
        private static bool shouldShowBatteryWarning = true;

        public MessagesDialog(Context context, BusinessLayer businessLayer)
        {
            this.NegativeButtonId = (int)DialogButtonType.Negative;
            this.PositiveButtonId = (int)DialogButtonType.Positive;
            this.NeutralButtonId = (int)DialogButtonType.Neutral;
            this.context = context;
            this.businessLayer = businessLayer;
        }

        /// <summary>
        /// Each property read creates a new listener bound to this instance. Passing one to
        /// ShowDialog routes clicks to the matching private callback below.
        /// </summary>
        public object GetDeleteDeviceDataCallback
        {
            get
            {
                return new DeleteDeviceDataDialogClickListener (this);
            }
        }

        public object GetBleDeviceConnectionFailedCallback
        {
            get
            {
                return new BleDeviceConnectionFailedDialogClickListener (this);
            }
        }

        public object GetBleDeviceConnectionFailedCallbackSwitchedButtons
        {
            get
            {
                return new BleDeviceConnectionFailedDialogSwitchedButtonsClickListener (this);
            }
        }

        public object GetDeviceSyncFailedCallback
        {
            get
            {
                return new DeviceSyncFailedDialogClickListener (this);
            }
        }

        public object GetAlertViewCallback
        {
            get
            {
                return new AlertViewClickListener (this);
            }
        }

        /// <summary>
        /// Dialogs are dropped when there is no context or the Activity is finishing. Context is
        /// treated as an Activity here and in RunOnMainThread.
        /// </summary>
        private void ShowDialog(string title, string msg, string[] buttons, object callback, bool isCancelable)
        {
            if (context != null && !(context as Activity).IsFinishing)
            {
                CrossScreen.ShowDialog(context, title, msg, buttons, callback, isCancelable);
            }
        }

        private void RunOnMainThread(Action action)
        {
            (this.context as Activity).RunOnUiThread(action);
        }

        #region Block Action With Callback
        const bool _isSettingsTrue = true;
        const bool _isSettingsFalse = false;
        const bool _isHelpTrue = true;
        const bool _isHelpFalse = false;

        /// <summary>
        /// Set by the caller. AlertViewClickListener forwards the pressed button id here when it is
        /// set.
        /// </summary>
        public Action<int> OnButtonPressed
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Saves a one-time "issues or questions" notification once the equipment question has been
        /// asked and more than 10 minutes have passed since then.
        /// </summary>
        public void CreateMsgDialogQuestionsShow()
        {
            // Whole minutes since the Unix epoch in UTC, matching the unit stored under
            // CONTACT_US_FROM_HELP.
            int timeFromEpoch = (int)(DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMinutes;
            int firstBootMessages = CrossPrefs.getInt(PrefConsts.FIRST_BOOT_MESSAGES);
            // The counter must be 1, meaning the equipment questions were already created, and the
            // notification must not have been shown yet. For example, if the stored time is 1000,
            // a current time of 1011 gives 11 > 10 and the notification is created, while 1010
            // gives 10 and it is not.
            if (firstBootMessages == 1 &&
                !CrossPrefs.getBool(PrefConsts.SHOWN_CONTACT_US_FROM_HELP) &&
                CrossPrefs.contains(PrefConsts.CONTACT_US_FROM_HELP) &&
                (timeFromEpoch - CrossPrefs.getInt(PrefConsts.CONTACT_US_FROM_HELP)) > 10)
            {
                string title = Catalog.GetString("Issues or Questions");
                string msg = Catalog.GetString("Any issues or questions? You can visit our support site from the help menu.");
                // Marked as shown before the notification is saved, so later calls skip it.
                CrossPrefs.putBool(PrefConsts.SHOWN_CONTACT_US_FROM_HELP, true);
                SyncingLayer.Instance.CreateAndSaveNonWebNotification("ic_goal_workout_notification.png", title, msg, DateTime.Now.ToString(), false, false, true);
            }
        }

        /// <summary>
        /// Asks the wear-with-equipment and wear-with-outside-app questions once, on the first run
        /// of this flow.
        /// </summary>
        public void CreateNotificationEquipment()
        {
            // The whole flow is skipped when this device check is true, so the counter stays at 0.
            if (FitnessBandService.IsFenrevioAxis())
            {
                return;
            }

            int timeFromEpoch = (int)(DateTime.Now.ToUniversalTime()- new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMinutes;
            int firstBootMessages = CrossPrefs.getInt (PrefConsts.FIRST_BOOT_MESSAGES);
            if (firstBootMessages == 0)
           {
                string title = Catalog.GetString ("Question");
                string msg = FitnessBandService.ReplaceTextForProduct(Catalog.GetString("Will you wear iFit Device while using your iFit treadmill, bike, elliptical or strider?"));
				// Advancing the counter to 1 stops this branch from running again. The counter,
				// the reset flag and the minute timestamp together start the delay checked by
				// CreateMsgDialogQuestionsShow.
				CrossPrefs.putInt (PrefConsts.FIRST_BOOT_MESSAGES,1);
				CrossPrefs.putBool (PrefConsts.SHOWN_CONTACT_US_FROM_HELP, false);
                CrossPrefs.putInt(PrefConsts.CONTACT_US_FROM_HELP, timeFromEpoch);
                SyncingLayer.Instance.CreateAndSaveNonWebNotification("ic_goal_workout_notification.png", title, msg, DateTime.Now.ToString(), false, true, false);
                // The second question is saved right after the first, only on this first-run path.
                CreateNotificationOutsideApp ();
            }
        }

        /// <summary>
        /// Saves the outside-app question as a notification, with the same flag arguments as the
        /// equipment question.
        /// </summary>
        public void CreateNotificationOutsideApp()
        {

            string title = Catalog.GetString ("Another Question");
            string msg = FitnessBandService.ReplaceTextForProduct(Catalog.GetString("Will you wear iFit Device while using the iFit Outside GPS app?"));
            SyncingLayer.Instance.CreateAndSaveNonWebNotification("ic_goal_workout_notification.png", title, msg, DateTime.Now.ToString(),false,true,false); 

        }     
			
        public void MsgDialogBleDeviceConnectionFailedShow(DateTime lastEnterForeground, object obj)
        {
            // obj must be a Dictionary holding a string under "whyFailed" and an int under
            // "errorCode". Any other shape throws on the cast or the key lookup before anything is
            // shown.
            Dictionary<string, object> objectsPassedFromBLEAdapter = (Dictionary<string, object>)obj;
            string whyBLEConnectionFailed = (string)objectsPassedFromBLEAdapter["whyFailed"];
            int failureErrorCode = (int)objectsPassedFromBLEAdapter["errorCode"];

            // Failures within 5 seconds of the app entering the foreground are neither logged nor
            // shown.
            if ((DateTime.Now - lastEnterForeground).TotalSeconds > 5) {
                GAUtil.LogCrash ("BleDeviceConnectionFailed", whyBLEConnectionFailed);

                // No dialog is shown while a firmware update is in progress or while the app is in
                // the background.
                if (IsApplicationInForeground() && !FirmwareUpdater.InProgress) {
                    this.RunOnMainThread(delegate {
                        // The stored connected-device type picks the message text, the button
                        // labels and which callback handles the click.
                        if ("act".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
                        {
                            string title = string.Empty;
                            string message = Catalog.GetString("Uh-oh. Unable to connect with your Act.");
                            message += "\n\n";
                            message += Catalog.GetString ("1. Tap the button on the pod until you get the red light.");
                            message += "\n";
                            message += Catalog.GetString ("2. Press and hold the button on the pod for 3 seconds. The red light will flash 5 times turning sync on.");

                            string[] buttons = new string[] { Catalog.GetString("Retry"), Catalog.GetString("OK") };
                            this.ShowDialog (title, message, buttons, GetDeviceSyncFailedCallback, false);
                        }
                        else if ("vue".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
                        {
                            string title = string.Empty;
                            string message = Catalog.GetString("Uh-oh! We were unable to connect to your Vue.\n\n1.Charge your Vue if the battery is low.\n2.Turn your phone's Bluetooth off and on again.\n\n");
                            string[] buttons = new string[] { Catalog.GetString("Try Again"), Catalog.GetString("Cancel") };
                            this.ShowDialog(title, message, buttons, GetBleDeviceConnectionFailedCallback, false);
                        }
                        else if ("link".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
                        {
                            string title = string.Empty;
                            string message = Catalog.GetString("Uh-oh! We were unable to connect to your Link.\n\n1.Charge your Link if the battery is low.\n2.Turn your phone's Bluetooth off and on again.\n\n");
                            string[] buttons = new string[] { Catalog.GetString("Try Again"), Catalog.GetString("Cancel") };
                            this.ShowDialog(title, message, buttons, GetBleDeviceConnectionFailedCallback, false);
                        }
                        else if ("axis".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
						{
							// After an update, this preference switches the message to the "still
							// processing" text while keeping the same callback.
							if(UserPrefs.GetBool(PrefConsts.NEEDS_TO_CONNECT_AFTER_UPDATE))
							{
								string title = Catalog.GetString ("Almost there");
								StringBuilder message = new StringBuilder();
								message.AppendLine(Catalog.GetString("Your axis is still processing it's recent update - try again in a few minutes."));
								message.AppendLine();
								message.AppendLine();
								message.AppendLine(Catalog.GetString("To speed things up:"));
								message.AppendLine(Catalog.GetString("1. Go into your phone's bluetooth settings and Forget/Unpair your Axis."));
								message.AppendLine(Catalog.GetString("2. Toggle Bluetooth® Off/On."));
								string[] buttons = new string[] { Catalog.GetString("Try Again"), Catalog.GetString("Cancel") };
								this.ShowDialog(title, message.ToString(), buttons, GetBleDeviceConnectionFailedCallback, false);
							}
							else
							{
								string title = string.Empty;
								StringBuilder message = new StringBuilder();
								message.AppendLine(Catalog.GetString("We're having trouble connecting to your Axis. Click Try Again or follow the 3 step process below."));
								message.AppendLine();
								message.AppendLine();
								message.AppendLine(Catalog.GetString("1. Go into your phone's bluetooth settings and Forget/Unpair your Axis."));
								message.AppendLine();
								message.AppendLine(Catalog.GetString("2. Toggle Bluetooth® Off/On."));
								message.AppendLine();
								message.AppendLine(Catalog.GetString("3. On your Axis - swipe until you see the battery % and tap the gear. Then tap the right side until you see 'Unpair' and tap the check mark."));
								// Labels are listed with Cancel first, so the switched-buttons
								// callback treats the negative button id as Try Again.
								string[] buttons = new string[] { Catalog.GetString("Cancel"), Catalog.GetString("Try Again") };
								this.ShowDialog(title, message.ToString(), buttons, GetBleDeviceConnectionFailedCallbackSwitchedButtons, false);
							}
						}
                        else
                        {
                            string title = string.Empty; 
                            // The fallback text appends ErrorHelper's text for the numeric error
                            // code and offers a third button. The shared callback handles that
                            // button as forget-and-rescan.
                            string message = Catalog.GetString("Unable to connect with your band. Please make sure that your device's Bluetooth is on and your band's sync is on. If your band is less than 30% battery, you may need to charge it. Otherwise, you may want to try turning your band's Bluetooth Sync off and then back on again. If it continues to fail you may need to unlink and reconnect your device. Your current data is still synced with ifit.com.") +  "\n" + ErrorHelper.ErrorStr(failureErrorCode); 
                            string[] buttons = new string[] { Catalog.GetString("Retry"), Catalog.GetString("Cancel"), Catalog.GetString("Unlink and Reconnect") };
                            this.ShowDialog(title, message, buttons, GetBleDeviceConnectionFailedCallback, false);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Warns at 20% or lower, then stays silent until a reading above 35 re-arms it. Traced
        /// example: 18 shows the warning, 30 keeps it silent, 40 re-arms without showing, and a
        /// later 15 shows it again.
        /// </summary>
        public void MsgBatteryLevelChangeShow(int newLevel)
        {
            if(!shouldShowBatteryWarning)
            {
                shouldShowBatteryWarning = (newLevel > 35);
                return;
            }

            if(newLevel <= 20)
            {
                string title = Catalog.GetString("BATTERY LOW");
                string message = Catalog.GetString("The battery on your iFit Device is low. Please charge it to avoid data loss.");
                this.RunOnMainThread(delegate
                {
                    this.ShowDialog (title, message, new string[] { Catalog.GetString("OK") }, null, false);
                });
                // Set right after posting, before the dialog actually appears on the UI thread.
                MessagesDialog.shouldShowBatteryWarning = false;
            }
        }

        public void MsgClassicSleepModeShow()
        {
            if (IsApplicationInForeground()) 
            {
                this.RunOnMainThread(delegate 
                    {
                        string title = string.Empty;
                        string message = Catalog.GetString("Your device is in sleep mode and won't be able to sync.  You can enable syncing for 30 minutes by pressing any button on your device.");
                        string[] buttons = new string[] { Catalog.GetString("Ok") }; 
                        // The only dialog here created cancelable, with no click callback.
                        this.ShowDialog(title, message, buttons, null, true);
                    }
                );
            }
        }

        public void MsgBluetoothNotTurnedOn()
        {
            if (IsApplicationInForeground()) 
            {
                this.RunOnMainThread(delegate 
                    { 
                        string title = string.Empty;
                        string message = string.Empty;

                        message = Catalog.GetString("Bluetooth may be turned off on your phone. Please check your settings and verify that Bluetooth is turned on and then sync again.");
                        string[] buttons = new string[] { Catalog.GetString("OK") }; 
                        this.ShowDialog(title, message, buttons, null, false);
                    }
                );
            }
        }
        #region DevClock 

        /// <summary>
        /// Asks for confirmation before erasing device data. Only the positive button leads to an
        /// erase, through DeleteDeviceData.
        /// </summary>
        public void MsgDeleteDeviceDataShow()
        {
            if (IsApplicationInForeground())
            {
                this.RunOnMainThread(delegate
                {
                    string title = string.Empty;
                    string message = Catalog.GetString("This will clear all data on the device before today. To delete today's data, you must hard reset your device. Do you want to continue?");
                    string[] buttons = new string[] { Catalog.GetString("Yes"), Catalog.GetString("No") };
                    this.ShowDialog(title, message, buttons, GetDeleteDeviceDataCallback, true);
                }
                );
            }
        }

        /// <summary>
        /// Any button other than positive, including dismissal, leaves the data untouched.
        /// </summary>
        public void DeleteDeviceData(int pressedButtonId)
        {
            if (pressedButtonId == this.PositiveButtonId)
            {
                ((FitnessBandCommunicator)SyncingLayer.Instance.FitnessBandConnection).RequestEraseData();
            }
        }
        #endregion

        /// <summary>
        /// Same 5-second gate, dictionary shape and logging as the connection-failure dialog. It
        /// has a single message and the positive-button Retry callback.
        /// </summary>
        public void MsgDeviceSyncFailedShow(DateTime lastEnterForeground, object obj)
        {
            Dictionary<string, object> objectsPassedFromBLEAdapter = (Dictionary<string, object>)obj;
            string whyBLEConnectionFailed = (string)objectsPassedFromBLEAdapter["whyFailed"];
            int failureErrorCode = (int)objectsPassedFromBLEAdapter["errorCode"];

            if ((DateTime.Now - lastEnterForeground).TotalSeconds > 5){
                GAUtil.LogCrash ("DeviceSyncFailed", whyBLEConnectionFailed);

                if (IsApplicationInForeground()) {
                    this.RunOnMainThread(delegate {
                        string title = string.Empty;
                        string message = Catalog.GetString("Unable to sync with your device. Your current data is still synced with iFit.com. Please try again.") + "\n" + ErrorHelper.ErrorStr(failureErrorCode); 
                        string[] buttons = new string[] { Catalog.GetString("Retry"), Catalog.GetString("OK") };
                        this.ShowDialog(title, message, buttons, GetDeviceSyncFailedCallback, false);
                    });
                }
            }
        }

        /// <summary>
        /// Tries a direct reconnect to the remembered device first. AutoConnect runs only when that
        /// attempt returns false.
        /// </summary>
        private void BleDeviceConnectionFailed_TryAgain()
        {
            if (!((FitnessBandConnector)SyncingLayer.Instance.FitnessBandConnection).TryConnectToKnownDeviceWithoutScanning())
            {
                ((FitnessBandConnector)SyncingLayer.Instance.FitnessBandConnection).AutoConnect();
            }
        }

        private void BleDeviceConnectionFailed_Cancel()
        {
            // Broadcasts that the user gave up on connecting.
            MessageManager.SendMessage("BLE_DEVICE_CONNECTION_ABORTED", null);
        }

        /// <summary>
        /// Positive retries. Neutral forgets the current device and starts a new scan. Negative and
        /// any other id are treated as cancel.
        /// </summary>
        private void BleDeviceConnectionFailedCallback(int pressedButtonId){
			if (pressedButtonId == this.PositiveButtonId){
                BleDeviceConnectionFailed_TryAgain();
            } else if (pressedButtonId == this.NeutralButtonId){ 
                ((FitnessBandConnector)SyncingLayer.Instance.FitnessBandConnection).ForgetCurrentDevice();
                ((FitnessBandConnector)SyncingLayer.Instance.FitnessBandConnection).StartScan();
            } else{
                BleDeviceConnectionFailed_Cancel();
            }
		}

        /// <summary>
        /// Only the negative id retries here. Every other id cancels.
        /// </summary>
        private void BleDeviceConnectionFailedCallbackSwitchedButtons(int pressedButtonId)
        {
			if (pressedButtonId == this.NegativeButtonId){
				BleDeviceConnectionFailed_TryAgain();
			}else{
				BleDeviceConnectionFailed_Cancel();
			}
        }

		/// <summary>
		/// Only the positive button starts a new device sync. Other buttons just close the dialog.
		/// </summary>
		private void DeviceSyncFailedCallback(int pressedButtonId){
			if (pressedButtonId == this.PositiveButtonId){
                this.businessLayer.SyncDeviceData();
            }
		}

        /// <summary>
        /// Stores the yes/no answer on the current user for the matching question type and sends it
        /// to the web with the given settings key. Other message types change nothing.
        /// </summary>
        private void SetUserSessionValues(bool answerIsYes, string productSettingsToWeb, MsgType msgType)
        {
            switch (msgType)
            {
                case MsgType.WearWithEquipment:
                    SyncingLayer.Instance.UserSession.User.wearWhileUsingEquipment = answerIsYes;
                    this.businessLayer.SendOtherProductsSettingsToWeb(productSettingsToWeb, answerIsYes);
                    break;
                case MsgType.WearWithOutside:
                    SyncingLayer.Instance.UserSession.User.wearWhileUsingOutsideApp = answerIsYes;
                    this.businessLayer.SendOtherProductsSettingsToWeb(productSettingsToWeb, answerIsYes);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows a non-cancelable Yes/No dialog with the given callback.
        /// </summary>
        private void CreateMsgDialogYesNoWithWebSync(string title, string msg, object callback)
        {
            string[] buttons = new string[] { Catalog.GetString("Yes"), Catalog.GetString("No") };
            ShowDialog(title, msg, buttons, callback, false);
        }

        private enum MsgType
        {
            WearWithEquipment,
            WearWithOutside,
        }

        /// <summary>
        /// The listeners derive from Java.Lang.Object so they can implement the Java click
        /// interface. Each one holds its owning MessagesDialog and forwards `which` to it.
        /// </summary>
        private class DeleteDeviceDataDialogClickListener : Java.Lang.Object, IDialogInterfaceOnClickListener
        {
            private MessagesDialog msgDialog;

            public DeleteDeviceDataDialogClickListener (MessagesDialog msgDialog)
            {
                this.msgDialog = msgDialog;
            }

            public void OnClick (IDialogInterface dialog, int which)
            {
                msgDialog.DeleteDeviceData (which);
            }
        }

        private class BleDeviceConnectionFailedDialogClickListener : Java.Lang.Object, IDialogInterfaceOnClickListener
        {
            private MessagesDialog msgDialog;

            public BleDeviceConnectionFailedDialogClickListener (MessagesDialog msgDialog)
            {
                this.msgDialog = msgDialog;
            }

            public void OnClick (IDialogInterface dialog, int which)
            {
                msgDialog.BleDeviceConnectionFailedCallback (which);
            }
        }

        private class BleDeviceConnectionFailedDialogSwitchedButtonsClickListener : Java.Lang.Object, IDialogInterfaceOnClickListener
        {
            private MessagesDialog msgDialog;

            public BleDeviceConnectionFailedDialogSwitchedButtonsClickListener (MessagesDialog msgDialog)
            {
                this.msgDialog = msgDialog;
            }

            public void OnClick (IDialogInterface dialog, int which)
            {
                msgDialog.BleDeviceConnectionFailedCallbackSwitchedButtons (which);
            }
        }

        private class DeviceSyncFailedDialogClickListener : Java.Lang.Object, IDialogInterfaceOnClickListener
        {
            private MessagesDialog msgDialog;

            public DeviceSyncFailedDialogClickListener (MessagesDialog msgDialog)
            {
                this.msgDialog = msgDialog;
            }

            public void OnClick (IDialogInterface dialog, int which)
            {
                msgDialog.DeviceSyncFailedCallback (which);
            }
        }

        private class AlertViewClickListener : Java.Lang.Object, IDialogInterfaceOnClickListener
        {
            private MessagesDialog msgDialog;

            public AlertViewClickListener (MessagesDialog msgDialog)
            {
                this.msgDialog = msgDialog;
            }

            public void OnClick (IDialogInterface dialog, int which)
            {
                // Clicks are ignored when no handler has been assigned.
                if (msgDialog.OnButtonPressed != null)
                {
                    msgDialog.OnButtonPressed (which);
                }
            }
        }

        #region Various
        /// <summary>
        /// Reads the foreground state from the app singleton. The dialog methods use it as their
        /// gate.
        /// </summary>
        public static bool IsApplicationInForeground()
        {
            bool result = false;
            result = FitnessBandAndroid.FitnessBandApp.GetInstance().IsInForeground();
            return result;
        }

        /// <summary>
        /// Public entry for custom dialogs. When the app is in the background the request is
        /// dropped and not queued, and the dialog is cancelable unless stated otherwise.
        /// </summary>
        public void CreateDialog(string title, string msg, string[] buttons, object callback, bool isCancelable = true)
        {
            if (IsApplicationInForeground()) {
                this.RunOnMainThread (delegate {
                    this.ShowDialog (title, msg, buttons, callback, isCancelable);
                });
            }
        }
        #endregion
    }
}
