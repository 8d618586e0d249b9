/*
 * Second registration step, where the user enters birthday, height, weight and gender after the
 * names from step one. Create passes those names in the argument bundle, and OnAppear reads them
 * back. OnLoad seeds the fields from the session user and sets a fallback when a weight, height or
 * gender is missing. Each picker button slides a shared drawer up holding a date, height or weight
 * picker. Picker changes go to BirthdayPicked, HeightPickedMeters or WeightPickedKg, which store
 * the value and update the button label. Sign-up copies every field into the session user, posts
 * it, saves it locally, and moves on to the startup screen.
 */
using System;
using System.Linq;
using bellalio;
using FitnessBandAndroid;
using Android.Widget;
using Android.Views;
using Android.OS;
using Android.Views.InputMethods;

namespace FitnessBandCore {
	public class RegistrationScreenTwo : FitnessBandFragment, IRegistrationScreenTwo, HeightPickerCallbacks, WeightPickerCallbacks {
		/// <summary>
		/// Bundle keys. Create writes them and OnAppear reads them.
		/// </summary>
		private const string FirstNameArg = "RegistrationScreenTwo:FirstName";
		private const string LastNameArg = "RegistrationScreenTwo:LastName";

		private HeightPickerProvider heightProvider;
		private WeightPickerProvider weightProvider;

		private LinearLayout hiddenDrawer, pickerContainer;
		private LinearLayout mHeightPickerHolder, mWeightPickerHolder;
		private DatePicker              mDatePicker;
		private CrossPicker             mHeightPicker;
		private CrossPicker             mWeightPicker;
		private CrossButton             doneButton;
		private ProximaTextView         maleGender, femaleGender;
		private String locale;

		private CrossButton              signUpButton;
		private CrossButton              birthdayButton;
		private CrossButton              heightButton;
		private CrossButton              weightButton;
		private CrossButton              maleButton;
		private CrossButton              femaleButton;

		private String                  firstName, lastName, gender, birthday;
		private double                  weightKg;
		private double                  heightMeters;
		
		public RegistrationScreenTwo() {
		}

		/// <summary>
		/// Passes the names through Arguments rather than fields, because Android keeps a
		/// fragment's argument bundle when it recreates the fragment.
		/// </summary>
		public static RegistrationScreenTwo Create(string fName, string lName) {
			var instance = new RegistrationScreenTwo();
			var bundle = new Bundle();
			bundle.PutString(FirstNameArg, fName);
			bundle.PutString(LastNameArg, lName);
			instance.Arguments = bundle;
			return instance;
		}

		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Inflate the layout for this fragment
			var view = inflater.Inflate(Resource.Layout.RegistrationScreenTwo, container, false);
			return view;
		}

		protected override void SetupView(View view, Bundle savedInstanceState) {
			base.SetupView (view, savedInstanceState);
			// The language code used by BirthdayPicked to format the month name. It must be set
			// before any picker reports a date.
			locale = View.Context.Resources.Configuration.Locale.Language;

			ProximaTextView disclaimerTextView = view.FindViewById<ProximaTextView>(Resource.Id.DisclaimerTextView);
			disclaimerTextView.Clickable = true;
			disclaimerTextView.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
			// Placeholders {0} to {5} become anchor open and close tags around each of the three
			// link texts. FromHtml turns them into spans, and LinkMovementMethod makes them
			// respond to taps.
			string html = Vernacular.Catalog.Format(Vernacular.Catalog.GetString("By selecting \"Sign Up\" I am indicating that I have read and agreed with the {0}Medical Disclaimer{1}, {2}Terms of Use{3}, and {4}Privacy Policy.{5}", "{0-5} are all HTML tags and do not need translated"), "<a href=\"https://www.bandvendor.example/medicaldisclaimer\">", "</a>", "<a href=\"https://www.bandvendor.example/termsofuse\">", "</a>", "<a href=\"https://www.bandvendor.example/privacypolicy\">", "</a>");
			disclaimerTextView.SetText (Android.Text.Html.FromHtml (html), TextView.BufferType.Spannable);

			birthdayButton = (CrossButton)view.FindViewById<Button>(Resource.Id.BirthdayButton);
			heightButton = (CrossButton)view.FindViewById<Button>(Resource.Id.HeightButton);
			weightButton = (CrossButton)view.FindViewById<Button>(Resource.Id.WeightButton);

			signUpButton = (CrossButton)view.FindViewById<Button>(Resource.Id.SignUpButton);
			doneButton = (CrossButton)view.FindViewById<Button>(Resource.Id.RegistrationTwoDoneButton);
			hiddenDrawer = view.FindViewById<LinearLayout>(Resource.Id.hidden_drawer);
			pickerContainer = view.FindViewById<LinearLayout>(Resource.Id.pickerContainer);

			maleButton = (CrossButton)view.FindViewById<Button>(Resource.Id.RegistrationTwoMaleButton);
			femaleButton = (CrossButton)view.FindViewById<Button>(Resource.Id.RegistrationTwoFemaleButton);
			maleGender = view.FindViewById<ProximaTextView>(Resource.Id.male_gender_text_view);
			femaleGender = view.FindViewById<ProximaTextView>(Resource.Id.female_gender_text_view);
		}

