/*
 * Handles push-messaging intents in a background IntentService. RunIntentInService takes a shared
 * partial wake lock and forwards the intent to this service, and OnHandleIntent sends registration
 * intents to HandleRegistration and received messages to HandleMessage before releasing the lock.
 * Registration stores the id in regID, passes it to the SyncingLayer and starts listening for
 * "BLE_DEVICE_CONNECTED". A received message whose type is not "message" or "follow" is kept in
 * messageToSend with its time, and SendMessageToDeviceIfNecessary pushes it to the band once the
 * band is connected, or asks for an auto-connect first. Every handled message also posts a system
 * notification under one fixed id.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;

using FitnessBandCore;
using bellalio;

namespace FitnessBandAndroid
{
    [Service]
    public class MyIntentService : IntentService
    {
        /// <summary>
        /// Every notification uses this id, so a new one replaces the previous one rather than
        /// stacking.
        /// </summary>
        public const int NOTIFICATION_ID = 1;

        /// <summary>
        /// Registration id from the last registration intent without an error extra; empty until
        /// then, and shared across instances.
        /// </summary>
        public static string regID = string.Empty;

        /// <summary>
        /// Guards the lazy creation and the release of sWakeLock, which RunIntentInService and
        /// OnHandleIntent reach from different threads.
        /// </summary>
        private static Object LOCK = new Object();

        /// <summary>
        /// Created by the first RunIntentInService call and shared by every call after it; each
        /// call acquires it and each handled intent releases it.
        /// </summary>
        private static PowerManager.WakeLock sWakeLock;

        /// <summary>
        /// When messageToSend was stored; a message older than 15 minutes is dropped instead of
        /// pushed.
        /// </summary>
        private DateTime messageDate;

        /// <summary>
        /// Payload waiting for the band; set back to null after a push so it is sent only once.
        /// </summary>
        private string messageToSend;

        public SyncingLayer BusinessLayer
        {
            get
            {
                return SyncingLayer.Instance;
            }
        }

        /*
         * A class function to run this service
         */
        public static void RunIntentInService(Context context, Intent intent)
        {
            lock (LOCK)
            {
                if (sWakeLock == null)
                {
                    // This is called from BroadcastReceiver, there is no init.
                    PowerManager pm = PowerManager.FromContext(context);
                    // A partial wake lock keeps the CPU running while the screen may be off, so
                    // the handler can finish its work.
                    sWakeLock = pm.NewWakeLock(WakeLockFlags.Partial, "My WakeLock Tag");
                }
            }

            // Acquired before StartService so the device cannot sleep between the broadcast and
            // OnHandleIntent; the matching Release is in OnHandleIntent's finally block.
            sWakeLock.Acquire();

            // Redirects the incoming intent to this service while keeping its action and extras.
            intent.SetClass(context, typeof(MyIntentService));
            context.StartService(intent);
        }

        protected override void OnHandleIntent(Intent intent)
        {
            try
            {

                Context context = ApplicationContext;
                string action = intent.Action;

                // Any other action is ignored, but the wake lock is still released.
                if (action.Equals("com.google.android.c2dm.intent.REGISTRATION"))
                {
                    HandleRegistration(context, intent);
                }
                else if (action.Equals("com.google.android.c2dm.intent.RECEIVE"))
                {
                    HandleMessage(context, intent);
                }
            }
            finally
            {
                // Runs even if a handler throws, so each Acquire in RunIntentInService is matched
                // by a Release.
                lock (LOCK)
                {
                    if (sWakeLock != null)
                    {
                        sWakeLock.Release();
                    }
                }
            }
        }

        protected void HandleRegistration(Context context, Intent intent)
        {
            string deviceId = intent.GetStringExtra("registration_id");
            string error = intent.GetStringExtra("error");
            string unregistered = intent.GetStringExtra("unregistered");
            // An error extra ends handling before regID changes, so a failed registration keeps
            // the previous id.
            if (error != null)
            {
                Logger.L("AppInitialization", "registration error is " + error);
                return;
            }
            Logger.L("AppInitialization", "deviceId is " + deviceId);
            regID = deviceId;

            SubscribeToDeviceConnectionMessages();
        }

        private void SubscribeToDeviceConnectionMessages()
        {
            // Listening for connection events lets a pending message be pushed when the band
            // connects later.
            MessageManager.AddListener(this, OnDeviceConnected, "BLE_DEVICE_CONNECTED");
            if (BusinessLayer != null)
            {
                BusinessLayer.SendPushNoteId(regID);
                // Tries at once in case the band is already connected; with no pending message
                // this only removes the listener.
                SendMessageToDeviceIfNecessary(null);
            }
        }

        private void OnDeviceConnected(Object ogj)
        {
            SendMessageToDeviceIfNecessary(null);
        }

        private void SendMessageToDeviceIfNecessary(object ignored)
        {
            // For these band kinds nothing is pushed and the listener is removed.
            if (FitnessBandService.IsFenrevioAct() || FitnessBandService.IsFenrevioLink())
            {
                CleanUp();
                return;
            }
            
            if (messageToSend != null && messageToSend.Length > 0)
            {
                // Don't send messages if message is older than 15 minutes
                if (messageDate > DateTime.Now.AddMinutes(-15))
                {
                    if (BusinessLayer != null && BusinessLayer.FitnessBandConnection != null)
                    {
                        if (BusinessLayer.FitnessBandConnection.IsConnected())
                        {
                            // After the push the message is cleared and the listener removed, so a
                            // later connect event does not resend it.
                            BusinessLayer.PushMessageToFitnessBand(messageToSend, 101);
                            messageToSend = null;
                            MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECTED");
                        }
                        else
                        {
                            if (BusinessLayer.FitnessBandConnection.ShouldAutoConnect())
                            {
                                // The listener is kept so OnDeviceConnected can push the message
                                // once the connection succeeds.
                                BusinessLayer.AutoConnectFitnessBand(null);

                                // do not cleanup here, will cleanup on connected or failed autoconnect
                                return;
                            }
                        }
                    }
                }
            }
            CleanUp();
        }

        private void CleanUp()
        {
            MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECTED");
        }

        protected void HandleMessage(Context context, Intent intent)
        {
            Android.Util.Log.Debug("GCM","handle message");
            string message = intent.GetStringExtra("custom_data");
            string error = intent.GetStringExtra("error");

            // Tapping the notification opens the activity type set on SyncingLayer.
            PendingIntent contentIntent = PendingIntent.GetActivity(this, 0, new Intent(this, SyncingLayer.notificationActivityType), 0);

            string title = string.Empty;
            int notificationCount;
            string description = string.Empty;
            string sound = string.Empty;

            string type = intent.GetStringExtra("type");
            // "message" and "follow" types only show a notification; any other type also queues
            // its text for the band.
            if ("message".Equals(type))
            {
                title = "Message from Vantor";
                notificationCount = 2;
                description = intent.GetStringExtra("description");
            }
            else if ("follow".Equals(type))
            {
                title = "Message from Vantor";
                notificationCount = 2;
                var obj = new Org.Json.JSONObject(intent.GetStringExtra("meta"));
                // The text is the user name from the "meta" JSON, a space, then the description,
                // e.g. name "X" and description "followed you" give "X followed you".
                description = obj.GetJSONObject("user").GetString("name") + " " + intent.GetStringExtra("description");
            }
            else
            {
                title = intent.GetStringExtra("alert");
                // A missing or non-numeric badge leaves notificationCount at 0, so no count is
                // shown.
                int.TryParse(intent.GetStringExtra("badge"), out notificationCount);

                messageToSend = intent.GetStringExtra("message");
                messageDate = DateTime.Now;
                description = intent.GetStringExtra("message");
                sound = intent.GetStringExtra("sound");

                SubscribeToDeviceConnectionMessages();
            }

            if (title == null || title.Length == 0)
            {
                title = "Message from Vantor";
            }
             
            // This sync prompt is posted only for an authenticated user whose push-note setting is
            // true; otherwise the method returns without a notification.
            if (description == "Sync your app")
            {
                if (BusinessLayer == null || !BusinessLayer.IsAuthenticated() || BusinessLayer.UserSession.User.IsPushNoteOn != true)
                    return;
            }


            var notificationBuilder = new Android.Support.V4.App.NotificationCompat.Builder(this)
                .SetAutoCancel(true)
                .SetContentIntent(contentIntent)
                .SetContentTitle(title)
                .SetLargeIcon(new bellalio.CrossImage(SyncingLayer.iconResource, Resources).Image)
                .SetSmallIcon(SyncingLayer.iconResource);

            // The count goes into the notification's content info only when positive.
            if (notificationCount > 0)
            {
                notificationBuilder.SetContentInfo("" + notificationCount);
            }

            if (description != null && description.Length > 0)
            {
                notificationBuilder.SetContentText(description);
            }

            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            // Reusing NOTIFICATION_ID replaces any notification this service posted earlier.
            notificationManager.Notify(NOTIFICATION_ID, notificationBuilder.Build());
        }
    }
}
