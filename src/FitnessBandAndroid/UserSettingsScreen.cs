/*
 * Fragment that shows the signed-in user's settings in a ListForm backed by a
 * UserSettingsListProvider, with a custom gender row and dialog pickers for height and weight.
 * OnResume picks a path from authentication state: load details through the business layer, go
 * back, or fetch them with an async API call. The first and last paths go through RefreshContent,
 * which builds a new provider and syncs the gender buttons. Edits flow from ListForm events and
 * picker callbacks into the provider, and OnPause saves dirty changes and updates the band's watch
 * setting.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using FitnessBandCore;
using bellalio;
using Vernacular;
using System.Diagnostics;

namespace FitnessBandAndroid {
    public class UserSettingsScreen : FitnessBandFragment, ListForm.ListFormCustomInputDelegate, ListForm.ListFormCustomRowRendererDelegate
    {
        /// <summary>
        /// Replaced by each RefreshContent and null until the first one, which OnPause checks for;
        /// handlers read this field, so they act on the latest provider.
        /// </summary>
        UserSettingsListProvider Provider;
        /// <summary>
        /// Assigned by both the resume path and BlockUI; OnPause, GoBack, UnblockUI and
        /// GotUserDetails dismiss whichever dialog is current.
        /// </summary>
        ProgressDialog progDialog;

        ListForm lstSettings;
        ImageButton btnMale;
        ImageButton btnFemale;
        /// <summary>
        /// Inflated once here and handed out by GetCustomRow as the view for section 1, row 0.
        /// </summary>
        LinearLayout _genderButtonRow;

        public UserSettingsScreen ()
        {
        }


        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate (Resource.Layout.UserSettingsScreen, null);
            if (view == null) return null;
            lstSettings = view.FindViewById<ListForm>(Resource.Id.lstSettings);

            lstSettings.CustomInputDelegate = this;
            lstSettings.OnValueChangedAtRow += HandleOnValueChangedAtRow;

            lstSettings.CustomRowRendererDelegate = this;


            // Built once so the same buttons and click handlers are reused every time the list
            // asks for the gender row.
            _genderButtonRow = (LinearLayout)LayoutInflater.From (Activity).Inflate (Resource.Layout.GenderButtonRow,null,false);
            btnMale = _genderButtonRow.FindViewById<ImageButton> (Resource.Id.ib_gender_opt_male);
            // Marking the provider dirty is what makes OnPause save the new gender, since
            // GenderButtonPressed only edits the user object.
            btnMale.Click += (sender, e) => { Provider.Dirty(); GenderButtonPressed(sender,e); };
        

            btnFemale = _genderButtonRow.FindViewById<ImageButton> (Resource.Id.ib_gender_opt_female);
            btnFemale.Click += (sender, e) => { Provider.Dirty(); GenderButtonPressed(sender,e); };

        
            return view;
        }

        public override void OnResume ()
        {
            base.OnResume ();
            Activity.SetProximaTitle (Catalog.GetString("USER"));                
            // Shows the current session data at once, then requests fresh details; GotUserDetails
            // refreshes again and dismisses the dialog.
            if (BusinessLayer.IsAuthenticated () &&  BusinessLayer.UserSession.User != null) {
                //API call to get user details
                RefreshContent ();
                BusinessLayer.GetUserDetails (GotUserDetails);
                progDialog = new ProgressDialog (Activity);
                progDialog.Indeterminate = true;
                progDialog.SetMessage (Resources.GetString(Resource.String.PatientGeneric_LoadingText));

                if (Activity != null && !Activity.IsFinishing)
                    progDialog.Show ();
            } 
            else if (!BusinessLayer.IsAuthenticated ()) {
                Toaster (Catalog.GetString ("You are not logged in"));
                GoBack ();
            } 
            else if (BusinessLayer.UserSession.User == null) {
                // Authenticated but without a user object: fetch the details directly instead.
                Logger.L ("FacebookLoginHelper", "User is null");
                GetUserDetails ();
            }
        }

        /// <summary>
        /// Being async void, nothing awaits it, so exceptions from the request cannot reach a
        /// caller. The loading dialog covers the call, and content refreshes only when the session
        /// then holds a user.
        /// </summary>
        async void GetUserDetails(){
            BlockUI ();
            var response = await APIRequest.GetUserDetailsAsync();
            UnblockUI ();
            if (BusinessLayer.UserSession.User != null)
                RefreshContent ();
        }

        void BlockUI(){
            progDialog = new ProgressDialog (Activity);
            progDialog.Indeterminate = true;
            progDialog.SetMessage (Resources.GetString(Resource.String.PatientGeneric_LoadingText));

            if (Activity != null && !Activity.IsFinishing)
                progDialog.Show ();
        }

        void UnblockUI(){
            progDialog.Dismiss ();
        }

        void HandleOnValueChangedAtRow (object sender, ListForm.FormRowValueChangedEventArgs e)
        {
           // Copies the edited value into the provider at the section and row the list reports.
           Provider.SetValueAtRow (e.Section, e.Row, e.Value);
        }

        public void GotUserDetails (UserDetailsResponse response)
        {
            // The callback can arrive after the fragment is detached; with no activity there is no
            // UI thread to post to, so the result is dropped.
            if (Activity == null)
                return;
            
            // Posted to the UI thread because RefreshContent and Dismiss touch views; the dialog
            // is dismissed whether or not the response succeeded.
            Activity.RunOnUiThread (() => {
                if(response != null && response.success){//Successful response
                    RefreshContent();
                }
                progDialog.Dismiss();
            });

        }


        /// <summary>
        /// Builds a fresh provider from the business layer and the view's locale language, attaches
        /// it to the list, then presses the matching gender button. Any gender other than exactly
        /// "male", including null, selects female.
        /// </summary>
        void RefreshContent ()
        {
            //wire the user to the fitnesss list provider
            Provider = new UserSettingsListProvider (BusinessLayer,this.View.Context.Resources.Configuration.Locale.Language);
            lstSettings.ListProvider = Provider;

            if ("male".Equals (Provider.User.personal.gender)) {
                GenderButtonPressed (btnMale, null);
            } else {
                GenderButtonPressed (btnFemale, null);
            }
        }

        public override void OnPause ()
        {
            base.OnPause ();
            if (progDialog != null)
                progDialog.Dismiss ();
            // Saves only when a provider with a user exists and reports unsaved changes, then
            // updates the band's watch setting through the business layer.
            if (Provider != null) {
                if (Provider.User != null) {
                    if (Provider.IsDirty ()) {
                        Provider.UpdateUserDetails ();
                        BusinessLayer.SetFitnessBandWatchSetting ();
                    }
                }
            }
        }

        /// <summary>
        /// Compares the sender by reference with btnMale, so any other sender sets female. Stores
        /// the gender on the user, gives one button the selected background and clears the other
        /// with resource 0.
        /// </summary>
        void GenderButtonPressed(object sender, EventArgs e){
            if (sender == btnMale) {
                Provider.User.personal.gender = "male";
                btnMale.SetBackgroundResource (Resource.Drawable.MaleFemale_Icon_SelectedMale);
                btnFemale.SetBackgroundResource (0);
            } else {
                Provider.User.personal.gender = "female";
                btnFemale.SetBackgroundResource (Resource.Drawable.MaleFemale_Icon_SelectedMale);
                btnMale.SetBackgroundResource (0);
            }
        }

        void GoBack ()
        {
            // Leaves this screen and closes any loading dialog left open.
            FragmentManager.PopBackStack ();
            if (progDialog != null)
                progDialog.Dismiss ();
        }

        /// <summary>
        /// ListForm calls this for custom input. Section 0 row 3 opens the height picker and row 4
        /// the weight picker, whose callbacks pass the chosen value back later. Every other cell,
        /// such as section 0 row 2, gets valueCallback(null) at once.
        /// </summary>
        public void ShowCustomInput (int section, int row, Action<object> valueCallback)
        {
            bool pickerReturned = false;
            if (section == 0) {
                if (row == 3) {
                    AddHeightPicker ((height) => valueCallback(height));
                    pickerReturned = true;
                } else if (row == 4) {
                    AddWeightPicker ((weight) => valueCallback(weight)); 
                    pickerReturned = true;
                }
            } 
            if (!pickerReturned)
                valueCallback (null);
        }

        /// <summary>
        /// Units follow the business layer's metric setting, but the provider is seeded in meters
        /// either way, and the dialog reports a double through callback.
        /// </summary>
        void AddHeightPicker (Action<double> callback)
        {

            var ctx = Activity;

            if (ctx != null) {
                HeightPickerProvider provider;
                if (ctx.BusinessLayer.IsUserMetric ()) {
                    provider = new MetricHeightPickerProvider ();
                } else {
                    provider = new ImperialHeightPickerProvider ();
                }
                provider.InitialHeightMeters = Provider.User.personal.height;

                var DialogFragment = new HeightPickerDialog (callback, provider);

                if (ctx != null && !ctx.IsFinishing) {
                    DialogFragment.Show (ctx.FragmentManager, null);
                }
            }

        }

        /// <summary>
        /// Same pattern as the height picker, seeded with the stored weight in kilograms whichever
        /// unit is shown.
        /// </summary>
        void AddWeightPicker (Action<double> callback)
        {

            var ctx = Activity;

            if (ctx != null) {
                WeightPickerProvider provider;
                if (ctx.BusinessLayer.IsUserMetric ()) {
                    provider = new MetricWeightPickerProvider();
                } else {
                    provider = new ImperialWeightPickerProvider ();
                }
                provider.InitialWeightKg = Provider.User.personal.weightKg;

                var DialogFragment = new WeightPickerDialog (callback, provider);

                if (ctx != null && !ctx.IsFinishing) {
                    DialogFragment.Show (ctx.FragmentManager, null);
                }
            }

        }




        /// <summary>
        /// Returns the shared gender row for section 1 row 0 and null elsewhere, so ListForm draws
        /// its standard row. inputField is always null, so no custom row exposes a text field.
        /// </summary>
        public View GetCustomRow(IndexPath path, bool isRegularInput, out EditText inputField){
            inputField = null;

            if (path.Section == 1 && path.Row == 0) {
                //gender cell
                return _genderButtonRow;
            }
           

            //use standard row
            return null;
        }


    }
}
