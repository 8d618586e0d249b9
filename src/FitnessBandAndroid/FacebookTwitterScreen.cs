/*
 * Posts the text box contents to Facebook or Twitter through Xamarin.Social. Each button first
 * checks for a stored account. Without one, it launches the service's sign-in screen, whose
 * completion delegate stores the account, and the text is shared only on a later press.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Xamarin.Auth;
using Xamarin.Social;
using Xamarin.Social.Services;

namespace FitnessBandAndroid
{
    [Activity (Label = "FacebookTwitterScreen")]			
    public class FacebookTwitterScreen : Activity
    {
        private FacebookService facebook;
        private TwitterService twitter;
        /// <summary>
        /// Accounts live only in these fields, so sign-in is asked for again in each new instance
        /// of the screen.
        /// </summary>
        private Account fbAccount;
        private Account tAccount;

        private EditText txtText;

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView (Resource.Layout.facebookTwitter);

            txtText = FindViewById<EditText>(Resource.Id.facebookTwitterTxtText);

            Button btnPostFb = FindViewById<Button>(Resource.Id.facebookTwitterBtnFacebook);
            btnPostFb.Click += (sender,e) => { PostToFacebook(); };

            Button btnPostT = FindViewById<Button>(Resource.Id.facebookTwitterBtnTwitter);
            btnPostT.Click += (sender,e) => { PostToTwitter(); };

            facebook = new FacebookService{
                ClientId = "YOUR_FACEBOOK_APP_ID" //use your own Api Key here!
            };

            twitter = new TwitterService{
                ConsumerKey = "YOUR_TWITTER_CONSUMER_KEY",
                ConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET",
                CallbackUrl = new System.Uri("https://www.fitness-portal.example/")
            };
        }

        void PostToFacebook()
        {
            if (fbAccount != null)
            {
                var item = new Item 
                { 
                    Text = txtText.Text
                };
                // The share task is started without being awaited, so this method returns at once;
                // a failed share is reported to the user in a toast.
                facebook.ShareItemAsync (item, fbAccount).ContinueWith (t => {
                    if (t.IsFaulted)
                        RunOnUiThread (() => Toast.MakeText (this, "Sharing to Facebook failed.", ToastLength.Long).Show ());
                });
            } 
            else 
            {
                // The delegate is the only place the account is captured; request code 42 is not
                // read by this class.
                Intent intent = facebook.GetAuthenticateUI(this,
                    delegate(Account account) {
                        fbAccount = account;
                    }
                );
                StartActivityForResult (intent, 42);
            }
        }



        void PostToTwitter()
        {
            if (tAccount != null)
            {
                var item = new Item 
                { 
                    Text = txtText.Text
                };
                twitter.ShareItemAsync (item, tAccount).ContinueWith (t => {
                    if (t.IsFaulted)
                        RunOnUiThread (() => Toast.MakeText (this, "Sharing to Twitter failed.", ToastLength.Long).Show ());
                });
            } 
            else 
            {
                // Same flow as Facebook: the first press only signs in.
                Intent intent = twitter.GetAuthenticateUI(this,
                    delegate(Account account) {
                        tAccount = account;
                    }
                );
                StartActivityForResult (intent, 42);
            }
        }





    }
}
