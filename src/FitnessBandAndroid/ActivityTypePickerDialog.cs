/*
 * Shows a one-column wheel of activity types and reports the chosen one through a callback.
 * OnCreateView inflates the shared duration layout, keeps its first wheel and wires the Cancel and
 * Set buttons. OnResume fills that wheel from the provider on every resume, or dismisses at once
 * when no provider is set. Scrolling the wheel updates ActivityType through the provider's row
 * lookup, and Set passes whatever ActivityType holds to the callback before dismissing.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using bellalio;
using FitnessBandCore;
using Vernacular;


namespace FitnessBandAndroid {
    public class ActivityTypePickerDialog : global::Android.App.DialogFragment {

        /// <summary>
        /// Called only by Set; it stays null after the parameterless constructor, in which case Set
        /// just dismisses.
        /// </summary>
        private Action<PossibleActivitiesResponse> Callback;

        public ActivityTypePickerProvider Provider;

        public PossibleActivitiesResponse ActivityType { get; set; }
        
        private NumberPicker picker;

        /// <summary>
        /// Leaves Provider and Callback null, so a dialog built this way dismisses itself in
        /// OnResume.
        /// </summary>
        public ActivityTypePickerDialog() {
        }

        public ActivityTypePickerDialog(ActivityTypePickerProvider provider, Action<PossibleActivitiesResponse> callback) {
            this.Provider = provider;
            this.Callback = callback;
        }

        public override Dialog OnCreateDialog (Bundle savedInstanceState) {

            var dialog = new Dialog(Activity);
            dialog.SetTitle (Catalog.GetString ("What did you do?"));
            // The duration layout is reused, so the activity wheel is the view with id
            // startTimeHours.
            dialog.SetContentView (Resource.Layout.WorkoutDurationPickerDialogView); // same dialog view...

            return dialog;
        }
        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {

            var view = inflater.Inflate (Resource.Layout.WorkoutDurationPickerDialogView, container);

            if(view != null) {

                picker = view.FindViewById<NumberPicker> (Resource.Id.startTimeHours);

                var btnCancel = view.FindViewById<Button> (Resource.Id.cancel);
                btnCancel.Text = Catalog.GetString ("Cancel");
                btnCancel.Click += (sender, e) => {
                    btnCancelPressed();
                };

                var btnSet = view.FindViewById<Button> (Resource.Id.set);
                btnSet.Text = Catalog.GetString ("Set");
                btnSet.Click += (sender, e) => {
                    btnSetPressed();
                };
            }
        
            return view;
        }

        public override void OnResume() {
            base.OnResume();
            if (Provider == null) {
                Dismiss();
                return;
            }
            
            this.SetupPicker();
        }

        private void SetupPicker() {
            // Only component 0 is read: with 5 rows the titles fill indices 0 to 4 and MaxValue
            // becomes 4.
            var options = new string[Provider.GetRowCount(0)];
            for(int i = 0; i < this.Provider.GetRowCount(0); i++) {
                options[i] = this.Provider.GetTitleForRow(0, i);
            }

            // Reset to the provider's initial type on every resume, matching the starting index
            // set on the wheel below.
            this.ActivityType = this.Provider.InitialType;

            this.picker.SetDisplayedValues (options);
            this.picker.MinValue = 0;
            this.picker.MaxValue = this.Provider.GetRowCount (0) - 1;
            this.picker.Value = this.Provider.GetStartingIndexForComponent (0);
            this.picker.DescendantFocusability = global::Android.Views.DescendantFocusability.BlockDescendants;
            // Removing first keeps repeated resumes from attaching ItemSelected more than once.
            this.picker.ValueChanged -= ItemSelected;
            this.picker.ValueChanged += ItemSelected;
        }
        
        private void ItemSelected(object sender, NumberPicker.ValueChangeEventArgs e) {
            int row = this.picker.Value;
            this.ActivityType = Provider.GetTypeAtRow(row);
        }

        private void btnCancelPressed() {
            this.Dismiss();
        }

        private void btnSetPressed() {
            if(this.Callback != null) {
                this.Callback(this.ActivityType);
            }
            this.Dismiss();
        }
    }
}
