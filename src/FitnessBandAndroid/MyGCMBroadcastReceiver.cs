// The app's receiver for Google's push service (declared to the system by its attributes): the
// registration answer to RegisterForGcm and each push message go to MyIntentService, which handles
// them on its worker thread (the registration id is sent to the web service, a message becomes a
// notification).
using Android.App;
using Android.Content;

namespace FitnessBandAndroid
{
    [BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]
    [IntentFilter(new string[] { "com.google.android.c2dm.intent.RECEIVE", "com.google.android.c2dm.intent.REGISTRATION" })]
    public class MyGCMBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            MyIntentService.RunIntentInService(context, intent);
        }
    }
}
