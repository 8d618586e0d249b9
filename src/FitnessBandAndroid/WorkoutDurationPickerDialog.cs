/*
 * Asks how long a workout lasted, using an hours wheel and a minutes wheel, and hands both values
 * to a callback. The hours wheel is the first picker in the shared duration layout. The minutes
 * wheel is created in code on the first resume and appended to the same container. Every resume
 * refills both wheels from the provider and resets Hours and Minutes to its initial values, and
 * Set passes them to the callback before dismissing.
 */
using System;
using System.Text;
using global::Android.App;
using global::Android.Content;
using global::Android.OS;
using global::Android.Widget;
using global::Android.Views;
using bellalio;
using FitnessBandCore;
using Vernacular;

namespace FitnessBandAndroid {
    public class WorkoutDurationPickerDialog : global::Android.App.DialogFragment {

        private Action<int, int> Callback;

        public MoveTimePickerProvider Provider;

        public int Hours { get; set; }
        public int Minutes { get; set; }
        
        private LinearLayout Layout;
        private NumberPicker HourPicker,MinutePicker;

        /// <summary>
        /// The only constructor; Provider must be non-null because SetupPickers reads it without a
        /// check.
        /// </summary>
        public WorkoutDurationPickerDialog(MoveTimePickerProvider provider, Action<int, int> callback) {
            this.Provider = provider;
            this.Callback = callback;
        }

        public override Dialog OnCreateDialog (Bundle savedInstanceState) {

            var dialog = new Dialog(Activity);
            dialog.SetTitle (Catalog.GetString ("How long did you workout?"));
            dialog.SetContentView (Resource.Layout.WorkoutDurationPickerDialogView);

            return dialog;
        }
        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {

            var view = inflater.Inflate (Resource.Layout.WorkoutDurationPickerDialogView, container);

            if(view != null) {

                this.Layout = view.FindViewById<LinearLayout> (Resource.Id.wheelContainer);
                // A weight sum of 2 leaves room for the two wheels.
                this.Layout.WeightSum = 2;

                HourPicker = view.FindViewById<NumberPicker> (Resource.Id.startTimeHours);
                // Cleared here so SetupPickers creates and adds the minutes wheel once per
                // inflated view.
                MinutePicker = null;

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
            
            this.SetupPickers();
        }

        private void SetupPickers() {

            this.Hours = Provider.InitialHour;
            this.Minutes = Provider.InitialMinute;

            if(MinutePicker == null) {
                MinutePicker = new NumberPicker(Activity);
                Layout.AddView(MinutePicker);
            }

            // Component 0 fills the hours wheel and every other component fills the minutes wheel.
            // Each wheel gets titles 0 to rowCount minus 1 and starts at the provider's starting
            // index.
            for(int component = 0; component < this.Provider.GetComponentCount(); component++) {
                var options = new string[Provider.GetRowCount(component)];

                for(int i = 0; i < this.Provider.GetRowCount(component); i++) {
                    options[i] = this.Provider.GetTitleForRow(component, i);
                }

                var picker = component == 0 ? HourPicker : MinutePicker;
                picker.SetDisplayedValues (options);
                picker.MinValue = 0;
                picker.MaxValue = this.Provider.GetRowCount (component) - 1;
                picker.Value = this.Provider.GetStartingIndexForComponent (component);
                picker.DescendantFocusability = global::Android.Views.DescendantFocusability.BlockDescendants;
                picker.ValueChanged += ItemSelected;
            }
        }
        
        /// <summary>
        /// Finds the moved wheel by comparing the sender with each wheel reference and stores its
        /// row index, so after a change Hours and Minutes hold row indices into the provider's
        /// rows.
        /// </summary>
        private void ItemSelected(object sender, NumberPicker.ValueChangeEventArgs e) {
            if((NumberPicker)sender == HourPicker) {
                Hours = HourPicker.Value;
            }
            if((NumberPicker)sender == MinutePicker) {
                Minutes = MinutePicker.Value;
            }
        }

        private void btnCancelPressed() {
            this.Dismiss();
        }

        /// <summary>
        /// Passes the current Hours and Minutes, which are the provider's initial values if no
        /// wheel was moved.
        /// </summary>
        private void btnSetPressed() {
            if(this.Callback != null) {
                this.Callback(this.Hours, this.Minutes);
            }
            this.Dismiss();
        }
    }
}
