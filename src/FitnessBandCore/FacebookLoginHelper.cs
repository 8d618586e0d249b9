/*
 * Drives sign-in through Facebook. It takes the access token, logs into the backend through
 * SyncingLayer, and then follows one of two paths: it loads the user's details and moves to the
 * welcome screen, or, when no account is linked, it fetches the Facebook profile and moves to a
 * registration screen prefilled with it. The token and the fetched profile live in fields shared
 * across these asynchronous steps. CurrentScreen must be set before OnFacebookLogin is called,
 * since each step uses it for progress, dialogs and main-thread work. Screens change only when
 * that screen's activity is a NavigationDrawerActivity.
 */
using System;
using System.Collections.Generic;
using bellalio;
using FitnessBandAndroid;
using Facebook;
using Android.App;

namespace FitnessBandCore
{
    public class FacebookLoginHelper : IFacebookLoginRegistrationHandler
    {
        private AskForAccountDelegate askDelegate;
        /// <summary>
        /// Set on each Facebook return with a token, and reused by the profile request and the
        /// registration model.
        /// </summary>
        private string facebookAccessToken;
        /// <summary>
        /// Set only by a profile request that did not fault. SignUpWithFacebook treats null, or a
        /// missing first or last name, as failure.
        /// </summary>
        private bellalio.FacebookUserInfo FbUserInfo;

        public FacebookLoginHelper ()
        {
        }

        #region IRegistrationHandler Interface Implementation
        public RegistrationScreenModel Model { get; set; }
        public bellalio.CrossScreen CurrentScreen { get;set; }

        public void ShowStartUpWelcomeScreen() {
            if (CurrentScreen.Activity is NavigationDrawerActivity) {
                // The welcome screen is chosen by the signed-in user's gender, so the user details
                // must already be loaded. HandleUserDetailsResponse calls this only after the
                // details message arrives.
                StartUpWelcomeScreen screen = StartUpWelcomeScreen.Create(BusinessLayer.Instance.UserSession.User.personal.gender);
                (CurrentScreen.Activity as NavigationDrawerActivity).SetMainFragment(screen, false, true);
            }
        }

        public void ShowDashboardScreen() {
            if (CurrentScreen.Activity is NavigationDrawerActivity) {
                (CurrentScreen.Activity as NavigationDrawerActivity).SetMainFragment(new DashboardScreen(), false, true);
            }
        }

        public void ShowFacebookRegistrationScreen(FacebookRegistrationScreenModel model) {

            if (CurrentScreen != null && CurrentScreen.Activity != null && CurrentScreen.Activity is NavigationDrawerActivity) {
                FacebookRegistrationScreen screen = new FacebookRegistrationScreen();
                screen.Model = model;				

                // Both dialog buttons go to the same delegate, which is given the current screen
                // so it can act on the answer.
                askDelegate = new AskForAccountDelegate();
                askDelegate.CurrentScreen = CurrentScreen;
                AlertDialog dlg = new AlertDialog.Builder(CurrentScreen.Activity)
                    .SetMessage(Vernacular.Catalog.GetString("Do you already have an iFit account?"))
                        .SetNegativeButton(Vernacular.Catalog.GetString("No"), askDelegate)
                        .SetPositiveButton(Vernacular.Catalog.GetString("Yes"), askDelegate)
                        .Create();
                // A dialog is not shown on an activity that is finishing. The registration
                // fragment is set either way.
                if(!CurrentScreen.Activity.IsFinishing)
                    dlg.Show();
                (CurrentScreen.Activity as NavigationDrawerActivity).SetMainFragment(screen, true, false);
            }
        }

        public void DismissFacebookWindow()
        {
        }
        #endregion

