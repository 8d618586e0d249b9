/*
 * Handles the answer to a yes/no dialog asking whether the user already has an account. Yes shows
 * an instruction alert, sets the static SyncingLayer.FBConnectToExistingAccount flag and swaps in
 * a LoginScreen; No only shows an instruction alert. CurrentScreen must be set before any button
 * is pressed, because it supplies the Activity that every alert and fragment swap uses.
 */
using System;
using Android.Content;
using Android.App;
using bellalio;
using FitnessBandAndroid;

namespace FitnessBandCore
{
    public class AskForAccountDelegate : Java.Lang.Object, IDialogInterfaceOnClickListener, IAskForAccountDelegate
    {
        private CrossScreen mCurrentScreen = null;
        private Activity mActivity = null;

        public AskForAccountDelegate()
        {

        }

        public CrossScreen CurrentScreen
        {
            set {
                mCurrentScreen = value;
                // The value must be a support-library Fragment or this cast throws. The Activity
                // is captured at assignment time, so it stays whatever the fragment was attached
                // to then, possibly null.
                mActivity = ((Android.Support.V4.App.Fragment)value).Activity;
            }
            get { return mCurrentScreen; }
        }

        public void ShowLoginScreen()
        {
            var activity = mActivity;
            if (activity != null && activity is NavigationDrawerActivity) {
                var screen = new LoginScreen();
                (mActivity as NavigationDrawerActivity).SetMainFragment(screen, false, true);
            }
        }

        public void ShowAlert(string title, string message, string cancelButton)
        {
            // The builder is created even when mActivity is null; only Show is guarded below.
            AlertDialog.Builder builder = new AlertDialog.Builder(mActivity);
            if (!String.IsNullOrEmpty(title))
                builder.SetTitle(title);

            if (!String.IsNullOrEmpty(message))
                builder.SetMessage(message);

            if (!String.IsNullOrEmpty(cancelButton))
                builder.SetNeutralButton(cancelButton, this);

            AlertDialog dial = builder.Create();

            if (mActivity != null && !mActivity.IsFinishing)
                dial.Show();
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            // These codes come from the question dialog in
            // LoginScreen.ShowFacebookRegistrationScreen, which registers this object for both
            // buttons.
            if ((int)DialogButtonType.Negative == which)
                NoClick();
            else if ((int)DialogButtonType.Positive == which)
                YesClick();
        }
            
        public void YesClick()
        {
            //Ask user to enter their username and password.

            ShowAlert(String.Empty, Vernacular.Catalog.GetString("Enter your iFit username and password"), Vernacular.Catalog.GetString("OK"));
            // Stays true until LoginScreen.FacebookLoginButtonClick resets it to false.
            SyncingLayer.FBConnectToExistingAccount = true;
            ShowLoginScreen();
        }

        public void NoClick()
        {
            //Prompt user to create an account. 
            ShowAlert(String.Empty, Vernacular.Catalog.GetString("Create an iFit username and password"), Vernacular.Catalog.GetString("OK"));
        }




    }
}
