namespace FitnessBandAndroid
{
  using System;
  using Android.App;
  using Android.OS;
  using Android.Views;
  using Android.Widget;
  using FitnessBandCore;
  using bellalio;

  /// <summary>
  /// Screen that displays the auto workout settings and options.
  /// </summary>
  public class AutoWorkoutSettingsScreen : FitnessBandFragment
  {
    /// <summary>
    /// The provider.
    /// </summary>
    private AutoWorkoutListProvider Provider;

    /// <summary>
    /// The adapter.
    /// </summary>
    private AutoWorkoutSettingsAdapter Adapter;

    /// <summary>
    /// The lst settings.
    /// </summary>
    private ListView lstSettings;

    /// <summary>
    /// Initializes a new instance of the <see
    /// cref="FitnessBandAndroid.AutoWorkoutSettingsScreen"/> class.
    /// </summary>
    public AutoWorkoutSettingsScreen()
    {
    }

    /// <summary>
    /// Raises the create view event.
    /// </summary>
    /// <returns> The create view.</returns>
    /// <param name="inflater">Inflater.</param>
    /// <param name="container">Container.</param>
    /// <param name="savedInstanceState">Saved instance state.</param>
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      var parent = inflater.Inflate(Resource.Layout.AutoWorkoutSettingsScreenLayout, null);
      if (parent != null)
      {
        lstSettings = parent.FindViewById<ListView>(Resource.Id.lstAW_SettingsList);
        lstSettings.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) =>
        {
          RowSelected(e.Position);
        };
      }

      return parent;
    }

    /// <summary>
    /// Called when the activity is first created.
    /// </summary>
    /// <param name="savedInstanceState">Saved instance state.</param>
    public override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
    }

    /// <summary>
    /// Raises the resume event.
    /// </summary>
    public override void OnResume()
    {
      base.OnResume();
      Provider = new AutoWorkoutListProvider(BusinessLayer);
      Adapter = new AutoWorkoutSettingsAdapter(Activity, Provider);
      lstSettings.Adapter = Adapter;
    }

    public override void OnPause()
    {
      base.OnPause();
      if (Provider.Setting != null)
      {
        BusinessLayer.SetFitnessBandWatchSetting(Provider.Setting, false);
      }
      else
      {
        return;
      }

      if (!Adapter.Provider.User.IsAutoWorkoutOn)
      {
        UpdateWeb(true);
      }
      else
      {
        UpdateWeb(false);
      }
    }

    public void UpdateWeb(bool autoOn)
    {
      DateTime dateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, Provider.User.AutoWorkoutHour, Provider.User.AutoWorkoutMinute, 0);
      String workoutTime = dateTime.ToUniversalTime().ToString("HH:mm");
      if (autoOn)
      {
        BusinessLayer.UpdateAutoWorkoutSettings(Provider.Setting.UserId, workoutTime, Provider.User.IsPushNoteOn, OnAutoWorkoutSettingsUpdated);
      }
      else
      {
        BusinessLayer.UpdateAutoWorkoutSettings(Provider.Setting.UserId, null, Provider.User.IsPushNoteOn, OnAutoWorkoutSettingsUpdated);
      }
    }

    private void OnAutoWorkoutSettingsUpdated(AutoWorkoutSettingsResponse response)
    {
      if (response == null || !response.success)
      {
        if ((Activity != null) && (!Activity.IsFinishing))
        {
          BusinessLayer.ShowUpdateAutoWorkoutSettingsFailedDialog(new MessagesDialog(Activity, BusinessLayer));
        }
      }
    }

    public void ManualUpdate()
    {
      BusinessLayer.ManualWorkoutGeneration(null);
    }

    public void RowSelected(int position)
    {
      IndexPath path = Adapter.ConvertPositionToIndexPath(position);
      switch (path.Row)
      {
        case 0:// AUTO WORKOUT
          Adapter.ToggleAutoSwitch();
          if (Provider.User.IsAutoWorkoutOn)
          {
            Adapter.PushSwitchOff();
          }

          Adapter.NotifyDataSetChanged();
          break;
        case 1:// MANUAL UPDATE
          ManualUpdate();
          break;
        case 2:// WORKOUT TIME
          if (!Provider.User.IsAutoWorkoutOn)
          {
            AddWorkoutTimePicker();
          }

          break;
        case 3:// PUSH NOTIFICATIONS
          if (!Provider.User.IsAutoWorkoutOn)
          {
            Adapter.TogglePushSwitch();
          }

          break;
      }
    }

    /// <summary>
    /// Adds the time picker for starting workout generation.
    /// </summary>
    private void AddWorkoutTimePicker()
    {
      int hour = Provider.User.AutoWorkoutHour;
      int minute = Provider.User.AutoWorkoutMinute;

      TimePickerDialog timePickerDialog = new TimePickerDialog(Activity, (sender, e) =>
      {
        ToWorkoutTimePicked(e.HourOfDay, e.Minute);
      }, hour, minute, false);

      if ((Activity != null) && (!Activity.IsFinishing))
      {
        timePickerDialog.Show();
      }
    }

    /// <summary>
    /// Override for when to time picker time was picked.
    /// </summary>
    /// <param name = "hour">Hour.</param>
    /// <param name = "minute">Minute.</param>
    private void ToWorkoutTimePicked(int hour, int minute)
    {
      Provider.User.AutoWorkoutHour = hour;
      Provider.User.AutoWorkoutMinute = minute;
      Adapter.NotifyDataSetChanged();
    }
  }
}
