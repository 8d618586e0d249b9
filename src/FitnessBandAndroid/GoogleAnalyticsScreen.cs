/*
 * Sends one Google Analytics event each time the screen resumes, through the EasyTracker obtained
 * in OnCreate; no layout is set.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using bellalio;
using Xamarin.Social;
using Xamarin.Social.Services;
using Xamarin.GoogleAnalyticsV3;
using Xamarin.GoogleAnalyticsV3.Tracking;


namespace FitnessBandAndroid
{
    [Activity (Label = "GoogleAnalyticsScreen")]			
    public class GoogleAnalyticsScreen : Activity
    {

        private EasyTracker easyTracker;

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate(bundle);

            easyTracker = EasyTracker.GetInstance(this);
        }

        protected override void OnResume ()
        {
            base.OnResume();

            // The event value is a Java Long of 0, and the category, action and label are fixed
            // strings.
            Java.Lang.Long value = new Java.Lang.Long(0);
            easyTracker.Send(MapBuilder.CreateEvent("category","action","label",value).Build());
        }
    }
}
