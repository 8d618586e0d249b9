/*
 * Hosts a web page in a WebView with JavaScript enabled. OnCreate calls the virtual SetupStartUrl
 * before loading, so a subclass picks its page by overriding it, as LiveWorkoutScreen does.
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
using Android.Webkit;

namespace FitnessBandAndroid
{
    [Activity (Label = "WebViewScreen")]			
    public class WebViewScreen : Activity
    {
        private WebView webView;
        protected string startUrl;

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView (Resource.Layout.webview);

            webView = FindViewById<WebView>(Resource.Id.webviewMain);
            webView.Settings.JavaScriptEnabled = true;

            SetupStartUrl();
            webView.LoadUrl(startUrl);
        }

        /// <summary>
        /// Runs inside OnCreate before LoadUrl. Overrides must set startUrl, since it is loaded
        /// without a check.
        /// </summary>
        protected virtual void SetupStartUrl()
        {
            startUrl = "http://fitness-portal.example/tdfMobileStore.do";
        }
    }

    [Activity (Label = "LiveWorkoutScreen")]			
    public class LiveWorkoutScreen : WebViewScreen
    {

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        protected override void SetupStartUrl ()
        {
            startUrl = "https://www.fitness-portal.example/liveWorkout/7a96a337-2356-4fde-8deb-fea519b6d550";
        }






    }
}
