/*
 * Runs an Android screen that lists a band's advanced settings and account options, and pushes any
 * edits to the server and the band. On resume it picks a list provider from the stored
 * connected-device type, wraps it in an adapter and attaches it to the list view. While
 * ShouldPerformUpdate is set, which OnCreate does, it refetches user details and then rebuilds the
 * provider on the UI thread, carrying over band settings edited in the meantime. Row taps either
 * flip a local setting and mark the provider dirty, open a picker, or await a server toggle with a
 * timeout behind a progress indicator. On pause a dirty provider sends user details, auto-workout
 * settings and the band setting. It also starts firmware update checks, subscribing to updater
 * events and unsubscribing when one reports back.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Android.OS;
using Android.Content;
using Android.App;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using Vernacular;

using bellalio;
using FitnessBandCore;
using HockeyApp.Android;

namespace FitnessBandAndroid
{
	public class AdvancedSettingsScreen : FitnessBandFragment
	{
		/// <summary>
		/// OnResume reads this flag to choose between refetching user details from the server and
		/// rebuilding the list straight from cached state.
		/// </summary>
		protected bool ShouldPerformUpdate = false;

		protected ListView ListView;
		/// <summary>
		/// Replaced on every resume and again whenever user details arrive, so handlers must read
		/// this field at the time they run rather than keep an earlier reference.
		/// </summary>
		protected BaseAdvancedSettingsListProvider Provider;
		protected AdvancedSettingsAdapter Adapter;

		/// <summary>
		/// Set by BlockUI while the user-details fetch started from OnCreate runs; UnblockUI
		/// dismisses it only if one was created.
		/// </summary>
		private ProgressDialog progDialog;

		/// <summary>
		/// Shown when a privacy or bike-step toggle reports failure or times out.
		/// </summary>
		private readonly string ERROR_SAVING = Catalog.GetString("There was a problem saving your change. Please check your internet connection and try again.");
		/// <summary>
		/// Shown through HandleSettingNotFound, which is attached to the OnSettingNotFound event of
		/// every adapter this screen creates.
		/// </summary>
		private readonly string ERROR_LOADING = Catalog.GetString("There was a problem retrieving one or more settings. Please check your internet connection or select your preferred setting.");

		public AdvancedSettingsScreen ()
		{

		}

		/// <summary>
		/// Inflates with a null parent and wires row clicks to RowSelected; OnResume assigns an
		/// adapter to ListView without a null check, so it relies on the lookup here succeeding.
		/// </summary>
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate (Resource.Layout.AdvancedSettings, null);

			if (view != null) {
				ListView = view.FindViewById<ListView> (Resource.Id.AdvancedSettingsListView);
				// The handler is async, so a row whose toggle awaits the server returns control to
				// the UI loop while the request is pending.
				ListView.ItemClick += async (sender, e) => {
					await RowSelected (e.Position);
				};
			}

			return view;
		}

		/// <summary>
		/// Checks the session three ways: not authenticated shows a notice and pops the back stack;
		/// authenticated without a user object fetches details behind a progress dialog; otherwise
		/// any leftover dialog is dismissed. ShouldPerformUpdate is set in every branch.
		/// </summary>
		public override void OnCreate (Bundle savedInstanceState) 	{
			base.OnCreate (savedInstanceState);

			if (!BusinessLayer.IsAuthenticated()) {
				ShowDialog (string.Empty, Catalog.GetString("You are not logged in"), new string[] { Catalog.GetString("OK") }, null );
				GoBack();
			} else if (BusinessLayer.UserSession.User == null) {
				Logger.L ("FacebookLoginHelper", "User is null");
				GetUserDetails ();
			} else {
				UnblockUI ();
			}

			ShouldPerformUpdate = true;
		}

		/// <summary>
		/// OnCreate does not await this, so OnCreate finishes at once and the progress dialog stays
		/// up until the request completes.
		/// </summary>
		private async void GetUserDetails() {
			BlockUI ();
			await APIRequest.GetUserDetailsAsync ();
			UnblockUI ();
		}

		private void BlockUI() {
			// The dialog object is created even when the activity is finishing; only Show is
			// skipped, so UnblockUI can still call Dismiss on it.
			progDialog = new ProgressDialog(Activity);
			progDialog.Indeterminate = true;
			progDialog.SetMessage(Resources.GetString(Resource.String.GettingUserDetails));
			if (Activity != null && !Activity.IsFinishing) {
				progDialog.Show();
			}
		}

		private void UnblockUI() {
			if (progDialog != null) {
				progDialog.Dismiss();
			}
		}

		/// <summary>
		/// Chooses the provider from the device type stored in CrossPrefs. "duo_round" and
		/// "duo_square" share the Duo provider, and an unknown or missing type gets the Vue
		/// provider, the same as "vue".
		/// </summary>
		protected virtual BaseAdvancedSettingsListProvider CreateNewProvider() {
			switch (CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)) {
			case "act":
				return new ActAdvancedSettingsListProvider ();
			case "active":
				return new ActiveAdvancedSettingsListProvider ();
			case "classic":
				return new ClassicAdvancedSettingsListProvider ();
			case "vue":
				return new VueAdvancedSettingsListProvider ();
			case "link":
				return new LinkAdvancedSettingsListProvider ();
			case "duo_round":
			case "duo_square":
				return new DuoAdvancedSettingsListProvider ();
			case "axis":
				return new AxisAdvancedSettingsListProvider ();
			default:
				return new VueAdvancedSettingsListProvider ();
			}
		}

		/// <summary>
		/// Each resume builds a fresh provider and adapter and drops the previous provider; OnPause
		/// is where that provider's pending changes were sent.
		/// </summary>
		public override void OnResume() {
			base.OnResume ();

			Activity.SetProximaTitle (Catalog.GetString ("ADVANCED"));

			Provider = CreateNewProvider ();
			Adapter = CreateAdvancedSettingsAdapter (Activity, Provider);
			Adapter.OnSettingNotFound += HandleSettingNotFound;
			ListView.Adapter = Adapter;

			// With an update pending, DetailsReceived stays false until the server callback runs
			// GotUserDetails. When there is no authenticated user, no request is made and the flag
			// stays false.
			if (ShouldPerformUpdate) {
				Provider.DetailsReceived = false;

				if ( BusinessLayer.IsAuthenticated() && BusinessLayer.UserSession.User != null ) {
					BusinessLayer.GetUserDetails ((UserDetailsResponse response) => {
						GotUserDetails();
					});
				}
			} else {
				// Rebuilds from cached state without copying anything across. OnResume runs on the
				// UI thread, and Activity.RunOnUiThread runs its action at once when called from
				// that thread, so the next line sets the flag on the newly built provider.
				GotUserDetails (fromWebCallback: false);
				Provider.DetailsReceived = true;
			}
		}

		/// <summary>
		/// Only a dirty provider sends anything. User details go out when present. Auto-workout
		/// settings go out only when the setting carries a user id and a user exists. The band
		/// setting is written whenever Setting is non-null, even if only user fields changed.
		/// </summary>
		public override void OnPause() {
			base.OnPause ();

			if (Provider != null && Provider.IsDirty) {
				if (Provider.User != null) {
					BusinessLayer.UpdateUserDetails (Provider.User, null);
				}

				if (Provider.Setting != null) {
					if (Provider.Setting.UserId != null && Provider.User != null) { // If the provider has user details
						// Both branches send the user's current auto-workout on/off state as the
						// first argument; the result is reported to OnAutoWorkoutSettingsUpdated.
						if (Provider.User.IsAutoWorkoutOn) {
							Provider.UpdateWeb (true, OnAutoWorkoutSettingsUpdated);
						} else {
							Provider.UpdateWeb (false, OnAutoWorkoutSettingsUpdated);
						}
					}

					SetFitnessBandWatchSettingAsync ();
				}
			}
		}

		/// <summary>
		/// A null or unsuccessful response shows the failure dialog, but only while the activity is
		/// still alive, because this callback can arrive after the screen has closed.
		/// </summary>
		private void OnAutoWorkoutSettingsUpdated(AutoWorkoutSettingsResponse response) {
			if (response == null || !response.success) {
				if (Activity != null && !Activity.IsFinishing) {
					BusinessLayer.ShowUpdateAutoWorkoutSettingsFailedDialog (new MessagesDialog (Activity, BusinessLayer));
				}
			}
		}

		/// <summary>
		/// Writes the band setting, then waits for a "GOT_SETTINGS_FROM_DEVICE" message with a
		/// timeout of 10000. It runs from OnPause without being awaited, so the toast can appear
		/// after the screen has gone; it therefore uses the application context rather than the
		/// fragment's activity.
		/// </summary>
		private async void SetFitnessBandWatchSettingAsync() {
			bool gotDeviceResponse;

			var _tcs = new TaskCompletionSource<bool>();

			// The listener is registered before the setting is sent, so a reply that comes back
			// quickly cannot be missed.
			MessageManager.AddListener(this, (m)=> 
			{
				// The listener removes itself on the first message, so SetResult is called only
				// once.
				MessageManager.RemoveListener( this, "GOT_SETTINGS_FROM_DEVICE");
				_tcs.SetResult(true);
			}, "GOT_SETTINGS_FROM_DEVICE");

			BusinessLayer.SetFitnessBandWatchSetting (Provider.Setting, skipToFrontOfQueue: true);

			// ActBand devices do not wait for an acknowledgement; the listener is removed and no
			// toast is shown. The cast assumes the connection is a FitnessBandService.
			if ((BusinessLayer.FitnessBandConnection as FitnessBandService).ConnectedDeviceType == BleConnectionManager.BleDeviceType.ActBand) {
				MessageManager.RemoveListener( this, "GOT_SETTINGS_FROM_DEVICE");
				return;
			}

			try {
				// The result is true only when the message arrives in time; a timeout is caught
				// below and becomes false, which is the only way the toast is reached.
				gotDeviceResponse = await _tcs.Task.TimeoutAfter(10000);
			} catch (TimeoutException) {
				MessageManager.RemoveListener( this, "GOT_SETTINGS_FROM_DEVICE");
				APIRequest.LogTimeout ("Advanced Settings Screen SetFitnessBandWatchSettingAsync", 10000);
				gotDeviceResponse = false;
			}

			// Toast a fail message if unable to wait for a response from the device
			if (!gotDeviceResponse) {
				Toast.MakeText (Application.Context, Catalog.GetString("Advanced Settings may not have saved correctly to your band. Please make sure your band is connected."), ToastLength.Short).Show ();
			}
		}

		/// <summary>
		/// Hook for subclasses that need a different adapter type.
		/// </summary>
		protected virtual AdvancedSettingsAdapter CreateAdvancedSettingsAdapter(Context context, BaseAdvancedSettingsListProvider provider) {
			return new AdvancedSettingsAdapter (context, Provider);
		}

		/// <summary>
		/// Called from the GetUserDetails web callback with the default true, and from OnResume
		/// with false. On the web path the current provider is marked received and its band
		/// settings and dirty flag are copied into a temporary provider before anything is rebuilt.
		/// A fresh provider then receives them on the UI thread, so edits made while the request
		/// was in flight survive. For example, if vibration was switched off mid-fetch,
		/// IsMotorOn=false and the dirty flag reach the new provider, and OnPause still sends them.
		/// </summary>
		private void GotUserDetails(bool fromWebCallback=true) {
			BaseAdvancedSettingsListProvider tmpProvider = null;
			if (fromWebCallback) {
				Provider.DetailsReceived = true;	
				tmpProvider = CreateNewProvider ();
				CopyNonWebProvider (Provider, tmpProvider);
			}

			// If the fragment is detached, the list is not rebuilt, but the old provider has
			// already been marked as having received details.
			if (Activity == null) {
				return;
			}

			Activity.RunOnUiThread (()=>
			{
				Provider = CreateNewProvider ();
				if (fromWebCallback)
					CopyNonWebProvider (tmpProvider, Provider);
				Adapter = CreateAdvancedSettingsAdapter (Activity, Provider);
				Adapter.OnSettingNotFound += HandleSettingNotFound;
				ListView.Adapter = Adapter;
			});
		}

		/// <summary>
		/// Copies only band Setting fields and the two flags; user-account fields are not copied.
		/// Dirtiness only moves toward dirty, so a clean source never clears a dirty target. Both
		/// providers must have a non-null Setting.
		/// </summary>
		private void CopyNonWebProvider(BaseAdvancedSettingsListProvider fromProvider, BaseAdvancedSettingsListProvider toProvider) {
			if (fromProvider.IsDirty) {
				toProvider.Dirty ();
			}

			toProvider.DetailsReceived = fromProvider.DetailsReceived;
			toProvider.Setting.IsIdleTimeOn = fromProvider.Setting.IsIdleTimeOn;
			toProvider.Setting.IdleTimeHours = fromProvider.Setting.IdleTimeHours;
			toProvider.Setting.IdleTimeMinutes = fromProvider.Setting.IdleTimeMinutes;
			toProvider.Setting.IsMotorOn = fromProvider.Setting.IsMotorOn;
			toProvider.Setting.DontShowMessagesOnDevice = fromProvider.Setting.DontShowMessagesOnDevice;
			toProvider.Setting.SetLocation (fromProvider.Setting.GetLocation ());
			toProvider.Setting.IsMetricUnits = fromProvider.Setting.IsMetricUnits;
			toProvider.Setting.IsTwelveHourClock = fromProvider.Setting.IsTwelveHourClock;
			toProvider.Setting.IsManualSleep = fromProvider.Setting.IsManualSleep;
			toProvider.Setting.ToBedHour = fromProvider.Setting.ToBedHour;
			toProvider.Setting.ToBedMinute = fromProvider.Setting.ToBedMinute;
			toProvider.Setting.WakeUpHour = fromProvider.Setting.WakeUpHour;
			toProvider.Setting.WakeUpMinute = fromProvider.Setting.WakeUpMinute;
			toProvider.Setting.HeartRateEnabled = fromProvider.Setting.HeartRateEnabled;
            toProvider.Setting.SleepingHeartRateEnabled = fromProvider.Setting.SleepingHeartRateEnabled;
            toProvider.Setting.HeartRateInterval = fromProvider.Setting.HeartRateInterval;
            toProvider.Setting.DoubleTapToWakeScreenEnabled = fromProvider.Setting.DoubleTapToWakeScreenEnabled;
		}

		private void GoBack() {
			FragmentManager.PopBackStack ();
		}

		/// <summary>
		/// Opens the move-time picker seeded with the current idle hours and minutes; when Setting
		/// is null the picker keeps its own defaults. Reads Provider.User.personal, so a user with
		/// personal details must be loaded.
		/// </summary>
		private void AddMoveTimePicker() {
			int hoursFromUTC;
			int.TryParse (Provider.User.personal.timezone, out hoursFromUTC);

			MoveTimePickerProvider provider = new MoveTimePickerProvider ();
			if (Provider.Setting != null) {
				provider.InitialHour = Provider.Setting.IdleTimeHours;
				provider.InitialMinute = Provider.Setting.IdleTimeMinutes;
			}

			MoveTimePickerDialog fragment = new MoveTimePickerDialog (provider, MoveTimePicked);
			if (Activity != null && !Activity.IsFinishing) {
				fragment.Show (this.FragmentManager, null);
			}
		}

		/// <summary>
		/// A 0:00 pick is bumped to 0:01 with a toast, because move time must be positive; for
		/// example, hours=0 and minutes=0 stores 0 hours and 1 minute. The list is refreshed even
		/// when there is no Setting.
		/// </summary>
		public void MoveTimePicked(int hours, int minutes) {		
			if (Provider.Setting != null) {
				if (hours + minutes == 0) {
					minutes = 1;
					Toaster (Catalog.GetString("Move time must be greater than 0:00."), false);
				}

				Provider.Dirty ();
				Provider.Setting.IdleTimeHours = hours;
				Provider.Setting.IdleTimeMinutes = minutes;
			}

			Adapter.NotifyDataSetChanged ();
		}

		private void AddCountryPicker() {
			// The picker starts on the user's stored country code.
			CountryPickerDialog fragment = new CountryPickerDialog (new CountryPickerProvider { StartCountryCode = Provider.User.personal.country }, CountryPicked);
			if (Activity != null && !Activity.IsFinishing) {
				fragment.Show (this.FragmentManager, null);
			}
		}

		private void CountryPicked(FenrevioCountry c)
		{
			// The picked code is stored on the user object as a string; concatenating with ""
			// turns a null Code into an empty string.
			Provider.User.personal.country = "" + c.Code;

			Adapter.NotifyDataSetChanged ();
		}

		/// <summary>
		/// Shows a modal progress indicator when show is true and hides it otherwise; callers pair
		/// a true call with a false call around each server request.
		/// </summary>
		private void ShowChangeSettingProgress(bool show=true)
		{
			if (show) {
				ShowProgress (Catalog.GetString("Changing Setting"), Catalog.GetString("Please Wait"), false);
			} else {
				HideProgress ();
			}
		}

		private void TimeoutChangeSetting()
		{
			ShowDialog( Catalog.GetString("Timeout"), Catalog.GetString("The request timed out while trying to change this setting. Please check your internet connection and try again later."), new string[] { Catalog.GetString("OK") }, null );
		}

		private void FailChangeSetting()
		{
			ShowDialog ( Catalog.GetString("Error"), Catalog.GetString("This setting could not be changed at this time. Please check your internet connection and try again later."), new string[] { Catalog.GetString("OK") }, null );
		}

		/// <summary>
		/// Converts the flat list position into a section/row path through the adapter before
		/// dispatching.
		/// </summary>
		public virtual async Task RowSelected(int position) {
			IndexPath path = Adapter.ConvertPositionToIndexPath (position);
			await OnRowSelectedAtIndexPath (path);
		}

		protected virtual async Task OnRowSelectedAtIndexPath (IndexPath path) {
			// Taps on rows outside the section's row count, or on rows the provider disables, are
			// ignored.
			if (path.Row < 0 || path.Row >= Provider.GetRowCount (path.Section) || Provider.ShouldDisableRow(path.Section, path.Row)) {
				return;
			}
			// Turns display indexes into logical section and row ids through the provider; the
			// switch compares them with ActAdvancedSettingsListProvider constants whatever
			// provider is in use. Cases that return early skip the list refresh at the end of the
			// method.
			int section = Provider.GetSectionAtIndex (path.Section);
			int row = Provider.GetRowAtIndex(path.Section, path.Row);
			var toggleSucceeded = true;

			switch (section) {
			case ActAdvancedSettingsListProvider.MOVE_TIME:
				if (row == ActAdvancedSettingsListProvider.MOVE_TIME_ENABLED) {
					bool movetimeEnabled;
					// The adapter flips the switch and reports its new state through the out
					// value; SetMoveTimeEnabled then copies that state into Setting and marks the
					// provider dirty.
					Adapter.ToggleMoveTimeSwitch (out movetimeEnabled);
					SetMoveTimeEnabled (movetimeEnabled);
					return;
				} else if (row == ActAdvancedSettingsListProvider.MOVE_TIME_DURATION) {
					AddMoveTimePicker ();
					return;
				}
				break;
				
			case ActAdvancedSettingsListProvider.PRIVACY:
				if (row == ActAdvancedSettingsListProvider.PRIVACY_ENABLED) {
                    // Privacy changes go to the server with a timeout of 10000; a timeout counts
                    // as a failure, and the progress indicator is hidden after either outcome.
                    ShowProgress();
                    try
                    {
                        toggleSucceeded = await Adapter.TogglePrivateProfileSwitch().TimeoutAfter(10000);
                    }
                    catch (TimeoutException)
                    {
                        toggleSucceeded = false;
                    }
                    if (!toggleSucceeded)
                    {
                        ShowMessage(ERROR_SAVING);
                    }
                    HideProgress();
				} else if (row == ActAdvancedSettingsListProvider.PRIVACY_MUST_APPROVE_FOLLOWERS) {
                    ShowProgress();
                    try
                    {
                        toggleSucceeded = await Adapter.ToggleMustApproveFollowersSwitch().TimeoutAfter(10000);
                    }
                    catch (TimeoutException)
                    {
                        toggleSucceeded = false;
                    }
                    if (!toggleSucceeded)
                    {
                        ShowMessage(ERROR_SAVING);
                    }
                    HideProgress();
                }
				break;

			case ActAdvancedSettingsListProvider.WORKOUT:
				if (row == ActAdvancedSettingsListProvider.WORKOUT_ENABLED) {
					// Auto-workout changes are sent at once and awaited, rather than waiting for
					// OnPause like the band settings.
					await ToggleAutoworkoutSetting();
				} else if (row == ActAdvancedSettingsListProvider.WORKOUT_PUSH_NOTIFICATION) {
                    await ToggleWorkoutNotificationSetting();
				} else if (row == ActAdvancedSettingsListProvider.WORKOUT_TIME) {
					AddWorkoutTimePicker ();
				} else if (row == ActAdvancedSettingsListProvider.WORKOUT_NOW) {
					// Starts workout generation with no callback; the toast is shown without
					// waiting for any result.
					GenerateWorkoutNow ();
					Toaster (Catalog.GetString("Your workout is being created."), false);
				}
				break;

			case ActAdvancedSettingsListProvider.GENERAL:
				if (row == ActAdvancedSettingsListProvider.GENERAL_VIBRATION) {
					bool vibrationEnabled;
					Adapter.ToggleVibrationSwitch (out vibrationEnabled);
					SetVibrationEnabled (vibrationEnabled);
					return;
				} else if (row == ActAdvancedSettingsListProvider.GENERAL_DISPLAY_MESSAGES_ON_DEVICE) {
					bool displayMessagesOnDeviceEnabled;
					Adapter.ToggleDisplayMessagesOnDevice (out displayMessagesOnDeviceEnabled);
					SetDisplayMessagesOnDeviceEnabled (displayMessagesOnDeviceEnabled);
					return;
				} else if (row == ActAdvancedSettingsListProvider.GENERAL_LOCATION) {
					Provider.ToggleLocation();
				} else if (row == ActAdvancedSettingsListProvider.GENERAL_DEFAULT_UNITS) {
					// The provider is marked dirty first, so OnPause pushes the unit change after
					// BusinessLayer toggles metric.
					Provider.Dirty();
					BusinessLayer.ToggleMetric();
				} else if (row == ActAdvancedSettingsListProvider.GENERAL_12HOUR_CLOCK) {
					Provider.ToggleTwelveHourClock();
				} else if (row == ActAdvancedSettingsListProvider.GENERAL_WAKE_UP_ON_MOVEMENT) {
					Provider.ToggleScreenWakeUp();
				} else if (row == ActAdvancedSettingsListProvider.GENERAL_DEVICE_SETTINGS) {
					GoToDeviceSettings ();
				} else if (row == ActAdvancedSettingsListProvider.GENERAL_OTHER_PRODUCTS) {
					GoToOtherProductsSettings ();
				} else if (row == ActAdvancedSettingsListProvider.GENERAL_UPDATE) {
					HandleUpdate ();
				}
				break;

			case ActAdvancedSettingsListProvider.HEART_RATE:
				if (row == ActAdvancedSettingsListProvider.HEART_RATE_ENABLED) {
					bool heartRateEnabled;
					Adapter.ToggleEnableHeartRate (out heartRateEnabled);
					// Switching heart rate off also forces sleeping heart rate off; switching it
					// on leaves sleeping heart rate as it was.
					SetEnableHeartRate (heartRateEnabled);
					// If HR is set to off, then set the sleeping HR to off at the same time
					if(!heartRateEnabled)
						SetSleepingHeartRate(false);
					return;
				} else if (row == ActAdvancedSettingsListProvider.SLEEPING_HEART_RATE_ENABLED) {
					bool sleepingHeartRateEnabled;
					Adapter.ToggleEnableSleepingHeartRate (out sleepingHeartRateEnabled);
					SetSleepingHeartRate (sleepingHeartRateEnabled);
					return;
				} else if (row == ActAdvancedSettingsListProvider.HEART_RATE_INTERVAL) {
					AddHeartRateIntervalPicker ();
					return;
				}
				break;
				
			case ActAdvancedSettingsListProvider.DEVICE:
				if (row == ActAdvancedSettingsListProvider.BLUETOOTH_NOTIFICATIONS_ENABLED) {
					bool displayCallsOnDeviceEnabled;
					// Calls and texts are stored in user preferences rather than in the band
					// Setting, so this row does not mark the provider dirty.
					Adapter.ToggleDisplayCallsOnDevice (out displayCallsOnDeviceEnabled);
					SetDisplayCallsTextsOnDeviceEnabled (displayCallsOnDeviceEnabled);
					return;
				}

				break;

			case ActAdvancedSettingsListProvider.HOURLY_ALERT:
				if (row == ActAdvancedSettingsListProvider.BIKESTEP_ENABLED) {
                    // Same pattern as the privacy toggles, but a timeout here is also logged with
                    // the same 10000 value.
                    ShowProgress();
                    try
                    {
                        toggleSucceeded = await Adapter.ToggleBikeStepSwitch().TimeoutAfter(10000);
                    }
                    catch (TimeoutException)
                    {
                        APIRequest.LogTimeout("Advanced Settings Screen ToggleBikeStepSwitch", 10000);
                        toggleSucceeded = false;
                    }
                    if (!toggleSucceeded)
                    {
                        ShowMessage(ERROR_SAVING);
                    }
                    HideProgress();
				} 
				break;

			case ActAdvancedSettingsListProvider.AUTO_SLEEP_MODE:
				if (row == ActAdvancedSettingsListProvider.AUTO_SLEEP_ENABLED) {
					bool autoSleepMode;
					Adapter.ToggleAutoSleepSwitch (out autoSleepMode);
					// Auto sleep mode is applied through the provider rather than written to
					// Setting here.
					Provider.SetAutoSleepMode(autoSleepMode);
				} else if (row == ActAdvancedSettingsListProvider.TIME_BED) {
					AddToBedTimePicker ();
				} else if (row == ActAdvancedSettingsListProvider.TIME_WAKE_UP) {
					AddToWakeUpTimePicker ();
				}
				break;
				
			case ActAdvancedSettingsListProvider.PUBLIC:
				if (row == ActAdvancedSettingsListProvider.DISPLAY_GOAL_STATUS) {
					Provider.ToggleLinkDisplayGoal ();
				}
				break;
			}

			Adapter.NotifyDataSetChanged ();
		}



		/// <summary>
		/// Requests the opposite of the user's current auto-workout state. Only on success is the
		/// adapter's switch flipped; turning it off also forces the push-notification switch off
		/// and refreshes the list. On failure or timeout no local switch changes, and a dialog is
		/// shown.
		/// </summary>
		private async Task ToggleAutoworkoutSetting(){
			ShowChangeSettingProgress (true);
			bool autoWorkoutOn = !Provider.User.IsAutoWorkoutOn;
			bool success;

			try {
				success = await Provider.UpdateAutoWorkoutSettingsAsync (autoWorkoutOn).TimeoutAfter (Provider.AutoWorkoutRequestTimeout); 

				if (success) {
					Adapter.ToggleAutoSwitch ();
					if (!autoWorkoutOn) {
						Adapter.PushSwitchOff ();
						Adapter.NotifyDataSetChanged ();
					}
				} else {
					FailChangeSetting ();
				}
			} catch (TimeoutException) {
				APIRequest.LogTimeout ("Advanced Settings Screen UpdateAutoWorkoutSettingsAsync", Provider.AutoWorkoutRequestTimeout);
				TimeoutChangeSetting ();
			}

			ShowChangeSettingProgress (false);
		}

        /// <summary>
        /// IsPushNoteOn is flipped before the request so the request carries the new value, and
        /// flipped back on failure or timeout. For example, push on becomes false and is sent; if
        /// the request fails it returns to true.
        /// </summary>
        private async Task ToggleWorkoutNotificationSetting()
        {
            ShowChangeSettingProgress(true);
            Provider.User.IsPushNoteOn = !Provider.User.IsPushNoteOn;
            bool success;

            try
            {
                success = await Provider.UpdateAutoWorkoutSettingsAsync(true).TimeoutAfter(Provider.AutoWorkoutRequestTimeout);

                if (success)
                {
                    Adapter.TogglePushSwitch();
                    Adapter.NotifyDataSetChanged();
                    // After success the user details are fetched again; the callback does nothing
                    // with the response.
                    BusinessLayer.GetUserDetails((UserDetailsResponse response) =>
                    {
                        Console.WriteLine("hello");
                    });
                }
                else
                {
                    Provider.User.IsPushNoteOn = !Provider.User.IsPushNoteOn;
                    FailChangeSetting();
                }
            }
            catch (TimeoutException)
            {
                APIRequest.LogTimeout("Advanced Settings Screen UpdateAutoWorkoutSettingsAsync", Provider.AutoWorkoutRequestTimeout);
                Provider.User.IsPushNoteOn = !Provider.User.IsPushNoteOn;
                TimeoutChangeSetting();
            }

            ShowChangeSettingProgress(false);
        }

		public void GenerateWorkoutNow() {
			BusinessLayer.ManualWorkoutGeneration (null);
		}

		/// <summary>
		/// Opens a time picker seeded with the user's auto-workout time. OK sends a request only
		/// when the time differs from that starting value; for example, starting at 7:30 and
		/// confirming 7:30 sends nothing. Cancel just dismisses the dialog.
		/// </summary>
		private void AddWorkoutTimePicker(){
			TimePicker workoutTimePicker = new TimePicker(Activity);
			int hour = Provider.User.AutoWorkoutHour;
			int minute = Provider.User.AutoWorkoutMinute;

			// The picker's hour and minute properties are Java.Lang.Integer objects in this
			// binding, so the ints are wrapped.
			workoutTimePicker.CurrentHour = new Java.Lang.Integer (hour);
			workoutTimePicker.CurrentMinute = new Java.Lang.Integer (minute);

			AlertDialog.Builder checkDialog = new AlertDialog.Builder (Activity);
			checkDialog.SetTitle (Catalog.GetString ("Select Time"))
				.SetView (workoutTimePicker)
				.SetPositiveButton (Catalog.GetString ("OK"), async (object sender, DialogClickEventArgs e) => {
					int chosenHour = (int)workoutTimePicker.CurrentHour;
					int chosenMinute = (int)workoutTimePicker.CurrentMinute;
					if (chosenHour != hour || chosenMinute != minute) {
						await ToWorkoutTimePicked (chosenHour, chosenMinute);
					}
				})
				.SetNegativeButton (Catalog.GetString ("Cancel"), (sender, e) => {
					(sender as IDialogInterface).Dismiss ();
				})
				.Create ();

			if (Activity != null && !Activity.IsFinishing) {
				checkDialog.Show ();
			}
		}

		/// <summary>
		/// Sends the current on/off state together with the new time, and stores the time locally
		/// only on success. The list is refreshed after every outcome.
		/// </summary>
		private async Task ToWorkoutTimePicked(int hour, int minute) {
			ShowChangeSettingProgress (true);
			bool success;

			try {
				success = await Provider.UpdateAutoWorkoutSettingsAsync (Provider.User.IsAutoWorkoutOn, hour, minute).TimeoutAfter (Provider.AutoWorkoutRequestTimeout);

				if (success) {
					Provider.User.AutoWorkoutHour = hour;
					Provider.User.AutoWorkoutMinute = minute;
				} else {
					FailChangeSetting ();
				}
			} catch (TimeoutException) {
				APIRequest.LogTimeout ("Advanced Settings Screen UpdateAutoWorkoutSettingsAsync", Provider.AutoWorkoutRequestTimeout);
				TimeoutChangeSetting ();
			}

			Adapter.NotifyDataSetChanged ();
			ShowChangeSettingProgress (false);
		}

		/// <summary>
		/// Like the other Set* helpers here, this changes nothing unless a provider and a setting
		/// exist, and marks the provider dirty so OnPause pushes the change.
		/// </summary>
		public void SetMoveTimeEnabled(bool enabled) {
			if (Provider != null && Provider.Setting != null) {
				Provider.Dirty ();
				Provider.Setting.IsIdleTimeOn = enabled;
			}
		}

		private void SetVibrationEnabled(bool enabled) {
			if (Provider != null && Provider.Setting != null) {
				Provider.Dirty ();
				Provider.Setting.IsMotorOn = enabled;
			}
		}

		private void SetDisplayMessagesOnDeviceEnabled(bool enabled) {
			if (Provider != null && Provider.Setting != null) {
				Provider.Dirty ();
				//Note due to how this is named it gets inverted during serialization.  
				//if you are changing this, look at FitnessBandSyncService.SetWatchSetting
				Provider.Setting.DontShowMessagesOnDevice = !enabled;
			}
		}

		/// <summary>
		/// Writes the same value to both the calls and the texts preference. When enabling, the
		/// Bluetooth activation service is started and a battery warning is shown if a display name
		/// is stored and the device supports calls and texts; otherwise a not-started dialog is
		/// shown. The first test checks only for null, so an empty stored name on a supporting
		/// device still starts the service. Disabling stops the service whether or not it was
		/// running.
		/// </summary>
		private void SetDisplayCallsTextsOnDeviceEnabled(bool enabled)
		{
			UserPrefs.PutBool (PrefConsts.CALLS_ON_DEVICE, enabled);
			UserPrefs.PutBool (PrefConsts.TEXTS_ON_DEVICE, enabled);

			if (enabled) {
				// if they toggled on, start the service and let us know if they have bluetooth not turned on (and prompt for it)
				var deviceName = CrossPrefs.getString (FitnessBandService.BLUETOOTH_DISPLAY_NAME);
				if(deviceName != null && FitnessBandService.DeviceSupportsTextAndCalls){
					Intent service = new Intent (Android.App.Application.Context, typeof(FitnessBandBluetoothActivationService));
					Android.App.Application.Context.StartService (service);
					DisplayBatteryUseDialog ();
				} else if (string.IsNullOrEmpty(deviceName) || !FitnessBandService.DeviceSupportsTextAndCalls){
					DisplayServiceNotStartedDialog ();
				}
			} else {
				// if they toggled off, close down the service
				Intent service = new Intent (Android.App.Application.Context, typeof(FitnessBandBluetoothActivationService));
				Android.App.Application.Context.StopService (service);
			}
		}

		/// <summary>
		/// Marks the provider dirty and refreshes at once, so the sleeping heart-rate row reflects
		/// the change.
		/// </summary>
		private void SetEnableHeartRate(bool enabled) {
			if (Provider != null && Provider.Setting != null) {
				Provider.Dirty ();
				Provider.Setting.HeartRateEnabled = enabled;
				Adapter.NotifyDataSetChanged ();
			}
		}

        private void SetSleepingHeartRate(bool enabled)
        {
            if (Provider != null && Provider.Setting != null)
            {
                Provider.Dirty();
                Provider.Setting.SleepingHeartRateEnabled = enabled;
                Adapter.NotifyDataSetChanged();
            }
        }

		/// <summary>
		/// Does nothing unless the hosting activity is a BaseFitnessBandActivity, and shows the
		/// picker through that activity's FragmentManager.
		/// </summary>
		private void AddHeartRateIntervalPicker() {
			BaseFitnessBandActivity activity = Activity as BaseFitnessBandActivity;
			if (activity != null) {
				HeartRateIntervalPickerProvider provider = new HeartRateIntervalPickerProvider ();
				HeartRateIntervalPickerDialog fragment = new HeartRateIntervalPickerDialog (SetHeartRateInterval, provider);
				if (activity != null && !activity.IsFinishing) {
					fragment.Show (activity.FragmentManager, null);
				}
			}
		}

		private void SetHeartRateInterval(int interval){
			if (Provider != null && Provider.Setting != null) {
				// Whether this marks the provider dirty is left to Provider.SetHeartRateInterval;
				// this method does not call Dirty itself.
				Provider.SetHeartRateInterval (interval);				
				Adapter.NotifyDataSetChanged ();
			}
		}

		private void DisplayBatteryUseDialog(){
			AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
			builder.SetTitle(Catalog.GetString("Warning"));
			builder.SetMessage(Catalog.GetString("Enabling the features that will show calls or texts on your band will drain the battery on your band and phone more quickly."));
			// The OK handler is empty; the AlertDialog button closes the dialog by itself.
			builder.SetPositiveButton(Catalog.GetString("OK"), delegate( object sender, DialogClickEventArgs e ) {
				// Do nothing.
			});
			AlertDialog dlg = builder.Create();
			if (Activity != null && !Activity.IsFinishing) {
				dlg.Show ();
			}
		}

		private void DisplayServiceNotStartedDialog(){
			AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
			builder.SetTitle(Catalog.GetString("Warning"));
			builder.SetMessage(Catalog.GetString("Service was not started.  Make sure that you are using an iFit Band that supports Calls and Texts and that it is connected to the app.  Then restart the service by turning off and on again.", "Pat told me to!"));
			builder.SetPositiveButton(Catalog.GetString("OK"), delegate( object sender, DialogClickEventArgs e ) {
				// Do nothing.
			});
			AlertDialog dlg = builder.Create();
			if (Activity != null && !Activity.IsFinishing) {
				dlg.Show ();
			}
		}

		/// <summary>
		/// Replaces the content frame and adds this screen to the back stack, so Back returns here;
		/// leaving runs OnPause, which sends any dirty changes.
		/// </summary>
		private void GoToDeviceSettings() {
			DeviceSettingsScreen newPage = new DeviceSettingsScreen ();
			
			FragmentManager.BeginTransaction().AddStandardFragmentTransactionAnimations().Replace(Resource.Id.frmContent, newPage).AddToBackStack(null).Commit();
		}

		private void GoToOtherProductsSettings() {
			OtherProductSettingsScreen newPage = new OtherProductSettingsScreen ();
			FragmentManager.BeginTransaction().AddStandardFragmentTransactionAnimations().Replace(Resource.Id.frmContent, newPage).AddToBackStack(null).Commit();
		}

		/// <summary>
		/// Attached to each new adapter in OnResume and GotUserDetails.
		/// </summary>
		private void HandleSettingNotFound() {
			ShowMessage (ERROR_LOADING);
		}

		private void AddToBedTimePicker() {
			int hour = Provider.Setting.ToBedHour;
			int minute = Provider.Setting.ToBedMinute;

			// Seeded from the stored bed time; the false argument selects a 12-hour display.
			TimePickerDialog timeDialog = new TimePickerDialog(Activity, delegate(object sender, TimePickerDialog.TimeSetEventArgs e) {
				ToBedTimePicked(e.HourOfDay, e.Minute);

			}, hour, minute, false);
			if (Activity != null && !Activity.IsFinishing) {
				timeDialog.Show ();
			}
		}

		private void ToBedTimePicked(int hour, int minute) {
			Provider.Dirty ();
			// The log has no zero padding; for example, 22:05 is logged as "22:5".
			Logger.L ("Settings", string.Format("{0}:{1}", hour, minute));
			Provider.SetInBedTime (hour, minute);
			Adapter.NotifyDataSetChanged ();
		}

		private void AddToWakeUpTimePicker() {
			int hour = Provider.Setting.WakeUpHour;
			int minute = Provider.Setting.WakeUpMinute;

			TimePickerDialog timeDialog = new TimePickerDialog(Activity, delegate(object sender, TimePickerDialog.TimeSetEventArgs e) {
				WakeUpTimePicked(e.HourOfDay, e.Minute);

			}, hour, minute, false);
			if (Activity != null && !Activity.IsFinishing) {
				timeDialog.Show ();
			}
		}

		private void WakeUpTimePicked(int hour, int minute) {
			Provider.Dirty ();
			Logger.L ("Settings", string.Format("{0}:{1}", hour, minute));
			Provider.SetWakeUpTime (hour, minute);
			Adapter.NotifyDataSetChanged ();
		}

		/// <summary>
		/// Refuses to update while a sync is running. When connected and no update is running, it
		/// builds a FirmwareUpdater, subscribes to its events and requests the firmware list. When
		/// not connected, it offers to update the last saved device, or explains that there is
		/// none. The cast assumes the connection is a FitnessBandService.
		/// </summary>
		public void HandleUpdate(){
			if (BusinessLayer.Instance.SyncStateManager.SyncState != SyncState.None) {
				Activity.RunOnUiThread(() => {
					AlertDialog.Builder alert = new AlertDialog.Builder (Activity);
					alert.SetTitle (Catalog.GetString("Currently Syncing"));
					alert.SetMessage (Catalog.GetString("Cannot attempt to update while a sync is in progress."));
					alert.SetNeutralButton (Catalog.GetString ("Okay"), (sender, e) => { });
					alert.Create ().Show ();
				});
				return;
			}

			var btService = BusinessLayer.Instance.FitnessBandConnection as FitnessBandService;
			if(btService.IsConnected()){
				// InProgress is read from the FirmwareUpdater type, not from Provider's instance,
				// so it also covers an update started by another updater object.
				if (FirmwareUpdater.InProgress) { 
					return; //We're already trying to update! Don't break anything!
				}

				var type = CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE);
				// Classic and Duo devices are driven through the service itself; all other types
				// go through the wearable connection.
				if("classic".Equals(type) || FitnessBandService.IsFenrevioDuo()){
					Provider.FirmwareUpdater = new FirmwareUpdater (btService, btService.GetBleScanner (), btService.GetBandVersion());
				} else {
					Provider.FirmwareUpdater = new FirmwareUpdater (btService.GetBleConnectionWearable(), btService.GetBleScanner(), btService.GetBandVersion());
				}

				AddUpdateListeners ();
				new BleConnectionManager.FirmwareDownloader ().GetFirmwareList (Provider.FirmwareUpdater);
			}
			else {  //Not connected, so let's give stuff stored in the CrossPrefs a try.

 
				var name = CrossPrefs.getString(PrefConsts.DEVICE_NAME);
				if(string.IsNullOrEmpty(name)){
					NoSavedDeviceUpdatePopUp ();			
				} else{
					SavedDeviceUpdatePopUp (name, btService);					
				}
			}
		}

		private void NoSavedDeviceUpdatePopUp()
		{
			var title = Catalog.GetString ("Not Connected");
			var message = Catalog.GetString ("You are not currently connected and we have no device stored. Please add a device in the device settings or if your device is stuck in update mode, please wait 5 minutes and then attempt to connect to the device again.");

			Activity.RunOnUiThread(()=>
			{
				var builder = new AlertDialog.Builder (Activity);
				builder.SetTitle (title);
				builder.SetMessage (message);
				// The Okay button disposes the builder after the dialog is dismissed.
				EventHandler<DialogClickEventArgs> neutralCallback = (sender, e)=>{
					builder.Dispose();
				};
				builder.SetNeutralButton (Catalog.GetString ("Okay"), neutralCallback);
				builder.Create ().Show ();
			});

		}

		private void SavedDeviceUpdatePopUp(string deviceName, FitnessBandService connection)
		{
			var title = Catalog.GetString ("Not Connected");
			var message = string.Format (Catalog.GetString ("You are not currently connected.\nThe last device you were connected to was {0}. Is this correct?"), deviceName);

			Activity.RunOnUiThread (() => {
				var builder = new AlertDialog.Builder (Activity);
				builder.SetTitle (title);
				builder.SetMessage (message);
				EventHandler<DialogClickEventArgs> setDeviceTypeCallback = (sender, e) => {
					// 'Yes' returns -1, 'No' returns -2
					if (e.Which == (int) DialogButtonType.Positive) {
						// Only the positive button continues; the device type is inferred from the
						// saved name.
						DeviceTypeSelected(connection, GetDeviceType(deviceName));
					}
				};
				builder.SetNegativeButton (Catalog.GetString ("No"), setDeviceTypeCallback);
				builder.SetPositiveButton (Catalog.GetString ("Yes"), setDeviceTypeCallback);
				builder.Create ().Show ();
			});
		}

		/// <summary>
		/// Case-insensitive substring test where the first match among VUE, LINK and CLASSIC wins;
		/// for example, "Link Classic" gives "link". A name that matches none returns an empty
		/// string, and DeviceTypeSelected then does nothing.
		/// </summary>
		private string GetDeviceType(string deviceName)
		{
			string type = string.Empty;
			if(!string.IsNullOrEmpty(deviceName))
			{
				if (deviceName.ToUpper().Contains("VUE"))
					type = "vue";
				else if (deviceName.ToUpper().Contains("LINK"))
					type = "link";
				else if (deviceName.ToUpper().Contains("CLASSIC"))
					type = "classic";
			}
			return type;
		}


		private void DeviceTypeSelected(FitnessBandService connection, string deviceType){
			// Skips when no type could be inferred or an update is already running.
			if (string.IsNullOrEmpty (deviceType) || FirmwareUpdater.InProgress) {
				return;
			}
				
			//Set the scanner to react to form a connection interested only in this type of device.
			Provider.FirmwareUpdater = new FirmwareUpdater (connection.GetBleScanner(), true, deviceType);
			AddUpdateListeners ();
			new BleConnectionManager.FirmwareDownloader ().GetFirmwareList (Provider.FirmwareUpdater);
		}

		public void HandleDeviceUpToDateEvent() {
			// Listeners are removed before the Activity check, so a detached fragment still
			// unsubscribes; the dialog is posted to the UI thread, where Android dialogs must be
			// created.
			RemoveUpdateListeners ();
			if (Activity == null) { 
				return;
			}

			string title = Catalog.GetString ("No Update Required");
			string message = Catalog.GetString ("Device is up to date");
			Activity.RunOnUiThread (() => {
				AlertDialog.Builder alert = new AlertDialog.Builder (Activity);
				alert.SetTitle (title);
				alert.SetMessage (message);
				alert.SetNeutralButton (Catalog.GetString ("Okay"), (sender, e) => {});
				alert.Create ().Show ();
			});
		}

		public void HandleDeviceBatteryLevelTooLowEvent() {
			// Same pattern as the up-to-date handler: unsubscribe first, then show the low-battery
			// notice only while attached.
			RemoveUpdateListeners ();
			if (Activity == null) {
				return;
			}

			string title = Catalog.GetString ("Battery Level Low");
			string message = Catalog.GetString ("To update your device you must have at least 20% battery. Please charge your device and try again.");

			Activity.RunOnUiThread (() => {
				AlertDialog.Builder alert = new AlertDialog.Builder (Activity);
				alert.SetTitle (title);
				alert.SetMessage (message);
				alert.SetNeutralButton (Catalog.GetString ("Okay"), (sender, e) => {});
				alert.Create ().Show ();
			});
		}

		/// <summary>
		/// Failure and finish only unsubscribe; they show nothing on this screen.
		/// </summary>
		public void HandleFailedUpdateEvent(FirmwareUpdater.FinishedState state) {
			RemoveUpdateListeners ();
		}

		public void HandleFinishedUpdateEvent() {
			RemoveUpdateListeners ();
		}

		/// <summary>
		/// Subscribes to the updater that Provider holds now. RemoveUpdateListeners unsubscribes
		/// from whatever updater Provider holds when it runs, so the two must refer to the same
		/// provider and updater.
		/// </summary>
		private void AddUpdateListeners() {
			Provider.FirmwareUpdater.OnDeviceUpToDate += HandleDeviceUpToDateEvent;
			Provider.FirmwareUpdater.OnFailedUpdate += HandleFailedUpdateEvent;
			Provider.FirmwareUpdater.OnFinishedUpdate += HandleFinishedUpdateEvent;
			Provider.FirmwareUpdater.OnDeviceBatteryLevelTooLow += HandleDeviceBatteryLevelTooLowEvent;
		}

		private void RemoveUpdateListeners() {
			if (Provider != null) {
				if (Provider.FirmwareUpdater != null) {
					Provider.FirmwareUpdater.OnDeviceUpToDate -= HandleDeviceUpToDateEvent;
					Provider.FirmwareUpdater.OnFailedUpdate -= HandleFailedUpdateEvent;
					Provider.FirmwareUpdater.OnFinishedUpdate -= HandleFinishedUpdateEvent;
					Provider.FirmwareUpdater.OnDeviceBatteryLevelTooLow -= HandleDeviceBatteryLevelTooLowEvent;
				}
			}
		}

		/// <summary>
		/// Builds and shows the dialog directly without posting to the UI thread, so callers must
		/// already be on that thread.
		/// </summary>
		private void ShowSyncInProgressDialog() {
			AlertDialog.Builder alert = new AlertDialog.Builder (Activity);
			alert.SetTitle (Catalog.GetString("Currently Syncing"));
			alert.SetMessage (Catalog.GetString("Cannot attempt to update while a sync is in progress."));
			alert.SetNeutralButton (Catalog.GetString ("Okay"), (sender, e) => { });
			alert.Create ().Show ();
		}
	}
}
