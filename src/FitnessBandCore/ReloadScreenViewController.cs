/*
 * Shared base for screens that reload their data and show sync progress. On appear it listens
 * through MessageManager for view-data updates, sync-state changes, the initial web fetch and new
 * notifications, and it removes those listeners on disappear. Each SyncState maps to a percentage
 * on SyncProgressBar. The bar shows while a sync runs and hides two seconds after the state
 * returns to None. The screen also owns the date picker, which opens on the shared CurrentDate.
 * SetupView builds the action bar and OnLoad adds the progress bar, both before OnAppear uses
 * them.
 */
using System;
using Android.Support.V4.App;
using Android.Widget;
using Android.Views;
using bellalio;
using Android.OS;
using Android.Content;
using Android.App;
using FitnessBandAndroid;
using System.Threading;

namespace FitnessBandCore
{
    /// <summary>
    /// Subclasses must implement ReloadView and may override OnDateSet. Action-bar clicks and new
    /// notifications are passed on to INotificationScreenExtensions.
    /// </summary>
    public abstract class ReloadScreenViewController : FitnessBandFragment, Android.App.DatePickerDialog.IOnDateSetListener, Android.Views.View.IOnClickListener, IReloadScreenViewController, INotificationScreen
    {
        // INotifYScreen
        public ActionBarSyncStatusView ActionBarView { get; set; }

        // UIReloadScreenViewController
        protected DatePickerDialogFragment dateFragment;

        public override void OnResume()
        {
            base.OnResume();
            HasResumed = true;
            // Waits 100 ms on a background thread, then picks up a sync that is already running
            // when the screen resumes.
            ShowProgressBarDelayed(100);
        }

        public override void OnPause()
        {
            // Cleared before base.OnPause so the delayed show and hide steps leave the bar alone
            // while the screen is paused.
            HasResumed = false;
            base.OnPause();
        }

        private bool HasResumed = false;

        protected override void SetupView(View view, Android.OS.Bundle savedInstanceState)
        {
            SetUpActionBar();

            // The root view is expected to be a FrameLayout; SetUpSyncProgressBar adds the bar to
            // it. Turning off child clipping lets children draw outside their bounds.
            var baseview = view as FrameLayout;
            baseview.SetClipChildren(false);
        }

        protected void DateClicked(object sender, EventArgs e)
        {
            // The picker opens on the static CurrentDate, which every screen of this type shares,
            // not on the date it was created with.
            dateFragment.date = CurrentDate;

            // Not shown once the activity is finishing.
            if (Activity != null && !(Activity as Activity).IsFinishing)
                dateFragment.Show(FragmentManager, null);
        }

        public virtual void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Implemented by subclasses
        }

        public void OnClick(View v)
        {
            INotificationScreenExtensions.OnClickImplementation(this);
        }

        //message/date/scan view methods
        #region SyncingViewMethods

        //the banner syncing view
        private void ShowSyncingView(bool show)
        {
            ActionBarView.Show(show);
        }

        protected SyncProgressBar SyncProgressBar;
        
        private void SetUpSyncProgressBar()
        {
            // The bar sits on top of the root FrameLayout and stays hidden until a sync state
            // arrives.
            SyncProgressBar = new SyncProgressBar(Activity);
            var baseview = View as FrameLayout;
            baseview.AddView(SyncProgressBar);
            SyncProgressBar.Visibility = ViewStates.Gone;
        }
        
        private void ShowProgressBarDelayed(int milliDelay)
        {
            // Sleeps off the UI thread. SyncStateChanged moves its UI work to the main thread
            // itself, and it is called unanimated here.
            new Thread(new ThreadStart(() =>
                {
                    Thread.Sleep(milliDelay);
                    if (BusinessLayer.SyncStateManager.SyncState != SyncState.None)
                    {
                        SyncStateChanged(BusinessLayer.SyncStateManager.SyncState, false);
                    }
                })).Start();
        }

