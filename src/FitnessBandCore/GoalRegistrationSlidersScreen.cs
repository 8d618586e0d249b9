/*
 * Onboarding screen where the user sets daily calorie, step and sleep goals with three sliders,
 * then saves them and moves on to the advanced startup settings. SetupView wraps each
 * GoalSliderView's seek bar and labels in the bellalio cross types. OnLoad seeds the sliders from
 * the stored device goals and fills in the texts, choosing the description by DeviceType. Slider
 * handlers, attached in OnAppear and detached in OnDisappear, snap each value into the
 * current-value fields, which DoneButtonClick writes into freshly loaded goals.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using bellalio;
using System;
using Vernacular;
using FitnessBandAndroid;

namespace FitnessBandCore
{
	public class GoalRegistrationSlidersScreen : FitnessBandFragment
	{

		/// <summary>
		/// These are the snapped goal values. OnLoad seeds them, the slider handlers update them,
		/// and DoneButtonClick saves them.
		/// </summary>
		int calCurrentValue;
		int stepsCurrentValue;
		/// <summary>
		/// Sleep is held as whole hours plus minutes that are always 0, 15, 30 or 45, because the
		/// sleep slider counts quarter hours.
		/// </summary>
		int sleepCurrentHour;
		int sleepCurrentMin;
		/// <summary>
		/// Read in OnLoad only to seed the sliders. DoneButtonClick loads the goals again instead
		/// of using this copy.
		/// </summary>
		DeviceGoals currentGoals;

		/// <summary>
		/// Applied to the done button in SetupView.
		/// </summary>
		protected string buttonText = Catalog.GetString("Next");

		public GoalRegistrationSlidersScreen () : base () {}

		public UserDetailsResponse.User User {
			get;
			set;
		}

		public DeviceGoals Goals {
			get;
			set;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.GoalSliders, container, false);
		}

		protected override void SetupView (View view, Bundle savedInstanceState) {
			base.SetupView (view, savedInstanceState);

			DoneButton = (CrossButton)view.FindViewById<Button>(Resource.Id.button);
			DoneButton.Text = this.buttonText;

			this.LblDescription = (CrossLabel)view.FindViewById<TextView> (Resource.Id.lblDescription);
			this.LblFooterNote = (CrossLabel)view.FindViewById<TextView> (Resource.Id.lblFooterNote);
			this.LblTitle = (CrossLabel)view.FindViewById<TextView> (Resource.Id.lblTitle);

			GoalSliderView calView = view.FindViewById<GoalSliderView> (Resource.Id.calSlider);
			// Each slider view's seek bar and its value, title and recommendation labels become
			// the properties that OnLoad and the handlers use.
			CaloriesSlider = new CrossSlider (calView.Slider, Activity);
			CaloriesLabel = (CrossLabel)(TextView)calView.Value;
			CaloriesTitle =  (CrossLabel)(TextView)calView.Label;
			CaloriesRecommendation = (CrossLabel)(TextView)calView.Recommendation;

			GoalSliderView stepsView = view.FindViewById<GoalSliderView> (Resource.Id.stepsSlider);
			this.StepsSlider = new CrossSlider (stepsView.Slider, this.Activity);
			this.StepsLabel =  (CrossLabel)(TextView)stepsView.Value;
			this.StepsTitle = (CrossLabel)(TextView)stepsView.Label;
			this.StepsRecommendation = (CrossLabel)(TextView)stepsView.Recommendation;

			GoalSliderView sleepView = view.FindViewById<GoalSliderView> (Resource.Id.sleepSlider);
			SleepSlider = new CrossSlider (sleepView.Slider, this.Activity);
			SleepLabel =  (CrossLabel)(TextView)sleepView.Value;
			SleepTitle =  (CrossLabel)(TextView)sleepView.Label;
			SleepRecommendation =  (CrossLabel)(TextView)sleepView.Recommendation;
		}
			
		/// <summary>
		/// Navigation happens only inside a NavigationDrawerActivity. Elsewhere the Done click
		/// saves the goals but stays on this screen.
		/// </summary>
		void ShowAdvancedStartupSettingsScreen()
		{
			if (this.Activity is NavigationDrawerActivity) { 
				(this.Activity as NavigationDrawerActivity).SetMainFragment(new AdvancedStartupSettingsScreen(), false, true);
			}
		}			
			
		public CrossLabel CaloriesLabel { get; set;}
		public CrossLabel CaloriesRecommendation { get; set;}
		public CrossSlider CaloriesSlider { get; set; }
		public CrossLabel CaloriesTitle  { get; set; }
		public CrossLabel SleepLabel  { get; set; }
		public CrossLabel SleepRecommendation  { get; set; }
		public CrossSlider SleepSlider { get; set; }
		public CrossLabel SleepTitle  { get; set; }
		public CrossLabel StepsLabel  { get; set; }
		public CrossLabel StepsRecommendation  { get; set; }
		public CrossSlider StepsSlider  { get; set; }
		public CrossLabel StepsTitle  { get; set; }
		public CrossButton DoneButton { get; set; }
		public CrossLabel LblDescription { get; set; }
		public CrossLabel LblDoneButton { get; set; }
		public CrossLabel LblFooterNote { get; set; }
		public CrossLabel LblTitle { get; set; }

		/// <summary>
		/// OnLoad compares this with "classic", "vue", "link" and "axis" to pick the description. A
		/// null value selects the generic text.
		/// </summary>
		public string DeviceType;

		/// <summary>
		/// The handlers attached here are removed in OnDisappear, so each appearance holds one
		/// subscription per control.
		/// </summary>
		protected override void OnAppear(bool animated){
			CaloriesSlider.ValueChanged += CaloriesHandler;
			StepsSlider.ValueChanged += StepsHandler;
			SleepSlider.ValueChanged += SleepHandler;

			DoneButton.OnClick += DoneButtonClick;
		}

		protected override void OnDisappear(bool animated){
			CaloriesSlider.ValueChanged -= CaloriesHandler;
			StepsSlider.ValueChanged -= StepsHandler;
			SleepSlider.ValueChanged -= SleepHandler;

			DoneButton.OnClick -= DoneButtonClick;
		}

		protected override void OnLoad ()
		{
			base.OnLoad ();

			currentGoals = SyncingLayer.Instance.GetDeviceGoals ();

			// Calories range from 1000 to 8000, starting at the stored goal floored to a whole
			// number.
			SetupSlider (CaloriesSlider, CrossColor.Green, 1000, 8000, currentGoals.CaloriesConsumed, ref calCurrentValue);
			// The sleep slider counts quarter hours, so 16 to 48 covers 4 to 12 hours, and a
			// stored 7.5 hours starts the slider at 30. The quarter count written to
			// sleepCurrentHour here is replaced a few lines below.
			SetupSlider (SleepSlider, CrossColor.Purple, 16, 48, ( currentGoals.SleepHours * 4f), ref sleepCurrentHour);
			// Steps range from 2000 to 30000.
			SetupSlider (StepsSlider, CrossColor.Blue, 2000, 30000, currentGoals.Steps, ref stepsCurrentValue);

			// "#,###" groups thousands, so 8000 shows as 8,000 with a comma separator in cultures
			// that use one.
			CaloriesLabel.Text = CaloriesSlider.Value.ToString("#,###") + "/" + Catalog.GetString("cal","calories abbreviation");
			CalculateRecommendedCals();  
			CaloriesTitle.Text = Catalog.GetString("Calories Consumed");

			// This splits quarter hours into hours and minutes: 30 gives 30 / 4 = 7.5, truncated
			// to 7 hours, and 30 % 4 = 2, giving 2 × 15 = 30 minutes.
			sleepCurrentHour = (int)(SleepSlider.Value / 4);
			sleepCurrentMin = (int)(Math.Floor (SleepSlider.Value % 4) * 15);

			SleepLabel.Text = Catalog.Format(Catalog.GetString("{0}/h {1}/m","{0} and {1} are placeholders, h is an abbreviation for hour, and m is an abbreviation for minute"), sleepCurrentHour, sleepCurrentMin);
			SleepRecommendation.Text = Catalog.GetString("RECOMMENDED GOAL 7 HOURS");
			SleepTitle.Text = Catalog.GetString("Sleep");

			StepsLabel.Text = StepsSlider.Value.ToString("#,###");
			StepsRecommendation.Text = Catalog.GetString("RECOMMENDED GOAL 10,000 STEPS");
			StepsTitle.Text =  Catalog.GetString("Steps");


			// The checks run in order. The Duo branch tests only that DeviceType is non-null, not
			// its value, so when IsFenrevioDuo is true it is taken for any type other than
			// classic, vue or link, including "axis".
			if (DeviceType != null && DeviceType.Equals("classic"))
			{
				this.LblDescription.Text = Catalog.GetString("We’ve recommended some daily goals for you below.  Feel free to adjust them using the sliders.  As you complete each goal, the Classic will vibrate 4 times.");
				this.LblTitle.Text = Catalog.GetString("GOALS MATTER");
			}
			else if (DeviceType != null && DeviceType.Equals("vue"))
			{
				this.LblDescription.Text = Catalog.GetString("We’ve recommended some daily goals for you below.  Feel free to adjust them using the sliders.  As you complete each goal, the Vue will celebrate your accomplishments throughout the day.");
				this.LblTitle.Text = Catalog.GetString("BE A GOAL-GETTER");
			}
			else if (DeviceType != null && DeviceType.Equals("link"))
			{
				this.LblDescription.Text = Catalog.GetString("We’ve recommended some daily goals for you below.  Feel free to adjust them using the sliders.  As you complete each goal, the Link will celebrate your accomplishments throughout the day.");
				this.LblTitle.Text = Catalog.GetString("BE A GOAL-GETTER");
			}
			else if(DeviceType != null && FitnessBandService.IsFenrevioDuo())
			{
				this.LblDescription.Text = Catalog.GetString("We’ve recommended some daily goals for you below.  Feel free to adjust them using the sliders.  As you complete each goal, the Duo will celebrate your accomplishments throughout the day.");
				this.LblTitle.Text = Catalog.GetString("BE A GOAL-GETTER");
			}
			else if (DeviceType != null && DeviceType.Equals("axis"))
			{
				this.LblDescription.Text = Catalog.GetString("We’ve recommended some daily goals for you below.  Feel free to adjust them using the sliders.  As you complete each goal, the Axis HR will celebrate your accomplishments throughout the day.");
				this.LblTitle.Text = Catalog.GetString("BE A GOAL-GETTER");
			}
			else
			{
				this.LblDescription.Text = Catalog.GetString("Based on your profile, we've recommended some goals for you below. To customize your own goals, just adjust the slider and iFit will notify you of your progress throughout the day.");
				this.LblTitle.Text = Catalog.GetString("GOALS MATTER");
			}
		}

		void CaloriesHandler (object sender, EventArgs e){
			// Snaps down to a multiple of 50: 2437 becomes 2400.
			calCurrentValue = (int)Math.Floor(CaloriesSlider.Value / 50d) * 50;
			CaloriesLabel.Text = calCurrentValue + "/cal";
		}

		void StepsHandler (object sender, EventArgs e) {
			// Snaps down to a multiple of 500: 10740 becomes 10500.
			stepsCurrentValue = (int)Math.Floor(StepsSlider.Value / 500d) * 500;
			StepsLabel.Text = stepsCurrentValue.ToString("#,###");
		}

		void SleepHandler (object sender, EventArgs e) {
			// This is the same quarter-hour split as in OnLoad: 29 gives 7 hours, and 29 % 4 = 1
			// gives 15 minutes.
			sleepCurrentHour = Convert.ToInt32(Math.Floor((double)(SleepSlider.Value / 4)));
			sleepCurrentMin = (int)Math.Floor (SleepSlider.Value % 4) * 15;
			SleepLabel.Text = string.Format ("{0}/h {1}/m", sleepCurrentHour, sleepCurrentMin);
		}


		void DoneButtonClick(object sender, EventArgs e) {
			// Only calories, steps and sleep minutes are changed on the loaded goals before they
			// are saved. Other fields keep what GetDeviceGoals returned.
			this.Goals = SyncingLayer.Instance.GetDeviceGoals ();
			this.Goals.CaloriesConsumed = calCurrentValue;
			this.Goals.Steps = stepsCurrentValue; 
			// Sleep is saved as minutes: 7 hours 30 minutes gives 450.
			this.Goals.SleepMinutes = sleepCurrentMin + (sleepCurrentHour *60);

			SyncingLayer.Instance.SaveDeviceGoals (Goals);

			ShowAdvancedStartupSettingsScreen ();
		}				
			
		/// <summary>
		/// Sets the colour and the range, then the value, which is floored first, so 2437.8 becomes
		/// 2437. The slider's resulting value is copied into currentValue through ref.
		/// </summary>
		private void SetupSlider(CrossSlider slider, CrossColor sliderColor, float min, float max, float selected, ref int currentValue) {
			slider.Color = sliderColor;
			slider.Min = min;
			slider.Max = max;
			slider.Value = (float)Math.Floor(selected);
			currentValue = (int)slider.Value;
		}

		public void CalculateRecommendedCals(){
			// The recommendation only changes this label. The slider keeps the stored goal.
			int calc_cals = SyncingLayer.Instance.CalculateRecommendedCals ();

			CaloriesRecommendation.Text = Catalog.Format(Catalog.GetString("RECOMMENDED GOAL {0}/CAL", "{0} is a placeholder and cal is an abbreviation for calories"), calc_cals.ToString("#,###"));
		}
	}
}
