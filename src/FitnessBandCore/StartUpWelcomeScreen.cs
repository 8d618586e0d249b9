/*
 * First onboarding screen: it greets the signed-in user by first name, shows a default avatar, and
 * opens the device setup screen when the next button is tapped. The gender passed to Create
 * travels in the fragment arguments. OnCreate reads it, and SetupView uses it to pick the avatar,
 * which OnLoad may then replace based on the user's profile. OnLoad also clears the business
 * layer's startup-finished flag and builds the welcome text around the button label.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.App;

using bellalio;
using System;
using Vernacular;
using FitnessBandAndroid;

namespace FitnessBandCore
{
	public class StartUpWelcomeScreen : FitnessBandFragment
	{
		/// <summary>
		/// Bundle key under which Create stores the gender and OnCreate reads it back.
		/// </summary>
		const string GenderArg = "StartupWelcomScreen:Gender";
		CrossButton nextBtn;
		String _providedGender;
		CrossLabel cNameLabel;
		CrossImageView cImgAvatar;
		CrossLabel welcomMessageLabel;
		string buttonLable;

		public StartUpWelcomeScreen(){
			
		}
			
		/// <summary>
		/// Use this factory rather than the bare constructor. OnCreate reads the gender from
		/// Arguments, which the constructor leaves unset.
		/// </summary>
		public static StartUpWelcomeScreen Create (String gender)
    	{
			   var fr = new StartUpWelcomeScreen ();
			   var bundle = new Bundle();
			   bundle.PutString(GenderArg, gender);
			   fr.Arguments = bundle;
			   return fr;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.StartUpWelcomeScreen, container, false);
		}

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
			base.OnViewCreated (view, savedInstanceState);
			// buttonLable is assigned in OnLoad, so the button shows the label only if OnLoad has
			// run by the time this line executes.
			nextBtn.Text = buttonLable;
        }

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			_providedGender = Arguments.GetString (GenderArg);
		}

		protected override void SetupView (View view, Bundle savedInstanceState) {
			base.SetupView (view, savedInstanceState);

			welcomMessageLabel = (CrossLabel)(TextView)view.FindViewById<ProximaTextView>(Resource.Id.welcomeMessage);
			cNameLabel = (CrossLabel)(TextView)view.FindViewById<ProximaTextView>(Resource.Id.customerName);
			cImgAvatar = (CrossImageView)view.FindViewById<ImageView>(Resource.Id.Avatar);
			nextBtn = (CrossButton)(Button)view.FindViewById<ProximaButton>(Resource.Id.nextBtn);

			// The comparison is exact, so any value other than "female", including null, gives the
			// male avatar.
			if(_providedGender == "female"){
				cImgAvatar.Image = new CrossImage(Resource.Drawable.default_female_avatar, Resources);
			}else{
				cImgAvatar.Image = new CrossImage(Resource.Drawable.default_male_avatar, Resources);
			}
		}
		public override void OnResume()
		{
			base.OnResume();
			// This is paired with the removal in OnPause, so one handler is attached per resume.
			nextBtn.OnClick += nextBtnTapped;
		}

		public override void OnPause()
		{
			base.OnPause();
			this.nextBtn.OnClick -= nextBtnTapped;
		}

		private void nextBtnTapped(object sender, EventArgs e){
			// Navigation happens only inside a NavigationDrawerActivity. Elsewhere the tap does
			// nothing.
			if(this.Activity is NavigationDrawerActivity) { 
				var dStartupScreen = new FitnessBandAndroid.SetupDeviceScreen ();
				(this.Activity as NavigationDrawerActivity).SetMainFragment(dStartupScreen, true, false);
			}
		}		
			

		protected override void OnLoad()
		{
			base.OnLoad();

			// Resets the startup-finished flag each time this screen loads.
			BusinessLayer.Instance.hasFinishedStartupScreens = false;

			var session = SyncingLayer.Instance.UserSession;

			// The greeting and the profile-based avatar are set only for an authenticated session
			// with a user. Otherwise the name label keeps its layout text, and the avatar picked
			// from the gender argument stays.
			if (SyncingLayer.Instance.IsAuthenticated() && session.User != null) {
				String namelbl = Catalog.GetString("HI") + " ";

				// With no first name, the label reads just the translated "HI" and a trailing
				// space.
				if (session.User.FirstName != null){
					namelbl = namelbl + session.User.FirstName.ToUpper();
				}
				this.cNameLabel.Text = namelbl;

				// This replaces the avatar that SetupView chose from the gender argument.
				if (this.BusinessLayer.UserIsMale()) {
					this.cImgAvatar.Image = ImageFromFile ("default_male_avatar.png");
				} else {
					this.cImgAvatar.Image = ImageFromFile ("default_female_avatar.png");
				}
			}


			buttonLable = Catalog.GetString("Let's Begin");
			// The message quotes the same translated label that the button shows.
			this.welcomMessageLabel.Text = Catalog.Format(Catalog.GetString("Congratulations on\npurchasing an iFit\nsmart fitness tracker.\nClick '{0}' to\nget started.", "{0} is a string placeholder and \\n is a line return, do not translate it. Put it where the line return should be"), buttonLable);
		}

	}
}