		/// <summary>
		/// Hides the soft keyboard for each direct child of the root view that has a window token.
		/// Nested views are not visited.
		/// </summary>
		public void DismissKeyboardOnAllViews() {
			InputMethodManager imm = Activity.GetSystemService (Android.Content.Context.InputMethodService) as InputMethodManager;
			if (View is ViewGroup) {
				ViewGroup vg = View as ViewGroup;
				for (int index = 0; index < vg.ChildCount; index++) {
					if (vg.GetChildAt (index).WindowToken != null) {
						imm.HideSoftInputFromWindow (vg.GetChildAt (index).WindowToken, 0);
					}
				}
			}
		}

		protected override void OnAppear(bool animated)
		{
			base.OnAppear(animated);
			(Activity as MainActivity).backButtonEnabled = false;
			RegisterGenericListeners ();
			// Every handler added here is removed in OnDisappear, so repeated appearances do not
			// stack handlers.
			doneButton.OnClick += DoneButtonAnimateOut;
			firstName = Arguments.GetString(FirstNameArg);
			lastName = Arguments.GetString(LastNameArg);
		}

		protected override void OnDisappear(bool animated)
		{
			
			base.OnDisappear(animated);
			(Activity as MainActivity).backButtonEnabled = true;
			UnregisterGenericListeners ();
			doneButton.OnClick -= DoneButtonAnimateOut;
		}

		private void DoneButtonAnimateOut(object sender, EventArgs e) {
			AnimatePickerOut ();
		}

		//-- picker methods -- //
		private void AnimatePickerIn() {
			// Clears the container so that only the picker added next is in the drawer. The drawer
			// starts below the screen, at the display height minus half its measured height, and
			// slides to 0 over 200 ms.
			hiddenDrawer.Visibility = ViewStates.Visible;
			pickerContainer.RemoveAllViews ();
			var NavRail = Android.Animation.ObjectAnimator.OfFloat (hiddenDrawer, "translationY", (Activity as Android.App.Activity).WindowManager.DefaultDisplay.Height - hiddenDrawer.MeasuredHeight / 2, 0);
			NavRail.SetDuration (200); 
			NavRail.Start ();
		}

		private void AnimatePickerOut()
		{
			// Slides the drawer down by the full display height. It becomes Gone only when the
			// animation ends, so it stays visible while it moves.
			var NavRail = Android.Animation.ObjectAnimator.OfFloat(hiddenDrawer, "translationY", 0, (Activity as Android.App.Activity).WindowManager.DefaultDisplay.Height);
			NavRail.SetDuration(200);
			NavRail.Start ();
			NavRail.AnimationEnd += (object sender, EventArgs e) => {
				hiddenDrawer.Visibility = ViewStates.Gone;
			};
		}

		// Registration Methods - IRegistrationScreenTwo //

		public void UpdateLabel(PickerType type, string value) {
			// Any other PickerType value changes no label.
			switch (type) {
			case PickerType.Birthday:
				birthdayButton.Text = value;
				break;
			case PickerType.Height:
				heightButton.Text = value;
				break;
			case PickerType.Weight:
				weightButton.Text = value;
				break;
			}
		}

