/*
 * Shows the landing screen: a pager of startup slides that advances by itself every five seconds,
 * a page indicator, and sign-up and sign-in buttons that open the registration or login screen.
 * SetupView finds the views and creates the timer without starting it. OnLoad then builds one
 * model per slide, hands them to the pager and starts scrolling. A touch on the pager pauses the
 * timer until the finger lifts, and a click on either button turns autoscroll off until SetupView
 * runs again. OnAppear and OnDisappear add and remove the click handlers and start or stop the
 * timer, so they must stay paired.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Support.V4.App;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using FitnessBandAndroid;
using bellalio;
using Android.Content;
using Android.Runtime;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
using System.Timers;
using FitnessBandCore;
using Resource = FitnessBandAndroid.Resource;

namespace FitnessBandCore
{
    public class StartupSlidesScreen : FitnessBandFragment, View.IOnTouchListener, IStartupSlidesScreen
    {
        private ViewPager pager = null;
        private StartupSlidePagerAdapter adapter = null;
        private CirclePageIndicator indicator = null;
        private Timer autoscrollTimer = null;
        /// <summary>
        /// Cleared by StopTimer when a button is clicked. Both AutomaticScroll and OnAppear check
        /// this flag, so scrolling stays off even if the timer fires again.
        /// </summary>
        private bool shouldAutoscroll = false;

        private CrossButton signUpButton;
        private CrossButton signInButton;
        private ICrossTextView signUpText;

        private DialogDelegate bleDel;

        /// <summary>
        /// Vertical image center given to each slide model: 170 for the first slide and 155 for the
        /// rest.
        /// </summary>
        public const int IMAGE_CENTER_0 = 170;
        public const int IMAGE_CENTER_OTHER = 155;

        /// <summary>
        /// Index 0 is empty in both arrays, so the first slide has no title or description. Both
        /// arrays need NUM_SLIDES entries, because OnLoad indexes them by slide number.
        /// </summary>
        internal readonly string[] TITLES = {"", Vernacular.Catalog.GetString("CALORIES"), Vernacular.Catalog.GetString("ACTIVITY"), Vernacular.Catalog.GetString("SLEEP"), Vernacular.Catalog.GetString("SOCIAL")};
        internal readonly string[] DESCRIPTIONS = {"", Vernacular.Catalog.GetString("Access your net calories at anytime so you know if you're consuming more or less than you're burning."),
                Vernacular.Catalog.GetString("Track every step you take and measure the exact distance your daily activities take you each day."),
                Vernacular.Catalog.GetString("Track your pillow time and record your sleep patterns so you know how well you're sleeping each night."),
                Vernacular.Catalog.GetString("Stay connected with your iFit friends and interact with them throughout the day to view each other's progress.")};

        /// <summary>
        /// The adapter also uses this as its page count.
        /// </summary>
        public const int NUM_SLIDES = 5;

        public StartupSlidesScreen ()
        {

        }

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.LandingScreen, container, false);
        }
        public override void OnCreate (Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            this.Activity.ActionBar.Hide();
            if (Activity is MainActivity) {
                ((MainActivity)Activity).LockDrawer();
            }
        }

        protected override void SetupView (View view, Bundle savedInstanceState)
        {
            base.SetupView(view, savedInstanceState);
            this.pager = view.FindViewById<ViewPager>(Resource.Id.startupSlidesPager);
            this.signUpButton = (Button)view.FindViewById(Resource.Id.registerButton);
            this.signInButton = (Button)view.FindViewById(Resource.Id.loginButton);
            this.signUpButton.Text = Vernacular.Catalog.GetString("New? Sign Up");
            this.signInButton.Text = Vernacular.Catalog.GetString("Sign In");
            this.signUpText = this.signUpButton;

            this.indicator = view.FindViewById<CirclePageIndicator>(Resource.Id.startupSlidesIndicator);

            pager.SetOnTouchListener(this);
            shouldAutoscroll = true;
            // The interval is in milliseconds, so the pager advances every five seconds, and
            // AutoReset keeps the timer firing until it is stopped. It is not started here,
            // because the pager has no adapter until FinishAddingPages runs.
            autoscrollTimer = new Timer(5000);
            autoscrollTimer.Elapsed += new System.Timers.ElapsedEventHandler(AutomaticScroll);
            autoscrollTimer.AutoReset = true;
        }

        /// <summary>
        /// Down pauses the timer and Up restarts it, so the slides do not move under the user's
        /// finger. Returning false leaves the event unhandled, so the pager still receives the
        /// swipe.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e) {
            if (e.Action == MotionEventActions.Down) {
                autoscrollTimer.Stop();
            } else if (e.Action == MotionEventActions.Up) {
                autoscrollTimer.Start();
            }
            return false;
        }

        /// <summary>
        /// The timer fires on a thread-pool thread, so the page change is posted to the main
        /// thread. With five slides, page 2 moves to 3 with animation, while page 4 moves to (4 +
        /// 1) % 5 = 0 without animation, so the pager jumps back instead of scrolling across every
        /// page.
        /// </summary>
        void AutomaticScroll (object sender, ElapsedEventArgs e) {
            RunOnMainThread(() => {
                if (shouldAutoscroll) {
                    int current = pager.CurrentItem;
                    int next = (current + 1) % pager.Adapter.Count;
                    pager.SetCurrentItem(next, next == 0 ? false : true);
                }
            });
        }

        /// <summary>
        /// The flag is turned off as well as the timer being stopped. OnAppear then does not
        /// restart the timer, and any tick after a touch restarts it changes no page.
        /// </summary>
        void StopTimer(object sender, EventArgs eventArgs) {
            shouldAutoscroll = false;
            autoscrollTimer.Stop();
        }
        public void ShowRegistrationScreen() {
            if (this.Activity is NavigationDrawerActivity) {
                RegistrationScreen screen = new RegistrationScreen();
                screen.Model = new RegistrationScreenModel();
                (this.Activity as NavigationDrawerActivity).SetMainFragment(screen, false, false);
            }
        }
        public void ShowLoginScreen() {
            if (this.Activity is NavigationDrawerActivity) {
                (this.Activity as NavigationDrawerActivity).SetMainFragment(new LoginScreen(), false, true);
            }
        }

        /// <summary>
        /// The adapter is created on the first call, using this fragment's FragmentManager. It
        /// collects models until FinishAddingPages attaches it to the pager.
        /// </summary>
        public void AddPage(StartupSlideModel model) {
            if (this.adapter == null) {
                this.adapter = new StartupSlidePagerAdapter(this.FragmentManager);
            }
            this.adapter.Add(model);
        }
        /// <summary>
        /// Needs at least one AddPage call and a completed SetupView, since it uses the pager,
        /// indicator and timer found or created there.
        /// </summary>
        public void FinishAddingPages() {
            if (this.adapter == null) {
                throw new Java.Lang.IllegalArgumentException("Please call AddPage before giving the pager an adapter!");
            }
            this.pager.Adapter = this.adapter;
            this.indicator.SetViewPager(pager);

            // start scrolling
            this.autoscrollTimer.Start();
        }

        public void RegisterClickListeners() {
            // Each button both stops autoscrolling and navigates to its screen.
            this.signUpButton.OnClick += new EventHandler(StopTimer);
            this.signInButton.OnClick += new EventHandler(StopTimer);
            this.signUpButton.OnClick += new EventHandler(SignUpClick);
            this.signInButton.OnClick += new EventHandler(SignInClick);
        }

        public void UnregisterClickListeners() {
            // Each removal builds a new delegate for the same method and instance. C# delegates
            // with the same target and method compare equal, and removal relies on that.
            this.signUpButton.OnClick -= new EventHandler(StopTimer);
            this.signInButton.OnClick -= new EventHandler(StopTimer);
            this.signUpButton.OnClick -= new EventHandler(SignUpClick);
            this.signInButton.OnClick -= new EventHandler(SignInClick);
        }

        protected override void OnLoad ()
        {
            List<StartupSlideModel> Models = new List<StartupSlideModel>();

            // initialize the images
            for (int i = 0; i < StartupSlidesScreen.NUM_SLIDES; ++i) {
                // Background files are named bg_slide_0.jpg through bg_slide_4.jpg.
                Models.Add(
                    new StartupSlideModel()
                    {
                        backgroundFileName = "bg_slide_" + i + ".jpg",
                        title = TITLES[i],
                        description = DESCRIPTIONS[i],
                        imageCenterY = (i == 0 ? IMAGE_CENTER_0 : IMAGE_CENTER_OTHER)
                    }
                );
                this.AddPage(Models[i]);
            }
            FinishAddingPages();
        }

        protected override void OnAppear(bool animated)
        {
            base.OnAppear(animated);
            // The cast assumes the band connection is a FitnessBandConnector. Without BLE support
            // an OK and Get Help dialog is shown, and the screen still goes on to register its
            // handlers.
            if (!((FitnessBandConnector)SyncingLayer.Instance.FitnessBandConnection).IsBleSupported())
            {
                bleDel = new DialogDelegate(this);
                ShowDialog(String.Empty, Vernacular.Catalog.GetString("Unfortunately your phone is not compatible with iFit smart fitness trackers."), new string[] {Vernacular.Catalog.GetString("OK"), Vernacular.Catalog.GetString("Get Help")}, bleDel);
            }
            RegisterClickListeners();
            // The adapter check keeps the timer from starting before FinishAddingPages has run.
            // The flag keeps scrolling off after a button click.
            if (shouldAutoscroll && pager.Adapter != null) {
                autoscrollTimer.Start();
            }
        }
        /// <summary>
        /// Undoes OnAppear, so a later appearance does not add a second set of click handlers and
        /// the timer does not tick while the screen is hidden.
        /// </summary>
        protected override void OnDisappear(bool animated) {
            base.OnDisappear(animated);
            UnregisterClickListeners();
            autoscrollTimer.Stop();
        }

        public void SignInClick (object sender, EventArgs e) {
            ShowLoginScreen();
        }

        public void SignUpClick(object sender, EventArgs e) {
            ShowRegistrationScreen();
        }
    }
}