        private void ShowSyncProgressBar()
        {
            // Does nothing while the screen is paused or when the bar is already visible.
            if (!HasResumed || SyncProgressBar.Visibility == ViewStates.Visible)
                return;
            SyncProgressBar.Visibility = ViewStates.Visible;
        }
        private void HideSyncProgressBar()
        {
            // Keeps the bar visible at its last percent for two seconds, then hides it and resets
            // it to 0. The reset is skipped if the screen was paused or the bar was already hidden
            // in the meantime.
            new Thread(new ThreadStart(() => {
                Thread.Sleep(2000);
                Logger.L("SyncingLayer", HasResumed ? "HasResumed is TRUE" : "HasResumed is FALSE");
                if (!HasResumed || SyncProgressBar.Visibility != ViewStates.Visible)
                    return;
                RunOnMainThread(new System.Action(() => {
                    SyncProgressBar.Visibility = ViewStates.Gone;
                    SyncProgressBar.SetPercent(0, false, false);
                }));
            })).Start();
        }

        public void SetUpActionBar()
        {
            INotificationScreenExtensions.SetUpActionBarImplementation(this);

            // The date picker and the date label are set up on the main thread, so they may not
            // exist yet right after this call returns.
            RunOnMainThread(new System.Action(() => 
            {
                // Built with today's date and this screen as its listener; DateClicked replaces
                // that date with CurrentDate before each show.
                dateFragment = new DatePickerDialogFragment(Activity, DateTime.Now, this);
                date = ActionBarView.DateLabel;
            }));
        }

        private int unviewedNotificationCount = 0;

        /// <summary>
        /// Static, so every screen of this type reads and writes the same chosen date.
        /// </summary>
        public static DateTime CurrentDate { get; set; }
        protected CrossLabel date;

        public int UnviewedNotificationCount 
        { 
            get
            {
                return unviewedNotificationCount;
            }
            
            set
            {
                // The count is kept even before the action bar exists; it is pushed to the bar
                // only when one is present.
                unviewedNotificationCount = value;
                if (ActionBarView != null) {
                    ActionBarView.SetNotificationCount (value);
                }
            }
        }
            
        #endregion

        protected override void OnLoad()
        {
            base.OnLoad();
            // The first reload gets a null message. The progress bar is created here so that
            // OnAppear can use it.
            ReloadView(null);
            SetUpSyncProgressBar();
        }

        protected override void OnAppear(bool animated)
        {
            base.OnAppear(animated);

            // Each of these four listeners is removed in OnDisappear under the same name.
            MessageManager.AddListener(this, ReloadView, "UPDATE_VIEW_DATA");
            MessageManager.AddListener(this, SyncStateChanged, "SYNC_STATE_CHANGED");
            MessageManager.AddListener(this, FetchingInitialWebData, "FETCHING_INITIAL_WEB_DATA");
            MessageManager.AddListener(this, OnNewNotificationMessage, SyncMessageManagerConsts.FENREVIO_NEW_NOTIFICATION_MESSAGE);

            ReloadView(null);
            FetchInitialWebDataIfNecessary();
            
            // Shows a running sync's progress at once. When the state is None the bar is reset and
            // hidden immediately, without the two-second delay HideSyncProgressBar adds.
            if (SyncingLayer.Instance.SyncStateManager.SyncState != SyncState.None)
            {
                SyncStateChanged(SyncingLayer.Instance.SyncStateManager.SyncState, false);
            }
            else
            {
                SyncProgressBar.SetPercent(0, false, false);
                SyncProgressBar.Visibility = ViewStates.Gone;
            }
        }

        protected override void OnDisappear(bool animated)
        {
            MessageManager.RemoveListener(this, "UPDATE_VIEW_DATA");
            MessageManager.RemoveListener(this, "SYNC_STATE_CHANGED");
            MessageManager.RemoveListener(this, "FETCHING_INITIAL_WEB_DATA");
            MessageManager.RemoveListener(this, SyncMessageManagerConsts.FENREVIO_NEW_NOTIFICATION_MESSAGE);
        }

        /*
         * SYNC PROGRESS METHODS
         */
        abstract public void ReloadView(object obj);

        public virtual void SyncStateChanged(object obj)
        {
            // Sync-state messages arrive through this overload, so they animate; the resume and
            // appear paths pass false.
            SyncStateChanged(obj, true);
        }

