/*
 * An overlay shown over a barcode scanner, with a title and two buttons. Cancel stops the scanner,
 * and the keyboard button stops it and then invokes OnManualKeyboardEntryRequested so the owner
 * can switch to typed entry.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using ZXing.Mobile;
using Vernacular;
using bellalio;

namespace FitnessBandAndroid
{
	public class SearchFoodBarcodeView : RelativeLayout
	{
		private ImageButton cancelButton;
		private ImageButton keyboardButton;
        public MobileBarcodeScanner scanner { get; set; }

        public Action OnManualKeyboardEntryRequested;

		/// <summary>
		/// Every constructor runs Initialize, so the layout and buttons are set up whether the view
		/// is made in code or inflated from XML.
		/// </summary>
		public SearchFoodBarcodeView (Context context) : base(context)
		{
			Initialize(context);
		}

		public SearchFoodBarcodeView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize (context);
		}

		public SearchFoodBarcodeView (Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize (context);
		}

		private void Initialize(Context context) {
            LayoutInflater.FromContext (context).Inflate (Resource.Layout.view_log_food_barcode, this , true);

			cancelButton = FindViewById<ImageButton> (Resource.Id.cancelButton);
			keyboardButton = FindViewById<ImageButton> (Resource.Id.keyboardButton);

            var titleTextView = FindViewById<ProximaTextView>(Resource.Id.titleTextView);
            titleTextView.Text = Catalog.GetString("barcode").ToUpper();

			WireUpButtonActions ();
		}

		private void WireUpButtonActions(){
			// The scanner property must be assigned before either button is tapped, because both
			// handlers call Cancel on it.
			cancelButton.Click += (sender, e) => {
                scanner.Cancel ();
			};

			keyboardButton.Click += (sender, e) => {
                scanner.Cancel ();

				if (OnManualKeyboardEntryRequested != null)
					OnManualKeyboardEntryRequested ();
			};
		}

	}
}
