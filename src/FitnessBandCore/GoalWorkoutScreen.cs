/*
 * Shows the details of one workout. When the screen appears, it hides the action bar, shows a busy
 * wheel and requests the workout named by WorkoutId. From the response it fills the location,
 * distance, calories, time and step labels, and it downloads a map image on a background thread.
 * Callbacks and the download pass their view updates to RunOnMainThread, and a failed request
 * shows a message and pops the fragment off the back stack.
 */
namespace FitnessBandCore
{
  using System;
  using System.Net;
  using Android.App;
  using Android.Graphics;
  using Android.OS;
  using Android.Support.V4.App;
  using Android.Views;
  using Android.Widget;
  using FitnessBandAndroid;
  using bellalio;

  public class GoalWorkoutScreen : FitnessBandFragment
  {
    ProgressBar busyWheel;
    ImageView mapImage;
    ImageButton backButton;
    EventHandler backEvent;

    /// <summary>
    /// Steps are estimated from distance with this stride: 1000 m gives 1000 / 0.68 = 1470.59,
    /// rounded to 1471.
    /// </summary>
    private const double DEFAULT_STRIDE_METERS = 0.68;

    CrossLabel locationLabel;
    CrossLabel distanceLabel;
    CrossLabel distanceUnitsLabel;
    CrossLabel caloriesLabel;
    CrossLabel timeLabel;
    CrossLabel stepsLabel;

    public GoalWorkoutScreen() {}

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      return inflater.Inflate(Resource.Layout.DetailedWorkoutLayout, container, false);
    }

    /// <summary>
    /// Setup the view.
    /// </summary>
    /// <param name="view">View.</param>
    /// <param name="savedInstanceState">Saved instance state.</param>
    protected override void SetupView(View view, Bundle savedInstanceState)
    {
      base.SetupView(view, savedInstanceState);
      AssignScreenObjects(view);
      // Kept in a field so OnDisappear can remove the same delegate instance that OnAppear adds to
      // the back button.
      backEvent = (object sender, EventArgs e) =>
      {
        Activity.SupportFragmentManager.PopBackStack();
      };
    }

    /// <summary>
    /// Raises the appear event.
    /// </summary>
    /// <param name="animated">If set to <c>false</c> animated.</param>
    protected override void OnAppear(bool animated)
    {
      base.OnAppear(animated);
      Activity.ActionBar.Hide();
      busyWheel.Visibility = ViewStates.Visible;

      APIRequest.GetWorkout(WorkoutId, (WorkoutResponse response) =>
      {
        if(response != null)
        {
          Workout = response;
          RunOnMainThread(()=>{
            SetValuesByWorkout();
          });

          // The catch covers only exceptions thrown while starting the download thread; it hides
          // the wheel so it does not keep spinning.
          try { SetMapImage("https://workout-images.example/webImages/" + WorkoutId + "/200x200.png"); }
          catch { RunOnMainThread (() => { busyWheel.Visibility = ViewStates.Gone; }); }
        }
        else
        {
          RunOnMainThread(()=>{
            ShowMessage(Vernacular.Catalog.GetString("An error occured while retrieving workout"));
            Activity.SupportFragmentManager.PopBackStack();
          });
        }
      });

      // Runs before the response arrives, so it shows any Workout already set and returns at once
      // when that is null; the empty URL makes SetMapImage return without downloading.
      SetValuesByWorkout();
      SetMapImage(string.Empty);
      backButton.Click += backEvent;
    }

    /// <summary>
    /// Raises the disappear event.
    /// </summary>
    /// <param name="animated">If set to <c>true</c> animated.</param>
    protected override void OnDisappear(bool animated)
    {
      base.OnDisappear(animated);
      Activity.ActionBar.Show();
      backButton.Click -= backEvent;
    }

    /// <summary>
    /// Assigns the screen objects.
    /// </summary>
    private void AssignScreenObjects(View view)
    {
      locationLabel = view.FindViewById<ProximaTextView>(Resource.Id.AR_DW_Title);
      distanceLabel = view.FindViewById<ProximaTextView>(Resource.Id.AR_DW_Distance);
      distanceUnitsLabel = view.FindViewById<ProximaTextView>(Resource.Id.AR_DW_DistanceUnit);
      caloriesLabel = view.FindViewById<ProximaTextView>(Resource.Id.AR_DW_Calories);
      timeLabel = view.FindViewById<ProximaTextView>(Resource.Id.AR_DW_Time);
      stepsLabel = view.FindViewById<ProximaTextView>(Resource.Id.AR_DW_Steps);
      backButton = view.FindViewById<ImageButton>(Resource.Id.AR_DW_BackButton);
      busyWheel = view.FindViewById<ProgressBar>(Resource.Id.AR_DW_Progress);
      mapImage = view.FindViewById<ImageView>(Resource.Id.AR_DW_MapImage);
    }

