/*
 * One page of a startup walkthrough, driven by a StartupScreenDef taken from
 * MyModel.startupScreensDefinitions at MyModelIndex, so both must be set before the view is set
 * up. The definition supplies the background image, the texts and flags that hide parts of the
 * layout, and decides what Next and Cancel do. It also gets CustomSetup and CustomTeardown calls
 * when the page is built and when it disappears. The page keeps a wrist-or-clip wear choice in
 * wearAsWristBand, disables the hardware back button while shown, and offers a link to the user
 * guide.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;
using Vernacular;
using bellalio;
using bellalioandroid;
using Android.Content.PM;
using FitnessBandAndroid;

namespace FitnessBandCore
{
	public class StartupScreen : FitnessBandFragment
	{
        protected ImageButton wristButton;
        protected ImageButton clipButton;
        protected ProximaButton nextButton;
        protected ProximaButton cancelButton;
        protected ProximaTextView titleTextView;
        protected ProximaTextView infoTextView;
        protected ProximaTextView warningTextView;
        protected ProximaTextView supportTextView;
        protected ProgressBar progressBar;
        protected RelativeLayout startupScreenLayout;
        protected LinearLayout wristButtonLayout;
        protected LinearLayout clipButtonLayout;
        protected ImageView startupBackgroundImg;

        /// <summary>
        /// Starts true to match the wrist icon that SetupScreenFromModel shows as selected.
        /// </summary>
        public bool wearAsWristBand = true;
        public StartupScreenModel MyModel { get; set; }
        protected StartupScreenDef myScreenDef { get; set; }
        public int MyModelIndex { get; set; }

		public StartupScreen ()
		{

		}

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
            View view = inflater.Inflate (Resource.Layout.screen_welcome_startup, container, false);

            return view;
		}

        protected override void SetupView (View view, Bundle savedInstanceState)
		{
            base.SetupView (view, savedInstanceState);

            Activity.ActionBar.Hide();

            // Indexing throws if MyModelIndex is outside the definitions collection.
            myScreenDef = MyModel.startupScreensDefinitions[MyModelIndex];

            // Views are found first, since every later step uses them. Next and Cancel texts are
            // set last, so they replace anything CustomSetup put there.
            AssignScreenObjects(view);
            WireUpButtonActions();
            SetupBackgroundImage();
            SetupScreenFromModel();

            nextButton.Text = Catalog.GetString("Next");
            cancelButton.Text= Catalog.GetString("Cancel");
		}

		/// <summary>
		/// View will appear.
		/// </summary>
		/// <param name="animated">If set to <c>true</c> animated.</param>
        protected override void OnAppear (bool animated)
		{
            // The host activity must be a MainActivity or a FitnessBandActivityWithDrawers,
            // because any other type fails the cast below.
            base.OnAppear (animated);

            // Prevent Android back button from leaving this screen
            if (Activity is MainActivity)
                ((MainActivity)Activity).backButtonEnabled = false;
            else
                ((FitnessBandActivityWithDrawers)Activity).backButtonEnabled = false;
		}

        protected override void OnDisappear(bool animated)
        {
            // The definition's teardown hook runs after the base class handling.
            base.OnDisappear(animated);

            // Clean up
            myScreenDef.CustomTeardown(this);
        }

        protected virtual void AssignScreenObjects (View view)
		{
			startupScreenLayout = view.FindViewById<RelativeLayout>(Resource.Id.startup_screen_layout);
            titleTextView = view.FindViewById<ProximaTextView>(Resource.Id.titleTextView);
            infoTextView = view.FindViewById<ProximaTextView>(Resource.Id.infoTextView);
			wristButton = view.FindViewById<ImageButton>(Resource.Id.wristButton);
			clipButton = view.FindViewById<ImageButton>(Resource.Id.clipButton);
			progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);
            nextButton = view.FindViewById<ProximaButton>(Resource.Id.nextButton);
            cancelButton = view.FindViewById<ProximaButton>(Resource.Id.cancelButton);
            wristButtonLayout = view.FindViewById<LinearLayout>(Resource.Id.wristButtonLayout);
            clipButtonLayout = view.FindViewById<LinearLayout>(Resource.Id.clipButtonLayout);
            startupBackgroundImg = view.FindViewById<ImageView>(Resource.Id.startup_background_img);
            warningTextView = view.FindViewById<ProximaTextView>(Resource.Id.warningTextView);
            supportTextView  = view.FindViewById<ProximaTextView>(Resource.Id.supportTextView);
		}

        protected virtual void WireUpButtonActions()
		{
			wristButton.Click += delegate {
				// Tapping the option that is already selected does nothing. Otherwise the flag
				// flips and both icons swap between On and Off.
				if (!wearAsWristBand) {
					wearAsWristBand = true;
					wristButton.SetImageResource (Resource.Drawable.WristIconOn);
					clipButton.SetImageResource (Resource.Drawable.ClipIconOff);
                }
            };

			clipButton.Click += delegate {
				if (wearAsWristBand) {
					wearAsWristBand = false;
					wristButton.SetImageResource (Resource.Drawable.WristIconOff);
					clipButton.SetImageResource (Resource.Drawable.ClipIconOn);
				}
            };

            // Next and Cancel defer to the screen definition and pass this page to it.
            nextButton.Click += delegate {
                myScreenDef.NextBtnTapped(this);
            };

            cancelButton.Click += delegate {
                myScreenDef.CancelBtnTapped(this);
            };

            supportTextView.Click += delegate {
                // Opens the support URL with an ACTION_VIEW intent, which Android routes to an app
                // that can show it.
                string url = SupportLinks.SupportUrl;
                Intent i = new Intent(Intent.ActionView);
                i.SetData(Android.Net.Uri.Parse(url));
                Activity.StartActivity(i);
            };
		}

        protected void SetupBackgroundImage()
        {
            Bitmap bm = null;
            BitmapFactory.Options options = new BitmapFactory.Options();
            // Decoding starts at full size. Each OutOfMemoryError is logged, doubles InSampleSize
            // and forces a garbage collection before the next try, giving sizes 1, 2, 4, and so on
            // up to 64. After a failure at 64 the size becomes 128, the loop ends and a null
            // bitmap is set on the image view.
            options.InSampleSize = 1;
            do
            {
                try
                {
                    bm = ImageHelper.DecodeResourceCarefully(Resources, myScreenDef.backgroundImgResID, options, "WelcomStartup");
                }
                catch (Java.Lang.OutOfMemoryError e)
                {
                    Logger.L("WelcomStartup", e.Message);
                    Logger.L("WelcomStartup", string.Format("Failed to load background at 1/{0} scale, performing garbage collection.", options.InSampleSize));

                    options.InSampleSize = options.InSampleSize * 2;
                    System.GC.Collect();
                }
            } while (bm == null && options.InSampleSize <= 64);

            startupBackgroundImg.SetImageBitmap (bm);
            // FitCenter is applied only when the definition asks for it; otherwise the scale type
            // is left unchanged.
            if (myScreenDef.backgroundImgFitCenter)
                startupBackgroundImg.SetScaleType(ImageView.ScaleType.FitCenter);
        }

        protected virtual void SetupScreenFromModel()
        {
            //Default Behavior, Wrist Button Selected  
            wristButton.SetImageResource(Resource.Drawable.WristIconOn);
            clipButton.SetImageResource(Resource.Drawable.ClipIconOff);
                   
            titleTextView.Text = myScreenDef.titleLabelText;
            infoTextView.Text = myScreenDef.infoLabelText;
            warningTextView.Text = myScreenDef.appendLabelText;

            // Hidden parts use Gone, so they take no space in the layout. Nothing here makes them
            // visible again, so each flag can only remove a part.
            if (myScreenDef.progressIndicatorHidden)
                progressBar.Visibility = ViewStates.Gone;

            if (myScreenDef.wearLocationButtonsHidden)
            {
                wristButtonLayout.Visibility = ViewStates.Gone;
                clipButtonLayout.Visibility = ViewStates.Gone;
            }

            if (myScreenDef.largeNextBtnHidden)
                nextButton.Visibility = ViewStates.Gone;

            if (myScreenDef.largeCancelBtnHidden)
                cancelButton.Visibility = ViewStates.Gone;

            if (myScreenDef.userManualBtnHidden)
                supportTextView.Visibility = ViewStates.Gone;

            // The user guide link text is underlined over its whole length, from 0 to its length.
            // After that, CustomSetup runs last so the definition can override any default set
            // above.
            SpannableString content = new SpannableString(Catalog.GetString("Want more info? View the User Guide"));
            content.SetSpan(new Android.Text.Style.UnderlineSpan(), 0, content.Length(), 0);
            supportTextView.SetText(content, TextView.BufferType.Normal);

            // Follow-up with custom settings
            myScreenDef.CustomSetup(this);
        }
	}
}
