/*
 * Android fragment for signing in, either with username and password or through Facebook. OnLoad
 * creates the Facebook helper, SetupView finds the views and sets their localized text, and
 * OnAppear/OnDisappear attach and detach the button and keyboard handlers, so these handlers are
 * live only while the screen is shown. A password login calls SyncingLayer.Instance.LoginUser with
 * AuthenticationEvent as its callback. On success, the screen subscribes to the
 * USER_DETAILS_RESPONSE message and requests the details. When they arrive, it hides the progress
 * indicator, logs the event and moves to the welcome screen.
 */
using System;
using ImageButton = Android.Widget.ImageButton;
using Bitmap = Android.Graphics.Bitmap;
using ImageView = Android.Widget.ImageView;
using Button = Android.Widget.Button;
using View = Android.Views.View;
using TextView = Android.Widget.TextView;
using Android.Content;
using Android.OS;
using bellalio;
using Android.Widget;
using FitnessBandAndroid;
using Android.Views;
using Android.Views.InputMethods;
using Android.Net;
using Android.App;

namespace FitnessBandCore
{
    public class LoginScreen : FitnessBandFragment, FitnessBandCore.ILoginScreen
    {

        private ProgressDialog mProgressDialog;
        private ImageView orButton;

        /// <summary>
        /// Replaced by a new instance on each ShowFacebookRegistrationScreen call.
        /// </summary>
        private AskForAccountDelegate askDelegate;

        private FacebookLoginHelper mFbHelper;

        public LoginScreen()
        {

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment framework adds the returned view to the
            // container itself.
            var view = inflater.Inflate(Resource.Layout.screen_login, container, false);
            return view;
        }

        private CrossTextField usernameTextField;
        private CrossTextField passwordTextField;
        private CrossButton loginButton;
        private CrossButton facebookLoginButton;
        private CrossButton forgotPasswordButton;
        private CrossButton signUpButton;

        /// <summary>
        /// The views in the layout must actually be CrossTextField and CrossButton instances, or
        /// these casts throw.
        /// </summary>
        protected override void SetupView(View view, Bundle savedInstanceState)
        {
            ((Activity)Activity).ActionBar.Hide();

            // Find UI
            usernameTextField = (CrossTextField) view.FindViewById<EditText>(Resource.Id.login_username_field);
            passwordTextField = (CrossTextField) view.FindViewById<EditText>(Resource.Id.login_password_field);
            facebookLoginButton = (CrossButton) view.FindViewById<Button>(Resource.Id.facebook_login_button);
            forgotPasswordButton = (CrossButton) view.FindViewById<Button>(Resource.Id.login_forgot_password_btn);
            signUpButton = (CrossButton) view.FindViewById<Button>(Resource.Id.login_signup_btn);
            loginButton = (CrossButton) view.FindViewById<Button>(Resource.Id.login_login_btn);
            orButton = view.FindViewById<ImageView>(Resource.Id.welcome_or_image);

            usernameTextField.Hint = Vernacular.Catalog.GetString("Email/User ID");
            passwordTextField.Hint = Vernacular.Catalog.GetString("Password");
            facebookLoginButton.Text = Vernacular.Catalog.GetString("Sign In with Facebook");
            forgotPasswordButton.Text = Vernacular.Catalog.GetString("FORGOT PASSWORD?");
            signUpButton.Text = Vernacular.Catalog.GetString("Sign Up");
            loginButton.Text = Vernacular.Catalog.GetString("Sign In");

            // The helper decodes the bundled bitmap; the string tag is passed through as it
            // stands.
            orButton.SetImageBitmap(ImageHelper.DecodeResourceCarefully(this.Resources, Resource.Drawable.welcome_or, "WelcomStartup"));
        }

        protected override void OnAppear(bool animated)
        {
            // Registration here must stay symmetric with OnDisappear; otherwise each reappearance
            // adds another handler, and one tap would start several logins.
            RegisterClickListeners();
            ((TextView)passwordTextField.TextField).EditorAction += PasswordEditorDoneAction;
        }

