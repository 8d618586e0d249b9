// One page of the start slides: the slide's background picture (from the assets), its title and
// its description. The slide travels in the fragment's arguments, as a Parcelable.
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using bellalio;
using FitnessBandAndroid;

namespace FitnessBandCore
{
    /// <summary>
    /// One fragment per slide; everything it shows comes from the StartupSlideModel stored in its
    /// arguments.
    /// </summary>
    public class SlideScreen : FitnessBandFragment
    {
        const string SlideKey = "slide";

        /// <summary>
        /// Use this factory rather than the constructor: the model goes into the Arguments bundle
        /// under SlideKey, which SetupView reads back, so the slide is still there when Android
        /// recreates the fragment.
        /// </summary>
        public static SlideScreen CreateInstance(StartupSlideModel model)
        {
            var screen = new SlideScreen();
            var args = new Bundle();
            args.PutParcelable(SlideKey, model);
            screen.Arguments = args;
            return screen;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager attaches the returned view to the
            // container itself.
            return inflater.Inflate(Resource.Layout.SlideScreen, container, false);
        }

        protected override void SetupView(View view, Bundle savedInstanceState)
        {
            var model = (StartupSlideModel)Arguments.GetParcelable(SlideKey);
            var background = view.FindViewById<ImageView>(Resource.Id.slideBackground);
            background.SetImageBitmap(ImageHelper.BitmapFromAssets(model.backgroundFileName, Activity));
            // Places the picture's vertical centre at imageCenterY, given in dp. For example, 200
            // dp at density 2 is 400 px, and a view 300 px tall gets Y = 400 - 150 = 250. If the
            // view has not been laid out yet, Height is 0 and its top edge lands on that point
            // instead.
            background.SetY(TypedValue.ApplyDimension(ComplexUnitType.Dip, model.imageCenterY, Resources.DisplayMetrics) - background.Height / 2f);
            view.FindViewById<TextView>(Resource.Id.slideTitle).Text = model.title;
            view.FindViewById<TextView>(Resource.Id.slideDescription).Text = model.description;
        }
    }
}