		public void ShowDatePicker(DateTime defaultDate) {
			// The date picker is built once and reused. On later calls defaultDate is ignored and
			// the last selection stays.
			if (mDatePicker == null) {
				mDatePicker = new DatePicker(Activity);
				var layoutParams = new LinearLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
				// MaxDate is now, in milliseconds since the Unix epoch, so a birthday in the
				// future cannot be chosen.
				mDatePicker.MaxDate = (long)(DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
				mDatePicker.LayoutParameters = layoutParams;
				mDatePicker.CalendarViewShown = false;
				// Android date pickers count months from zero, so DateTime month 3 is passed as 2.
				mDatePicker.UpdateDate (defaultDate.Year, defaultDate.Month - 1, defaultDate.Day);
				BirthdayPicked (mDatePicker.DateTime); //we must do this in case a first date isnt selected. this store the inital date.
				// Only calendar date changes update the stored birthday after the first call.
				mDatePicker.CalendarView.DateChange += (object sender, CalendarView.DateChangeEventArgs e) => {
					BirthdayPicked (mDatePicker.DateTime);
				};
			}

			DismissKeyboardOnAllViews ();
			AnimatePickerIn ();
			pickerContainer.AddView (mDatePicker);
		}

		public void ShowHeightPicker(bool isMetric, double height) {
			// Built once. The metric flag and height only take effect on the first call, and the
			// provider type stays fixed after that. The provider gets this screen as its callback
			// target.
			if (mHeightPicker == null) {
				mHeightPickerHolder = new LinearLayout (Activity);
				var layoutParams = new LinearLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
				mHeightPickerHolder.LayoutParameters = layoutParams;

				if(isMetric) {
					heightProvider = new MetricHeightPickerProvider(this);
				}
				else {
					heightProvider = new ImperialHeightPickerProvider(this);
				}

				heightProvider.InitialHeightMeters = height;
				// Records the starting height and label at once, so a value is stored even if the
				// user never scrolls.
				HeightPickedMeters (heightProvider.InitialHeightMeters);

				var valueComponents = new System.Collections.Generic.List<string[]> ();
				// Each column shows rows 0 to GetRowCount minus 1, with row i's label made by
				// filling the provider's format string for that column with i.
				valueComponents.Add (System.Array.ConvertAll (Enumerable.Range (0, heightProvider.GetRowCount (0)).ToArray (), s => string.Format (heightProvider.GetFormatForComponent (0), s)));
				valueComponents.Add (System.Array.ConvertAll (Enumerable.Range (0, heightProvider.GetRowCount (1)).ToArray (), s => string.Format (heightProvider.GetFormatForComponent (1), s)));
				mHeightPicker = new CrossPicker (mHeightPickerHolder, valueComponents, false, 100);
					
				// No-Lambda for unsubscribing later
				EventHandler<NumberPicker.ValueChangeEventArgs> handler = (s, e) => heightProvider.SelectedHeight (mHeightPicker.Pickers [0].Value, mHeightPicker.Pickers [1].Value);
					
				foreach (var p in mHeightPicker.Pickers) {
					p.ValueChanged += handler;
				}

				// Starting indexes come from the provider and are set after the handler is
				// attached.
				mHeightPicker.Pickers [0].Value = heightProvider.GetStartingIndexForComponent (0);
				mHeightPicker.Pickers [1].Value = heightProvider.GetStartingIndexForComponent (1);
			}
			
			DismissKeyboardOnAllViews ();
			AnimatePickerIn ();
			pickerContainer.AddView (mHeightPickerHolder);
		}
		
		public void ShowWeightPicker(bool isMetric, double weight) {
			// The guard checks the holder, so the weight provider and picker are also created only
			// once.
			if (mWeightPickerHolder == null) {
				mWeightPickerHolder = new LinearLayout (Activity);
				var layoutParams = new LinearLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
				mWeightPickerHolder.LayoutParameters = layoutParams;

				if (isMetric) { 
					weightProvider = new MetricWeightPickerProvider (this);
				}
				else {
					weightProvider = new ImperialWeightPickerProvider (this);
				}

				weightProvider.InitialWeightKg = weight;
				// Records the starting weight and label before any row is picked.
				WeightPickedKg (weightProvider.InitialWeightKg);

				// A single column whose row labels are built the same way as the height columns.
				string[] valueComponent = System.Array.ConvertAll (Enumerable.Range (0, weightProvider.GetRowCount (0)).ToArray (), s => string.Format (weightProvider.GetFormatForComponent (0), s));
				mWeightPicker = new CrossPicker (mWeightPickerHolder, valueComponent, 1, false, 100);
					
				mWeightPicker.Pickers [0].ValueChanged += (object sender, NumberPicker.ValueChangeEventArgs e) => weightProvider.SelectedWeightAtRow (mWeightPicker.Pickers [0].Value);
				mWeightPicker.Pickers [0].Value = weightProvider.GetStartingIndexForComponent (0);
			}

			DismissKeyboardOnAllViews ();
			AnimatePickerIn ();
			pickerContainer.AddView (mWeightPickerHolder);
		}
		
		public void RemovePickers() {
		}

		public void ShowStartupProductScreen()
		{
			// Navigates only when the host is a NavigationDrawerActivity; otherwise nothing
			// happens. The welcome screen gets the gender from BusinessLayer's session user's
			// personal data.
			if (Activity is NavigationDrawerActivity) {
				var startScreen = StartUpWelcomeScreen.Create (BusinessLayer.UserSession.User.personal.gender);
				(Activity as NavigationDrawerActivity).SetMainFragment (startScreen, false, true);
			}
		}

		/// <summary>
		/// Any button other than maleButton counts as female. The chosen label turns blue and the
		/// other turns pale gray.
		/// </summary>
		public void GenderButtonPressed (CrossButton button) {
			if (button == maleButton) {
				gender = "male";
				maleGender.SetTextColor (Activity.Resources.GetColor (Resource.Color.button_blue));
				femaleGender.SetTextColor (Activity.Resources.GetColor (Resource.Color.palegray));
			} else {
				gender = "female";

				maleGender.SetTextColor (Activity.Resources.GetColor (Resource.Color.palegray));
				femaleGender.SetTextColor (Activity.Resources.GetColor (Resource.Color.button_blue));

			}
		}
        protected override void OnLoad() {
			// Defaults are seeded only when a session user exists. Otherwise birthday, weight and
			// height keep their current values.
			if (SyncingLayer.Instance.UserSession != null && SyncingLayer.Instance.UserSession.User != null) {
			UserDetailsResponse.User u = SyncingLayer.Instance.UserSession.User;

				//need to set the defaults here.
				DateTime defaultDate = DateTimeUtils.BirthdayParse (u.Birthday);
				birthday = DateTimeUtils.BirthdayToString (defaultDate); //we store this string for the future http post.
				weightKg = u.WeightKg; //we must store theses values for the http post later
				 //if the user's original values are 0 then set something so the pickers selector doesnt crash them out > index out of bounds
				weightKg = Math.Abs(weightKg) < 1 ? 54.5: weightKg;

				// A height below 0.33 m, such as 0, becomes 1.66 m, while 0.5 m is kept. The
				// weight line above does the same below 1 kg, using 54.5 kg.
				heightMeters = u.HeightMeters;
				heightMeters = Math.Abs(heightMeters) < .33 ? 1.66: heightMeters;

				gender = u.Gender;
				if (String.IsNullOrEmpty (gender)) {
					gender = "male";
				}
				// Writes the defaulted gender back to the session user.
				u.Gender = gender;
			}
			// This also runs when there is no user. A null gender is not "female", so maleButton
			// is chosen and gender becomes "male".
			GenderButtonPressed (gender == "female" ? femaleButton : maleButton);
		}

        // -- Generic Listeners -- #
        private void RegisterGenericListeners() {
            // -- Main Page listeners -- #
            signUpButton.OnClick += SignUpButtonClick;
			// All three picker buttons share AddPicker, which works out which picker to show from
			// the sender.
			birthdayButton.OnClick += AddPicker;
			heightButton.OnClick += AddPicker;
            weightButton.OnClick += AddPicker;
			maleButton.OnClick += MaleButtonClick;
			femaleButton.OnClick += FemaleButtonClick;
        }

        /// <summary>
        /// Must mirror RegisterGenericListeners exactly, or handlers would pile up across
        /// appearances.
        /// </summary>
        private void UnregisterGenericListeners() {
            // -- Main Page listeners -- #
            signUpButton.OnClick -= SignUpButtonClick;
			birthdayButton.OnClick -= AddPicker;
			heightButton.OnClick -= AddPicker;
			weightButton.OnClick -= AddPicker;
			maleButton.OnClick -= MaleButtonClick;
			femaleButton.OnClick -= FemaleButtonClick;
        }

        // -- Listeners -- #
		private void MaleButtonClick(object sender, EventArgs e) {
			GenderButtonPressed(maleButton);
		}

		private void FemaleButtonClick(object sender, EventArgs e) {
			GenderButtonPressed(femaleButton);
		}

        private void SignUpButtonClick(object sender, EventArgs e) {
			// Copies the stored fields into the session user, filling both name fields from the
			// same values. It sends the details and logs the weight with null callbacks, saves the
			// user locally, and then navigates.
			UserDetailsResponse.User u = SyncingLayer.Instance.UserSession.User;
			u.es_firstname = firstName;
			u.personal.firstname = firstName;
			u.es_lastname = lastName;
			u.personal.lastname = lastName;
			u.personal.birthday = birthday;
			u.personal.height = heightMeters;
			u.personal.weightKg = weightKg;
			u.Gender = gender;

			BusinessLayer.UpdateUserDetails (u, null);
			BusinessLayer.LogWeight (u.personal.weightKg, null);
			SyncingLayer.Instance.FitnessBandDataManager.SaveUser (u);
           
			ShowStartupProductScreen ();
        }

        public void AddPicker(object sender, EventArgs e) {
            RemovePickers();
			// Compares against each CrossButton's inner Button, which is what the click reports as
			// sender.
			if (sender.Equals(birthdayButton.Button)) {
				// The birthday string stored by OnLoad or the last pick is parsed back into the
				// picker's default date.
				DateTime defaultDate = DateTimeUtils.BirthdayParse (birthday);
				ShowDatePicker (defaultDate);
				//We defer initial selected values for each picker til after the picker is shown. we do this be calling the method that that the selection event calls.
            }
			else if (sender.Equals(heightButton.Button)) {
				ShowHeightPicker (SyncingLayer.Instance.IsUserMetric (), heightMeters);
			}
			else if (sender.Equals(weightButton.Button)) {
				ShowWeightPicker (SyncingLayer.Instance.IsUserMetric (), weightKg);
            }
        }

        private void DoneButtonClick(object sender, EventArgs e) {
            RemovePickers();
        }

		public void BirthdayPicked(DateTime date) {
			string value = DateTimeUtils.BirthdayToString(date);
			birthday = value;
			// A specific culture is built from the language code, so the label shows the full
			// month name, the day and a four-digit year in that language.
			var providerCultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture(locale);

			UpdateLabel(PickerType.Birthday, date.ToString("MMMM d, yyyy", providerCultureInfo));
        }

        public void HeightPickedMeters(double meters) {
			heightMeters = meters;
			// Truncates to whole centimetres. In metric, 1.666 m gives 166, shown as "1 m   66
			// cm". In imperial, the rounded inches are split into feet and inches, so 65 inches
			// shows as 5 ft 5 in. The unit comes from IsUserMetric at call time, not from the
			// provider type.
			int centimeters = (int)(meters * 100);
			string value = string.Empty;
			if (SyncingLayer.Instance.IsUserMetric()) {
				int meter = (centimeters / 100);
				centimeters = (int)centimeters % 100;
				value += meter + " " + Vernacular.Catalog.GetString("m", "meters abbreviation") + "   " + centimeters + " " + Vernacular.Catalog.GetString("cm", null);
			} else {
				int inches = (int)Math.Round(Converter.CmToIn(centimeters));
				int feet = inches / 12;
				inches = inches % 12;
				value += feet + " " + Vernacular.Catalog.GetString("ft", "feet abbreviation") + "   " + inches + " " + Vernacular.Catalog.GetString("in", "inches abbreviation");
			}
			UpdateLabel(PickerType.Height, value);
        }

		public void WeightPickedKg(double kg) {
			weightKg = kg;
			string value = string.Empty;
			if (SyncingLayer.Instance.IsUserMetric()) {
				// Metric truncates, so 54.5 kg shows as "54 kg". Imperial rounds the converted
				// pounds. The full value is still stored in weightKg.
				value = string.Empty + (int)kg + " " + Vernacular.Catalog.GetString("kg", "kilograms abbreviation");
			} else {
				value = string.Empty + (int)Math.Round(Converter.KgToLbs(kg)) + " " + Vernacular.Catalog.GetString("lbs", "pounds abbreviation");
			}
			UpdateLabel(PickerType.Weight, value);
        }
    }
}