        protected override void OnDisappear(bool animated)
        {
            UnregisterClickListeners();
            ((TextView)passwordTextField.TextField).EditorAction -= PasswordEditorDoneAction;
        }

        private void PasswordEditorDoneAction(object sender, TextView.EditorActionEventArgs e)
        {
            // Pressing Done on the password keyboard acts like Sign In. Other editor actions are
            // ignored.
            if (e.ActionId == ImeAction.Done)
                LoginButtonClick(sender, e);
        }

        public void OpenUrl(string url)
        {
            StartActivity (new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
        }

        public void ShowMessage (string message)
        {
            Toaster(message);
        }

        /// <summary>
        /// Hides the keyboard for every view of the activity, whichever field is passed, so the two
        /// calls in LoginButtonClick have the same effect.
        /// </summary>
        public void DismissKeyboard(CrossTextField txtField)
        {
            ((Android.Support.V4.App.FragmentActivity)Activity).DismissKeyboardFromAllViews();
        }

        public void ShowStartUpWelcomeScreen()
        {
            var activity = this.Activity;
            if (activity is NavigationDrawerActivity) {
                // The welcome screen is built from the user gender stored in the business layer.
                var screen = StartUpWelcomeScreen.Create(this.BusinessLayer.UserGender);
                (this.Activity as NavigationDrawerActivity).SetMainFragment(screen, false, true);
            }
        }

        public void ShowDashboardScreen()
        {
            var activity = this.Activity;
            // When the host is not a NavigationDrawerActivity, nothing happens.
            if (activity is NavigationDrawerActivity) {
                (this.Activity as NavigationDrawerActivity).SetMainFragment(new DashboardScreen(), false, true);
            }
        }

        public void RunOnMainThread (Action action)
        {
            Activity.RunOnUiThread(action);
        }

        public void ShowRegistrationScreen()
        {
            var activity = this.Activity;
            if (activity is NavigationDrawerActivity) {
                var screen = new RegistrationScreen();
                // Each visit to registration gets a fresh model, so no earlier input carries over.
                screen.Model = new RegistrationScreenModel();
                (this.Activity as NavigationDrawerActivity).SetMainFragment(screen, true, false);
            }
        }

        public bool IsOnline() {
            ConnectivityManager connectivityManager = (ConnectivityManager)Activity.GetSystemService(Context.ConnectivityService);
            NetworkInfo activeNetworkInfo = connectivityManager.ActiveNetworkInfo;
            // With no active network, such as in airplane mode, the answer is false without
            // further checks.
            if (activeNetworkInfo != null) { 
                return activeNetworkInfo.IsConnected;
            }
            return false;
        }

        public void ShowFacebookRegistrationScreen(FacebookRegistrationScreenModel model)
        {
            var screen = new FacebookRegistrationScreen();
            screen.Model = model;

            // Answers to the question dialog go to this delegate. Its Yes path replaces whatever
            // main fragment is showing with a new LoginScreen.
            askDelegate = new AskForAccountDelegate();
            askDelegate.CurrentScreen = this;
            AlertDialog dial = new AlertDialog.Builder(Activity)
                .SetMessage(Vernacular.Catalog.GetString("Do you already have an iFit account?"))
                .SetNegativeButton(Vernacular.Catalog.GetString("No"), askDelegate)
                .SetPositiveButton(Vernacular.Catalog.GetString("Yes"), askDelegate)
                .Create();
            // Showing a dialog on a finishing activity would fail, so Show is skipped then. The
            // builder above still uses Activity unguarded.
            if (Activity != null && !Activity.IsFinishing)
                dial.Show();

            // Navigation happens right after Show, without waiting for the answer. The dialog
            // therefore sits over the Facebook registration screen.
            var activity = this.Activity as NavigationDrawerActivity;
            if (activity != null) {
                activity.SetMainFragment(screen, true, false);
            }
        }

        private void RegisterClickListeners()
        {
            this.loginButton.OnClick += LoginButtonClick;
            this.forgotPasswordButton.OnClick += ForgotPasswordButtonClick;
            this.signUpButton.OnClick += SignUpButtonClick;
            this.facebookLoginButton.OnClick += FacebookLoginButtonClick;
        }

        private void UnregisterClickListeners()
        {
            this.loginButton.OnClick -= LoginButtonClick;
            this.forgotPasswordButton.OnClick -= ForgotPasswordButtonClick;
            this.signUpButton.OnClick -= SignUpButtonClick;
            this.facebookLoginButton.OnClick -= FacebookLoginButtonClick;
        }

        protected override void OnLoad()
        {
            base.OnLoad();
            mFbHelper = new FacebookLoginHelper();
            mFbHelper.CurrentScreen = this;
        }

        private void LoginButtonClick (object sender, EventArgs e)
        {
            // Only emptiness is checked. A username of "  " passes, then Trim below turns it into
            // an empty string before LoginUser.
            if (String.IsNullOrEmpty (this.usernameTextField.Text) || String.IsNullOrEmpty (this.passwordTextField.Text)) {
                ShowMessage(Vernacular.Catalog.GetString("Please enter your username and password"));
            } else {
                RunOnMainThread(() => {
                        DismissKeyboard(this.usernameTextField);
                        DismissKeyboard(this.passwordTextField);
                        // Only the username is trimmed, so " bob " becomes "bob", while the
                        // password is sent exactly as typed. The result arrives later through
                        // AuthenticationEvent.
                        SyncingLayer.Instance.LoginUser(this.usernameTextField.Text.Trim(), this.passwordTextField.Text, AuthenticationEvent);
                        var msg = Vernacular.Catalog.GetString("Logging in...");
                        // The progress indicator stays up until AuthenticationEvent hides it on
                        // failure or HandleUserDetailsResponse hides it on success.
                        ShowProgress(null, msg, false);
                    });
            }
        }

        private void ForgotPasswordButtonClick (object sender, EventArgs e)
        {
            // Opens the password-reset page in whatever app handles a view intent for web links.
            this.OpenUrl("https://www.fitnessportal.example/forgot-pass");
        }

        private void SignUpButtonClick (object sender, EventArgs e)
        {
            this.ShowRegistrationScreen();
        }

        private void FacebookLoginButtonClick (object sender, EventArgs ea)
        {
            // A Facebook login starts on the new-account path. The flag turns true only if the
            // user later answers Yes in AskForAccountDelegate.
            SyncingLayer.FBConnectToExistingAccount = false;
            if (IsOnline())
            {
                var msg = Vernacular.Catalog.GetString("Logging into Facebook");
                ShowProgress(null, msg, false);
                // The command gets the requested permissions, the helper's callback for the
                // result, and this screen.
                FacebookLoginCommand c = new FacebookLoginCommand(BusinessLayer.FacebookPermissions,
                                                                  mFbHelper.OnFacebookLogin,
                                                                  this );
                c.Execute();

            }
            else {
                ShowMessage(Vernacular.Catalog.GetString("No internet connection found."));
            }

        }

        public void AuthenticationEvent(AuthResponse response)
        {
            // A null response counts as a failure. The error is appended on a new line only for a
            // non-null response; error "bad password" gives "Failed to login\nbad password".
            if (response == null || !response.success) {
                RunOnMainThread(() => {
                    // HideProgress is posted to the UI thread, while ShowMessage below is called
                    // directly on whatever thread delivered the callback.
                    this.HideProgress();
                });
                ShowMessage(Vernacular.Catalog.GetString("Failed to login") + (response == null ? string.Empty : "\n" + response.error));
            } else if (response.success) {
                // The listener is registered before the request is sent, so the reply cannot
                // arrive unheard.
                MessageManager.AddListener(this, HandleUserDetailsResponse, "USER_DETAILS_RESPONSE");
                this.BusinessLayer.GetUserDetails(null);
            }
        }

        public void HandleUserDetailsResponse(object message)
        {
            // Removing the listener first means a later USER_DETAILS_RESPONSE will not navigate
            // again. Each successful login registers it once more.
            MessageManager.RemoveListener(this, "USER_DETAILS_RESPONSE");
            RunOnMainThread(() => {
                    this.HideProgress();
                    GAUtil.LogEvent("LOGIN");
                    ShowStartUpWelcomeScreen();
            });
        }

    }
}
