/*
 * A screen where the user types a barcode by hand. When it appears it focuses the barcode field
 * and raises the keyboard, and when it leaves it hides the keyboard again. Submitting a non-empty
 * value hides the keyboard and awaits LogNutritionScreen.DoSearchByBarcode. The back arrow and the
 * back-to-scanner button both cancel barcode entry, and the back-to-scanner button also shows the
 * scanner again.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Views.InputMethods;
using Android.Support.V4.App;
using bellalio;
using bellalioandroid;
using Vernacular;
using FitnessBandCore;


namespace FitnessBandAndroid
{
    public class SearchFoodKeyboardScreen : LogNutritionFragmentBase
    {
        private ImageButton backToScannerButton;
        private ImageButton cancelButton;
        private ProximaEditText barcodeEditText;

        public SearchFoodKeyboardScreen()
        {
        }

        /// <summary>
        /// The view is only inflated here. Finding and wiring its controls happens in SetupView.
        /// </summary>
        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate (Resource.Layout.screen_log_food_keyboard, container, false);
            return view;
        }

        protected override void SetupView (View view, Bundle savedInstanceState)
        {
            // Views must be found before handlers are attached to them, so AssignScreenObjects
            // runs before WireUpButtonActions.
            base.SetupView (view, savedInstanceState);
            AssignScreenObjects ();
            WireUpButtonActions ();
        }

        protected override void OnAppear (bool animated)
        {
            base.OnAppear (animated);

            var inputMethodManager = Activity.GetSystemService(Android.Content.Context.InputMethodService) 
                as InputMethodManager;

            if (inputMethodManager != null)
            {
                // Focus goes to the barcode field first, so the soft keyboard that is forced open
                // types into it.
                barcodeEditText.RequestFocus();
                inputMethodManager.ShowSoftInput (barcodeEditText, 
                                                  ShowFlags.Forced);
                inputMethodManager.ToggleSoftInput (ShowFlags.Forced,
                                                        HideSoftInputFlags.ImplicitOnly);
            }
        }

        protected override void OnDisappear(bool animated)
        {
            base.OnDisappear(animated);
            // Hides the keyboard so it does not stay up over the next screen.
            Activity.DismissKeyboardFromAllViews();
        }

        protected override int LeftActionBarButtonResource()
        {
            return Resource.Drawable.BackIconWhite;
        }

        protected override int RightActionBarButtonResource()
        {
            return -1;
        }
        
        protected override string ActionBarTitle()
        {
            return Catalog.GetString("ENTER BARCODE");
        }

        protected override void OnLeftButtonTapped (object sender, System.EventArgs e)
        {
            // The action-bar back button only cancels barcode entry, unlike backToScannerButton,
            // which also reopens the scanner.
            LogNutritionScreen.CancelBarcode ();
        }

        protected override void OnRightButtonTapped (object sender, System.EventArgs e)
        {
            //Do Nothing
        }

        private void AssignScreenObjects ()
        {
            backToScannerButton = View.FindViewById<ImageButton> (Resource.Id.backToScannerButton);
            barcodeEditText = View.FindViewById<ProximaEditText> (Resource.Id.barcodeEditText);

            var titleTextView = View.FindViewById<ProximaTextView> (Resource.Id.titleTextView);
            titleTextView.Text = Catalog.GetString("Enter the 12 or 13 digit barcode", "shows on a screen where the user must type in the numbers that appear below a barcode on a food package");
        }

        private void WireUpButtonActions ()
        {
            backToScannerButton.Click += (sender, e) => {
                LogNutritionScreen.CancelBarcode ();
                LogNutritionScreen.ShowScanner ();
            };

			barcodeEditText.EditorAction += async (sender, e) => {
				// Runs only when the field has text, and only for the Done action or a key-up
				// event, so the key-down half of a key press does not start a search.
				if(barcodeEditText.Length() > 0 && (e.ActionId == ImeAction.Done || (e.Event != null && e.Event.Action == KeyEventActions.Up)))
				{
                    Activity.DismissKeyboardFromAllViews();
                    await LogNutritionScreen.DoSearchByBarcode(barcodeEditText.Text);
				}
			};

        }



    }
}