    private void SetMapImage(string imageUrl)
    {
      if (string.IsNullOrEmpty(imageUrl)) return;

      // Create a new thread to grab file.
      new System.Threading.Thread(new System.Threading.ThreadStart(() =>
      {
        // Get the bitmap from the URL.
        Bitmap mapBitmap = GetImageBitmapFromUrl(imageUrl);

        // Make the main thread render the image.
        RunOnMainThread(()=>{
          // mapBitmap is null when the download failed or returned no bytes; the wheel is hidden
          // either way.
          mapImage.SetImageBitmap(mapBitmap);
          busyWheel.Visibility = ViewStates.Gone;
        });
      })).Start();
    }

    /// <summary>
    /// Gets the image bitmap from URL.
    /// </summary>
    /// <returns>The image bitmap from URL.</returns>
    /// <param name="url">URL.</param>
    private Bitmap GetImageBitmapFromUrl(string url)
    {
      Bitmap bitmap = null;
      using (WebClient client = new WebClient())
      {
        try
        {
          var image = client.DownloadData(url);
          if (image != null && image.Length > 0)
          {
            bitmap = BitmapFactory.DecodeByteArray(image, 0, image.Length);
          }
        }
        catch { Logger.L("AssetRequests", "Failed to retieve workout image"); }
      }
      // A failed download is logged and yields null, as does an empty response, so callers get
      // null instead of an exception.
      return bitmap;
    }

    public WorkoutResponse Workout { get; set; }

    public string WorkoutId { get; set; }

    public int Steps { get; set; }

    public void SetValuesByWorkout()
    {
      if (Workout == null || Workout.results == null) return;

      if (Workout.results.title != null) { SetLocationLabel(Workout.results.title); }

      if (Workout.results.stats != null)
      {
        SetDistanceLabel(Workout.results.stats.total_meters, BusinessLayer.IsUserMetric());
        // Math.Round uses banker's rounding by default, so 2.5 calories shows as 2 and 3.5 as 4.
        SetCaloriesLabel((int)Math.Round(Workout.results.stats.total_calories));
        SetTimeLabel((int)Math.Round(Workout.results.stats.total_seconds));
        SetStepsLabel((int)Math.Round(Workout.results.stats.total_meters / DEFAULT_STRIDE_METERS));
      }
    }

    private void SetLocationLabel(string location)
    {
      locationLabel.Text = location;
    }

    private void SetDistanceLabel(double meters, bool isMetric)
    {
      distanceLabel.Text = string.Empty + FormatDistance(meters, isMetric);
      // The units text is prefixed with a slash and localised through the Vernacular catalog.
      distanceUnitsLabel.Text = "/" + (isMetric ? Vernacular.Catalog.GetString("km", "kilometers abbreviation") : Vernacular.Catalog.GetString("mi", "miles abbreviation"));
    }

    private void SetCaloriesLabel(int calories)
    {
      caloriesLabel.Text = string.Empty + calories;
    }

    private void SetTimeLabel(int seconds)
    {
      // Example: 3725 seconds gives hours 1, minutes 62 % 60 = 2 and seconds 5, shown as 01:02:05;
      // hours above 99 print with more digits.
      timeLabel.Text = string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, (seconds / 60) % 60, seconds % 60);
    }

    private void SetStepsLabel(int steps)
    {
      // Groups thousands with the current culture's separator, so 1471 shows as 1,471 in an
      // English culture.
      stepsLabel.Text = string.Format("{0:#,###0}", steps);
    }

    private double FormatDistance(double meters, bool isMetric)
    {
      // Rounds to one decimal: 1234 m is 1.2 km, or 1234 × 0.000621371 = 0.767, shown as 0.8 mi.
      return (isMetric) ? Math.Round(meters / 1000.0, 1) : Math.Round(meters * 0.000621371, 1);
    }
  }
}
