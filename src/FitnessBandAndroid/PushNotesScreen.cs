/*
 * Publishes a local notification that counts button presses. Tapping it starts this activity again
 * with the count in its extras, which OnCreate reads back and displays.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace FitnessBandAndroid
{
    /// <summary>
    /// Exported, so components outside the app can start it.
    /// </summary>
    [Activity (Label = "PushNotesScreen", Exported = true)]
    public class PushNotesScreen : Activity
    {
        private static readonly int ButtonClickNotificationId = 1000;
        private int count;
        /// <summary>
        /// -1 means that no count was passed.
        /// </summary>
        private int countFromIntent = -1;

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate(bundle);


            SetContentView (Resource.Layout.pushNotes);

            Button btnResult = FindViewById<Button>(Resource.Id.pushNotesBtnLocalPush);
            btnResult.Click += (sender,e) => { PublishLocalNotification(); };

            if(Intent.Extras != null){
                countFromIntent = Intent.Extras.GetInt("count",-1);

                // Both a missing extra and a count of zero leave the text unchanged.
                if (countFromIntent > 0)
                {
                    TextView txtResult = FindViewById<TextView>(Resource.Id.pushNotesTxtResult);
                    txtResult.Text = string.Format("You clicked the button {0} times in the previous activity.", countFromIntent);
                }
            }

            // Checked after the count, so a non-empty registration ID replaces the count message.
            if (MyIntentService.regID.Length > 0)
            {
                TextView txtResult = FindViewById<TextView>(Resource.Id.pushNotesTxtResult);
                txtResult.Text = MyIntentService.regID;
            }
        }

        void PublishLocalNotification()
        {
                // count belongs to this instance and starts at 0, so the first press publishes 1;
                // it is not seeded from countFromIntent.
                count++;
                Bundle valuesForActivity = new Bundle();
                valuesForActivity.PutInt("count",count);

                Intent resultIntent = new Intent(this, typeof(PushNotesScreen));
                resultIntent.PutExtras(valuesForActivity);

                TaskStackBuilder stackBuilder = TaskStackBuilder.Create(this);
                // Adds the parent activities declared for PushNotesScreen, so Back from the
                // relaunched screen goes to them.
                stackBuilder.AddParentStack(Java.Lang.Class.FromType(typeof(PushNotesScreen)));
                stackBuilder.AddNextIntent(resultIntent);

                // UpdateCurrent replaces the extras of an existing matching PendingIntent, so a
                // tap always carries the latest count.
                PendingIntent resultPendingIntent = stackBuilder.GetPendingIntent(0, PendingIntentFlags.UpdateCurrent);

                Notification.Builder builder = new Notification.Builder(this)
                    .SetAutoCancel(true)
                    .SetContentIntent(resultPendingIntent)
                    .SetContentTitle("Button Clicked")
                    .SetNumber(count)
                    .SetSmallIcon(Android.Resource.Drawable.IcMenuAdd)
                    .SetContentText(string.Format("The button has been clicked {0} times.",count));

                NotificationManager notificationManager = (NotificationManager) GetSystemService(Context.NotificationService);

                // The fixed ID makes each press replace the previous notification instead of
                // adding another.
                notificationManager.Notify(ButtonClickNotificationId,builder.Build());
        }


       
    }



}
