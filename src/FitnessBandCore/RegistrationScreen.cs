/*
 * Drives the first registration step, with name, email, username and two password fields. Field
 * contents move into Model through SaveModel and back out through ApplyModel. Tapping sign-up
 * validates the fields, then calls SyncingLayer to create the account. The callback either redeems
 * a promo code or fetches the user's details, stores the trimmed names, and moves to the second
 * registration screen. A Facebook path starts through FacebookLoginCommand and ends in
 * NewFacebookAccountCreated with the same follow-up steps. Click handlers are attached in OnAppear
 * and detached in OnDisappear. Model must be assigned before OnLoad and OnResume, since both
 * dereference it.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Content.Res;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using bellalio;
using FitnessBandCore;
using FitnessBandAndroid;
using Android.Net;

namespace FitnessBandCore
{
    public class RegistrationScreen : FitnessBandFragment, IRegistrationScreen
    {
        /// <summary>
        /// Takes no arguments. Model is supplied afterwards through its property.
        /// </summary>
        public RegistrationScreen() { }

        private ProgressDialog mProgressDialog;

        protected CrossFormTextField firstNameTextField;
        protected CrossFormTextField lastNameTextField;
        protected CrossFormTextField emailTextField;
        protected CrossFormTextField usernameTextField;
        protected CrossFormTextField passwordTextField;
        protected CrossFormTextField confirmPasswordTextField;
        protected CrossButton signUpButton;
        protected CrossButton facebookSignUpButton;
        protected CrossButton loginButton;
        private FacebookLoginHelper mFbHelper;
        /// <summary>
        /// Declared but never assigned or read anywhere in this class.
        /// </summary>
        private AskForAccountDelegate askDelegate;
        private string facebookAccessToken;
        private FacebookUserInfo FbUserInfo;

        protected override void SetupView(View view, Bundle savedInstanceState)
        {
            base.SetupView(view, savedInstanceState);

            // Each control is looked up by its layout id and cast to the Cross wrapper type that
            // the rest of the class works with.
            this.signUpButton = (CrossButton)view.FindViewById<Button>(Resource.Id.signUpActionButton);
            this.loginButton = (CrossButton)view.FindViewById<Button>(Resource.Id.signInActionButton);

            this.facebookSignUpButton = (CrossButton)view.FindViewById<Button>(Resource.Id.fbSignUpActionButton);
            this.firstNameTextField = (CrossFormTextField)view.FindViewById<EditText>(Resource.Id.fnameTF);
            this.lastNameTextField = (CrossFormTextField)view.FindViewById<EditText>(Resource.Id.lnameTF);
            this.emailTextField = (CrossFormTextField)view.FindViewById<EditText>(Resource.Id.emailTF);
            this.usernameTextField = (CrossFormTextField)view.FindViewById<EditText>(Resource.Id.usernameTF);
            this.passwordTextField = (CrossFormTextField)view.FindViewById<EditText>(Resource.Id.passwordTF);
            this.confirmPasswordTextField = (CrossFormTextField)view.FindViewById<EditText>(Resource.Id.confirmPasswordTF);
            this.firstNameTextField.Hint = Vernacular.Catalog.GetString("First Name");
            this.lastNameTextField.Hint = Vernacular.Catalog.GetString("Last Name");
            this.emailTextField.Hint = Vernacular.Catalog.GetString("Email");
            this.usernameTextField.Hint = Vernacular.Catalog.GetString("Username");
            this.passwordTextField.Hint = Vernacular.Catalog.GetString("Password");
            this.confirmPasswordTextField.Hint = Vernacular.Catalog.GetString("Confirm Password");

            this.facebookSignUpButton.Text = Vernacular.Catalog.GetString("Sign Up with Facebook");
            this.loginButton.Text = Vernacular.Catalog.GetString("Sign In");
            this.signUpButton.Text = Vernacular.Catalog.GetString("Next");

            ((TextView)passwordTextField.TextField).InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
            ((TextView)passwordTextField.TextField).TransformationMethod = new Android.Text.Method.PasswordTransformationMethod();

            ((TextView)confirmPasswordTextField.TextField).InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
            ((TextView)confirmPasswordTextField.TextField).TransformationMethod = new Android.Text.Method.PasswordTransformationMethod();


            // Runs at setup so the screen does not open with the soft keyboard showing.
            DismissKeyboardOnAllViews();
        }

        public void ConfirmPasswordReturnClick(object sender, EventArgs e)
        {
            // Handles only editor-action events. The action id is converted and compared with the
            // confirm field's ReturnKeyType, which OnLoad sets to Go. Pressing Go therefore
            // submits exactly as tapping sign-up would, with null sender and args.
            if (e is Android.Widget.TextView.EditorActionEventArgs)
            {
                if (CrossFormTextField.Convert((e as Android.Widget.TextView.EditorActionEventArgs).ActionId).Equals(confirmPasswordTextField.ReturnKeyType))
                {
                    this.CreateAccountButtonClick(null, null);
                }
            }

        }


        override public View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.RegisterViewNormal, container, false);
        }

        public override void OnResume()
        {
            base.OnResume();
            this.ApplyModel();
        }

        /// <summary>
        /// Visits only the direct children of the root view, not nested ones. Children without a
        /// window token are skipped, because HideSoftInputFromWindow needs one.
        /// </summary>
        public void DismissKeyboardOnAllViews()
        {
            InputMethodManager imm = this.Activity.GetSystemService(Android.Content.Context.InputMethodService) as InputMethodManager;
            if (this.View is ViewGroup)
            {
                ViewGroup current = this.View as ViewGroup;
                for (int i = 0; i < current.ChildCount; i++)
                {
                    if (current.GetChildAt(i).WindowToken != null)
                    {
                        imm.HideSoftInputFromWindow(current.GetChildAt(i).WindowToken, 0);
                    }
                }
            }
        }


        /// <summary>
        /// Returns true only when there is an active network and it reports connected. A null
        /// ActiveNetworkInfo, meaning no network, gives false.
        /// </summary>
        public bool IsOnline()
        {
            Android.Net.ConnectivityManager cm =
                (Android.Net.ConnectivityManager)this.Activity.GetSystemService(Android.Content.Context.ConnectivityService);

            Android.Net.NetworkInfo activeNetwork = cm.ActiveNetworkInfo;

            if (activeNetwork != null && activeNetwork.IsConnected)
            {
                return true;
            }

            return false;
        }


        public void ShowLoginScreen()
        {
            // Navigation works only when hosted by a NavigationDrawerActivity; under any other
            // activity the call does nothing.
            if (this.Activity is NavigationDrawerActivity)
            {
                (this.Activity as NavigationDrawerActivity).SetMainFragment(new LoginScreen(), false, true);
            }
        }

        public void ShowRegistrationScreenTwo()
        {
            if (this.Activity is NavigationDrawerActivity)
            {
                // The second screen gets the current text of the name fields, not the values
                // stored in Model.
                RegistrationScreenTwo screen = RegistrationScreenTwo.Create(firstNameTextField.Text, lastNameTextField.Text);
                (this.Activity as NavigationDrawerActivity).SetMainFragment(screen, true, false);
            }
        }

        public string GetLocalizedString(string identifier)
        {
            // Looks a string resource up by its name at runtime. An unknown name gives identifier
            // 0, which GetString cannot resolve.
            int res = this.Activity.Resources.GetIdentifier(identifier, "string", this.Activity.PackageName);
            return base.GetString(res);
        }

        public RegistrationScreenModel Model { get; set; }

        /// <summary>
        /// Paired with UnregisterListeners through OnAppear and OnDisappear. Because C# events
        /// allow duplicate subscriptions, each add needs a matching remove, or handlers stack up
        /// across appear cycles.
        /// </summary>
        private void RegisterListeners()
        {
            this.signUpButton.OnClick += CreateAccountButtonClick;

            this.facebookSignUpButton.OnClick += FacebookSignInClick;
            this.loginButton.OnClick += SignInClick;

            this.confirmPasswordTextField.ReturnClick += ConfirmPasswordReturnClick;
        }



        private void UnregisterListeners()
        {
            this.signUpButton.OnClick -= CreateAccountButtonClick;

            this.facebookSignUpButton.OnClick -= this.FacebookSignInClick;
            this.loginButton.OnClick -= this.SignInClick;

            this.confirmPasswordTextField.ReturnClick -= ConfirmPasswordReturnClick;
        }

        protected override void OnAppear(bool animated)
        {
            base.OnAppear(animated);

            this.RegisterListeners();
        }

        protected override void OnDisappear(bool animated)
        {
            base.OnDisappear(animated);

            this.UnregisterListeners();
        }

        /// <summary>
        /// Model must be non-null. The confirm-password field is not written here, so it keeps
        /// whatever text it already holds.
        /// </summary>
        protected void ApplyModel()
        {
            this.firstNameTextField.Text = Model.GivenName;
            this.lastNameTextField.Text = Model.Surname;
            this.emailTextField.Text = Model.Email;
            this.usernameTextField.Text = Model.Username;
            this.passwordTextField.Text = Model.Password;

        }

        /// <summary>
        /// Stores both password fields so the Model's PasswordsMatch check can compare them during
        /// validation.
        /// </summary>
        protected void SaveModel()
        {
            Model.GivenName = this.firstNameTextField.Text;
            Model.Surname = this.lastNameTextField.Text;
            Model.Email = this.emailTextField.Text;
            Model.Username = this.usernameTextField.Text;

            Model.Password = this.passwordTextField.Text;
            Model.Password2 = this.confirmPasswordTextField.Text;
        }

        protected void PromoCodeInfoButtonClick(object sender, EventArgs e)
        {

            this.ShowMessage("Implement me!");
            this.SaveModel();
        }

        protected virtual void CreateAccountButtonClick(object sender, EventArgs e)
        {

            // Hides the keyboard through the confirm-password field's window token before any
            // dialog or progress indicator appears.
            if (this.Activity.GetSystemService(Android.Content.Context.InputMethodService) is InputMethodManager)
            {
                InputMethodManager imm = this.Activity.GetSystemService(Android.Content.Context.InputMethodService) as InputMethodManager;
                imm.HideSoftInputFromWindow(confirmPasswordTextField.TextField.WindowToken, 0);
            }


            this.SaveModel();
            // Model.UserId being null means no account exists yet, so the fields are validated and
            // an account is created. Once UserId is set, for example after account creation
            // succeeded but the promo code was rejected, the same button retries the code instead.
            // RedeemCode and PromoCodeUsed relabel the button to match.
            if (Model.UserId == null && this.ValidateRegistrationFields())
            {
                // Disabled before the asynchronous call to block a second submission. Every
                // failure branch of NewAccountCreated turns the fields back on.
                this.SetFieldsEnabled(false);
                SyncingLayer.Instance.CreateAccount(this.Model.Username, this.Model.Email, this.Model.Password, this.Model.GivenName, this.Model.Surname, NewAccountCreated);
                String text = Vernacular.Catalog.GetString("Creating account...");
                this.ShowProgress(null, text);
            }
            else if (Model.UserId != null)
            {
                this.RedeemCode();
            }
        }

        //facebook
        private void FacebookSignInClick(object sender, EventArgs ea)
        {
            // Connectivity is checked first. The Facebook result goes to
            // mFbHelper.OnFacebookLogin, which exists only after OnLoad has created the helper.
            if (IsOnline())
            {
                String text = Vernacular.Catalog.GetString("Logging into Facebook");
                this.ShowProgress(null, text);
                FacebookLoginCommand login = new FacebookLoginCommand(FitnessBandCore.BusinessLayer.FacebookPermissions, mFbHelper.OnFacebookLogin, this);
                login.Execute();
            }
            else
            {
                this.ShowMessage(Vernacular.Catalog.GetString("No internet connection found."));
            }
        }



        private void SignInClick(object sender, EventArgs e)
        {
            this.ShowLoginScreen();
        }

        protected void GoToNextScreen()
        {
            // Called from network callbacks, so hiding the progress indicator and navigating are
            // moved to the main thread.
            this.RunOnMainThread(() =>
            {
                this.HideProgress();
                ShowRegistrationScreenTwo();
            });
        }


        /// <summary>
        /// A null response is shown as a generic failure. A failure response shows the server's
        /// error text, and in both cases the fields are re-enabled. On success the new id goes into
        /// Model.UserId, which marks the account as created. A non-empty promo code is redeemed
        /// next; otherwise registration is logged, the user's details are fetched, and the trimmed
        /// names are written into them before navigating.
        /// </summary>
        protected void NewAccountCreated(UserRegistrationResponse response)
        {
            if (response == null)
            {
                this.ShowMessage(Vernacular.Catalog.GetString("Account creation failed. The username or email may already be tied to an existing account."));
                this.SetFieldsEnabled(true);
                this.RunOnMainThread(() => this.HideProgress());
                return;
            }
            if (response.success)
            {
                Model.UserId = response.user._id;
                if (Model.PromoCode != null && Model.PromoCode.Length > 0)
                {
                    RedeemCode();
                }
                else
                {
                    this.LogRegistration();
                    this.BusinessLayer.GetUserDetails((detailsResponse) =>
                    {

                        if (detailsResponse != null)
                        {
                            RunOnMainThread(() =>
                            {
                                // The name text fields, not Model, are the source of the saved
                                // first and last names. They are written both to the personal
                                // record and to the es_ name fields.
                                detailsResponse.user.personal.firstname = firstNameTextField.Text.Trim();
                                detailsResponse.user.personal.lastname = lastNameTextField.Text.Trim();
                                detailsResponse.user.es_firstname = firstNameTextField.Text.Trim();
                                detailsResponse.user.es_lastname = lastNameTextField.Text.Trim();

                                SyncingLayer.Instance.FitnessBandDataManager.SaveUser(detailsResponse.user);
                            });
                        }

                        // Sits outside the null check, so the user moves on to the next screen
                        // even when the details fetch returns null.
                        GoToNextScreen();

                    });
                }

            }
            else
            {
                string message = response.error;
                this.ShowMessage(message);
                this.SetFieldsEnabled(true);
                this.RunOnMainThread(() => this.HideProgress());
            }
        }



        /// <summary>
        /// Mirrors NewAccountCreated for the Facebook path, but takes the id from NewMeResponse.id
        /// rather than from a nested user object.
        /// </summary>
        protected void NewFacebookAccountCreated(NewMeResponse response)
        {
            if (response == null)
            {
                this.ShowMessage(Vernacular.Catalog.GetString("Account creation failed. The username or email may already be tied to an existing account."));
                this.SetFieldsEnabled(true);
                this.RunOnMainThread(() => this.HideProgress());
                return;
            }



            // Also counts as success when success is false but error is null or empty. For
            // example, success=false with error="" still stores the id and continues.
            if (response.success || String.IsNullOrEmpty(response.error))
            {
                Model.UserId = response.id;
                if (Model.PromoCode != null && Model.PromoCode.Length > 0)
                {
                    RedeemCode();
                }
                else
                {
                    this.LogRegistration();
                    this.BusinessLayer.GetUserDetails((detailsResponse) =>
                    {

                        if (detailsResponse != null)
                        {
                            RunOnMainThread(() =>
                            {
                                detailsResponse.user.personal.firstname = firstNameTextField.Text.Trim();
                                detailsResponse.user.personal.lastname = lastNameTextField.Text.Trim();
                                detailsResponse.user.es_firstname = firstNameTextField.Text.Trim();
                                detailsResponse.user.es_lastname = lastNameTextField.Text.Trim();

                                SyncingLayer.Instance.FitnessBandDataManager.SaveUser(detailsResponse.user);
                            });
                        }

                        GoToNextScreen();

                    });
                }

            }
            else
            {
                string message = response.error;
                this.ShowMessage(message);
                this.SetFieldsEnabled(true);
                this.RunOnMainThread(() => this.HideProgress());
            }
        }


        /// <summary>
        /// A valid code disables the form and calls RedeemPromoCode, which reports back to
        /// PromoCodeUsed. An invalid code re-enables the button and relabels it with the
        /// redeem_code string, so the next tap, with UserId already set, comes back here.
        /// </summary>
        protected void RedeemCode()
        {
            if (ValidatePromoCode())
            {
                this.SetFieldsEnabled(false);
                BusinessLayer.RedeemPromoCode(Model.UserId, Model.PromoCode, PromoCodeUsed);
                String text = Vernacular.Catalog.GetString("Redeeming promo code...");
                this.ShowProgress(null, text);

            }
            else
            {
                this.SetPromoCodeFieldEnabled(true);
                this.SetButtonsEnabled(true);
                this.SetCreateAccountButtonText(this.GetLocalizedString("redeem_code"));
            }

        }


        /// <summary>
        /// A null response shows a fixed message and re-enables the buttons. Otherwise the message
        /// begins with "code success: " plus the flag. On failure the server error is appended on a
        /// new line and the button is re-enabled and relabelled for retry. The message is shown
        /// whether the redemption succeeded or failed.
        /// </summary>
        protected void PromoCodeUsed(RedeemPromoCodeResponse response)
        {
            if (response == null)
            {
                this.ShowMessage("RedeemPromoCodeResponse was null");
                this.SetButtonsEnabled(true);
                this.RunOnMainThread(() => this.HideProgress());
                return;
            }

            string message = "code success: " + response.success;
            if (response.success)
            {
                GoToNextScreen();
            }
            else
            {
                message += "\n" + response.error;
                this.SetPromoCodeFieldEnabled(true);
                this.SetButtonsEnabled(true);
                this.SetCreateAccountButtonText(this.GetLocalizedString("redeem_code"));
            }
            this.ShowMessage(message);
            this.RunOnMainThread(() => this.HideProgress());

        }


        /// <summary>
        /// Applies one state to the registration fields, the promo field and the buttons in a
        /// single call, so callers toggle the whole form together.
        /// </summary>
        protected void SetFieldsEnabled(bool enabled)
        {
            this.SetRegistrationFieldsEnabled(enabled);
            this.SetPromoCodeFieldEnabled(enabled);
            this.SetButtonsEnabled(enabled);
        }

        /// <summary>
        /// Toggles five fields on the main thread, since callers include network callbacks. The
        /// confirm-password field is not part of this set.
        /// </summary>
        protected virtual void SetRegistrationFieldsEnabled(bool enabled)
        {
            this.RunOnMainThread(() =>
            {

                this.firstNameTextField.Enabled = enabled;
                this.lastNameTextField.Enabled = enabled;
                this.emailTextField.Enabled = enabled;
                this.usernameTextField.Enabled = enabled;
                this.passwordTextField.Enabled = enabled;
            });
        }

        protected void SetPromoCodeFieldEnabled(bool enabled)
        {
            this.RunOnMainThread(() =>
            {
            });
        }


        /// <summary>
        /// Only the sign-up button is toggled; the Facebook and sign-in buttons stay usable.
        /// </summary>
        protected void SetButtonsEnabled(bool enabled)
        {
            this.RunOnMainThread(() =>
            {
                this.signUpButton.Enabled = enabled;
            });
        }



        /// <summary>
        /// Every field gets Next as its return key except confirm-password, which gets Go to match
        /// ConfirmPasswordReturnClick. Autocorrection is turned off on all six fields.
        /// </summary>
        protected override void OnLoad()
        {
            base.OnLoad();

            this.firstNameTextField.AutoCorrectionType = FormTextFieldAutoCorrectionType.No;
            this.lastNameTextField.AutoCorrectionType = FormTextFieldAutoCorrectionType.No;
            this.emailTextField.AutoCorrectionType = FormTextFieldAutoCorrectionType.No;
            this.usernameTextField.AutoCorrectionType = FormTextFieldAutoCorrectionType.No;
            this.passwordTextField.AutoCorrectionType = FormTextFieldAutoCorrectionType.No;
            this.confirmPasswordTextField.AutoCorrectionType = FormTextFieldAutoCorrectionType.No;
            this.firstNameTextField.ReturnKeyType = FormTextFieldReturnKeyType.Next;
            this.lastNameTextField.ReturnKeyType = FormTextFieldReturnKeyType.Next;
            this.emailTextField.ReturnKeyType = FormTextFieldReturnKeyType.Next;
            this.usernameTextField.ReturnKeyType = FormTextFieldReturnKeyType.Next;
            this.passwordTextField.ReturnKeyType = FormTextFieldReturnKeyType.Next;
            this.confirmPasswordTextField.ReturnKeyType = FormTextFieldReturnKeyType.Go;
            this.ApplyModel();




            // The helper shares this screen and the same Model instance, so data from a Facebook
            // login lands in the Model that ApplyModel and SaveModel use.
            this.mFbHelper = new FacebookLoginHelper()
            {
                CurrentScreen = this,
                Model = this.Model,
            };
        }

        protected void SetCreateAccountButtonText(String text)
        {
            this.RunOnMainThread(() =>
            {
                this.signUpButton.Text = text;
            });
        }

        /// <summary>
        /// The result rests only on StringUtils.ValidPromoCode applied to Model.PromoCode.
        /// </summary>
        protected bool ValidatePromoCode()
        {
            bool valid = true;
            if (!StringUtils.ValidPromoCode(Model.PromoCode))
            {
                this.RunOnMainThread(() =>
                {
                });
                valid = false;
            }
            else
            {
                this.RunOnMainThread(() =>
                {
                });
            }
            return valid;
        }

        /// <summary>
        /// Checks every field instead of stopping at the first failure, so all errors show at once.
        /// A field that passes has its earlier error cleared.
        /// </summary>
        protected virtual bool ValidateRegistrationFields()
        {
            bool valid = true;
            if (!Model.GivenNameValid())
            {
                firstNameTextField.Error = Vernacular.Catalog.GetString("Name cannot be empty");
                valid = false;
            }
            else
            {
                firstNameTextField.Error = null;
            }

            if (!Model.SurnameValid())
            {
                lastNameTextField.Error = Vernacular.Catalog.GetString("Name cannot be empty");
                valid = false;
            }
            else
            {
                lastNameTextField.Error = null;
            }
            if (!Model.EmailValid())
            {
                emailTextField.Error = Vernacular.Catalog.GetString("Invalid email");
                valid = false;
            }
            else
            {
                emailTextField.Error = null;
            }

            // The username checks form a chain, so only the first failing rule's message appears.
            // The order is too short, too long, spaces, special characters, then the 24-character
            // hex rule.
            if (Model.UsernameTooShort())
            {
                usernameTextField.Error = Vernacular.Catalog.GetString("Username must be at least 4 characters");
                valid = false;
            }
            else if (Model.UsernameTooLong())
            {
                usernameTextField.Error = Vernacular.Catalog.GetString("Username must be at most 40 characters");
                valid = false;
            }
            else if (Model.UsernameHasSpaces())
            {
                usernameTextField.Error = Vernacular.Catalog.GetString("Username cannot have spaces");
                valid = false;
            }
            else if (!Model.ValidUserName())
            {
                usernameTextField.Error = Vernacular.Catalog.GetString("Username cannot have special characters");
                valid = false;
            }
            else if (Model.IsTwentyFourCharacterHexString())
            {
                usernameTextField.Error = Vernacular.Catalog.GetString("24-Character hex strings not allowed");
                valid = false;
            }
            else
            {
                usernameTextField.Error = null;
            }


            if (!Model.PasswordValid())
            {
                passwordTextField.Error = Vernacular.Catalog.GetString("Password must be at least 8 characters");
                valid = false;
            }
            else
            {
                passwordTextField.Error = null;
            }
            if (!Model.PasswordsMatch())
            {
                confirmPasswordTextField.Error = Vernacular.Catalog.GetString("Passwords do not match");
                valid = false;
            }
            else
            {
                confirmPasswordTextField.Error = null;
            }

            return valid;

        }

        /// <summary>
        /// Virtual, so subclasses can change the analytics event. It runs only when no promo code
        /// is pending, just before the details fetch.
        /// </summary>
        protected virtual void LogRegistration()
        {
            GAUtil.LogEvent("REGISTRATION");
        }
    }
}
