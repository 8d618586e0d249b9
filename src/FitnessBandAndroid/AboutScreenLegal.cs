namespace FitnessBandAndroid
{
  using Android.App;
  using Android.Graphics;
  using Android.OS;
  using Android.Util;
  using Android.Views;
  using Android.Webkit;
  using FitnessBandCore;
  using bellalio;

  /// <summary>
  /// Fragment containing the legal information.
  /// </summary>
  public class AboutScreenLegal : FitnessBandFragment
  {
    /// <summary>
    /// The web view.
    /// </summary>
    private WebView webView;

    /// <summary>
    /// The title.
    /// </summary>
    private string title;

    /// <summary>
    /// The section.
    /// </summary>
    private int section;

    /// <summary>
    /// The row.
    /// </summary>
    private int row;

    private AboutScreenListViewModel viewModel;

    private const string sectionKey = "section";

    private const string rowKey = "row";

    public AboutScreenLegal() { }

    /// <summary>
    /// Creates a new instance of the legal fragment.
    /// </summary>
    /// <returns> A new about screen fragment.</returns>
    /// <param name="section">The associated secion.</param>
    /// <param name="row">The associated row.</param>
    public static AboutScreenLegal NewInstance(int section, int row)
    {
      Bundle args = new Bundle();
      args.PutInt(sectionKey, section);
      args.PutInt(rowKey, row);

      AboutScreenLegal fragment = new AboutScreenLegal()
      {
        Arguments = args
      };

      return fragment;
    }

    /// <summary>
    /// Method to setup the screen.
    /// </summary>
    /// <param name="savedInstanceState">Saved instance state.</param>
    public override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);

      if (Arguments == null)
      {
        section = 0;
        row = 0;
      }
      else
      {
        section = Arguments.GetInt(sectionKey);
        row = Arguments.GetInt(rowKey);
      }

      viewModel = new AboutScreenListViewModel(this.AboutJsonString());
    }



    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      return inflater.Inflate(Resource.Layout.AboutScreenLegalLayout, container, false);
    }

    /// <summary>
    /// Screen setup.
    /// </summary>
    /// <param name="view">View.</param>
    /// <param name="savedInstanceState">Saved instance state.</param>
    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
      webView = view.FindViewById<WebView>(Resource.Id.web_Legal_LegalView);
      webView.LoadDataWithBaseURL(null, viewModel.GetHTMLContent(section, row, out title), "text/html", "utf-8", null);
    }

    /// <summary>
    /// Raises the appear event.
    /// </summary>
    /// <param name="animated">If set to <c>false</c> animated.</param>
    protected override void OnAppear(bool animated)
    {
      base.OnAppear(animated);
      ProximaTextView label = new ProximaTextView(Activity);
      label.Text = this.title;
      label.SetTextColor(CrossColor.Named424242);
      label.SetTextSize(ComplexUnitType.Sp, 14);
      label.SetTypeface(label.Typeface, TypefaceStyle.Bold);
      ActionBar.LayoutParams layout = new ActionBar.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.Center);
      Activity.ActionBar.SetCustomView(label, layout);
      Activity.ActionBar.SetDisplayShowCustomEnabled(true);
    }

    /// <summary>
    /// Raises the disappear event.
    /// </summary>
    /// <param name="animated">If set to <c>true</c> animated.</param>
    protected override void OnDisappear(bool animated)
    {
      base.OnDisappear(animated);
      Activity.ActionBar.SetDisplayShowCustomEnabled(false);
    }

    /// <summary>
    /// Returns the string of the about.json.
    /// </summary>
    /// <returns>The json string.</returns>
    public string AboutJsonString()
    {
      string jsonString;
      using (System.IO.StreamReader reader = new System.IO.StreamReader(this.Activity.Assets.Open("about.json")))
      {
        jsonString = reader.ReadToEnd();
      }

      return jsonString;
    }
  }
}