        public void OnFacebookLogin(string accessToken)
        {
            this.DismissFacebookWindow();
            // A null or empty token means the Facebook step returned no account, so only the
            // progress indicator is cleared.
            if (!string.IsNullOrEmpty(accessToken))
            {
                facebookAccessToken = accessToken;
                Logger.L("FacebookLoginHelper", "back from facebook\naccess_token received");
                SyncingLayer.Instance.UserSession.FacebookAccessToken = facebookAccessToken;
                // The token is stored on the session before the backend login starts. The progress
                // indicator shown next is cleared on each path of the callback.
                SyncingLayer.Instance.LoginUserWithFacebook(facebookAccessToken, OnIfitLoginWithFacebook);
                CurrentScreen.ShowProgress(null, Vernacular.Catalog.GetString("Logging in..."), false);
            }
            else
            {
                Logger.L("FacebookLoginHelper", "back from facebook\nno account");
                CurrentScreen.HideProgress();
            }
        }
        void OnIfitLoginWithFacebook(bellalio.FacebookAuthResponse response)
        {
            // The callback can arrive after the screen has been cleared, so it returns without
            // touching any UI.
            if (CurrentScreen == null)
            {
                Logger.L("FacebookLoginHelper", "OnIfitLoginWithFacebok CurrentScreen is null, returning");
                return;
            }
            if (response == null)
            {
                bellalio.Logger.L("FacebookLoginHelper", "FacebookAuthResponse was null");
                CurrentScreen.HideProgress();
                return;
            }
            string log = "facebook login success: " + response.success;
            if (response.success)
            {
                // Success with a user id means an account is already linked, so its details are
                // loaded. Success with no user id means there is none, so the Facebook profile is
                // fetched for sign-up.
                if (response.user_id != null && response.user_id.Length > 0)
                {
                    log += "\nlogged in with userId = " + response.user_id;

                    this.FinishLogin();

                    CurrentScreen.RunOnMainThread(CurrentScreen.HideProgress);
                    bellalio.MessageManager.AddListener(CurrentScreen, new System.Action<object>(HandleUserDetailsResponse), "USER_DETAILS_RESPONSE");
                }
                else
                {
                    log += "\nstatus = " + response.status; 
                    var tempClient = new FacebookClient(facebookAccessToken);
                    // The profile request finishes on a background task. A faulted request leaves
                    // FbUserInfo as it was, so on a first attempt it stays null and
                    // SignUpWithFacebook shows the error dialog. SignUpWithFacebook is called
                    // either way and moves its own UI work to the main thread.
                    tempClient.GetTaskAsync("me").ContinueWith(t =>
                        {
                            if (!t.IsFaulted)
                            {
                                var result = (IDictionary<string, object>)t.Result;
                                this.FbUserInfo = new FacebookUserInfo(result, facebookAccessToken);
                            }
                            SignUpWithFacebook();
                        });
                }
            }
            else
            {
                log += "\n" + response.error;
                CurrentScreen.RunOnMainThread(CurrentScreen.HideProgress);
            }
            Logger.L("FacebookLoginHelper", log);
        }

        /// <summary>
        /// The listener is registered before the details request is sent, so a quick response is
        /// not missed.
        /// </summary>
        void FinishLogin() {
            MessageManager.AddListener(CurrentScreen, HandleUserDetailsResponse, "USER_DETAILS_RESPONSE");
            SyncingLayer.Instance.GetUserDetails(null);
        }
        public void HandleUserDetailsResponse (object message)
        {
            // Unsubscribes from the details message, then does all UI work through
            // RunOnMainThread, since the message handler is not assumed to run there.
            MessageManager.RemoveListener(CurrentScreen, "USER_DETAILS_RESPONSE");

            CurrentScreen.RunOnMainThread(() => {
                CurrentScreen.HideProgress();
                GAUtil.LogEvent("FB_LOGIN");
                ShowStartUpWelcomeScreen();
            });

        }

        void SignUpWithFacebook()
        {
            CurrentScreen.RunOnMainThread(() => {
                CurrentScreen.HideProgress();
                FacebookRegistrationScreenModel model = new FacebookRegistrationScreenModel(facebookAccessToken);
                // A missing profile, or a missing first or last name, ends the flow with an error
                // dialog. Otherwise the email and both names fill the model for the registration
                // screen.
                if (FbUserInfo == null || FbUserInfo.FirstName == null || FbUserInfo.LastName == null) {
                    CurrentScreen.ShowDialog(Vernacular.Catalog.GetString("Error"),
                        Vernacular.Catalog.GetString("An error occurred while accessing Facebook.  Please try again."),
                        new string[] {Vernacular.Catalog.GetString("OK")}, null);
                } else {
                    model.Email = FbUserInfo.Email;
                    model.GivenName = FbUserInfo.FirstName;
                    model.Surname = FbUserInfo.LastName;
                    ShowFacebookRegistrationScreen(model);
                }
                CurrentScreen.HideProgress();
            });
        }

    }
}