        public void SyncStateChanged(object obj, bool animated)
        {
            // A null message is ignored; any other message must unbox to a SyncState.
            if (obj == null)
                return;

            SyncState syncState = (SyncState) obj;
            Logger.L("SyncingLayer", "SYNC_STATE_CHANGED RECEIVED: " + syncState);
            // Warns only on Connecting while the band is still taking settings from the last sync.
            AlertIfSettingValuesToDevice(syncState);

            float percent = SyncStateManager.GetSyncPercent(syncState);

            RunOnMainThread(new System.Action( () => {
                // Connecting first jumps to its own percent without animation. After 100 ms it
                // animates on toward the DeviceConnected percent, with the third argument true.
                if (syncState != SyncState.Connecting) {
                    SyncProgressBar.SetPercent (percent, animated, false);
                } else {
                    new Thread(new ThreadStart(() => {
                        RunOnMainThread(new System.Action(() => {
                            SyncProgressBar.SetPercent(percent, false, false);
                        }));
                        Thread.Sleep(100);
                        RunOnMainThread(new System.Action(() => {
                            SyncProgressBar.SetPercent(SyncStateManager.GetSyncPercent(SyncState.DeviceConnected), animated, true);
                        }));
                    })).Start();
                }

                // None hides the bar after the delay; every other state shows it.
                if (syncState == SyncState.None) {
                    HideSyncProgressBar();
                } else {
                    ShowSyncProgressBar();
                }
            }));
        }

        public void FetchingInitialWebData(object obj)
        {
            RunOnMainThread(new System.Action(() => 
            {
                // While the past data is loading, the sync bar is dropped and the user is told to
                // wait.
                HideSyncProgressBar();
                AlertFetchingInitialWebData();
            }));
        }

        public void FetchInitialWebDataIfNecessary()
        {
            // If a fetch is already running, the user is told and nothing else happens. If the
            // user has already synced with the web, nothing is done. Otherwise the background
            // fetch is started.
            if (DailyActivitiesHelper.IsInitialWebFetchInProgress)
            {
                AlertFetchingInitialWebData();
                return;
            }

            if (DailyActivitiesHelper.HasUserSyncedWeb())
                return;

            DailyActivitiesHelper.FetchInitialWebDataAsync();
        }

        public void AlertIfSettingValuesToDevice(SyncState syncState)
        {
            // Casts the band connection to FitnessBandService to ask whether settings are still
            // being written to the band.
            if (syncState == SyncState.Connecting && (SyncingLayer.Instance.FitnessBandConnection as FitnessBandService).IsSettingValuesToDevice())
            {
                Alert(Vernacular.Catalog.GetString("Your band is still processing data from the last sync. The next sync will start when ready."), false);
            }
        }

        public void AlertFetchingInitialWebData()
        {
            Alert(Vernacular.Catalog.GetString("Please give us a moment to retrieve all of your past data. We will sync with your device afterwards."), false);
        }

        public void OnNewNotificationMessage(object obj)
        {
            INotificationScreenExtensions.OnNewNotificationMessageImplementation(this, obj);
        }

        protected class DatePickerDialogFragment : Android.Support.V4.App.DialogFragment
        {
            private readonly Context context;
            private readonly DatePickerDialog.IOnDateSetListener listener;
            private bool isShown;

            public DateTime date;

            public DatePickerDialogFragment()
            {
            }

            public DatePickerDialogFragment(Context context, DateTime date, DatePickerDialog.IOnDateSetListener listener)
            {
                this.context = context;
                this.date = date;
                this.listener = listener;
            }

            public override Dialog OnCreateDialog(Bundle savedState)
            {
                // Android's DatePickerDialog counts months from 0, so March (3) is passed as 2.
                // Falls back to the fragment's Activity when the parameterless constructor left
                // context unset.
                var dialog = new DatePickerDialog(context ?? Activity, listener, date.Year, date.Month - 1, date.Day);
// Caps the picker at today. MaxDate is today's local midnight given as milliseconds since the Unix
// epoch.
dialog.DatePicker.MaxDate = (long)((DateTime.Today.ToUniversalTime () - new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds);
                return dialog;
            }

            public override void OnResume()
            {
                base.OnResume();
                // A fragment made with the parameterless constructor has no listener to report the
                // chosen date to, so it dismisses itself.
                if (listener == null)
                    Dismiss();
            }

            public override void Show (Android.Support.V4.App.FragmentManager manager, string tag)
            {
                // isShown stops a second Show while one is open; OnDismiss resets it.
                if (isShown) return;
                isShown = true;
                if (context is Activity && !((Activity)context).IsFinishing)
                    base.Show (manager, tag);
            }

            public override void OnDismiss (IDialogInterface dialog)
            {
                isShown = false;
                base.OnDismiss (dialog);
            }
        }
    }
}
