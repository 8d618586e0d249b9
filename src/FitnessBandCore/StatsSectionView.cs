using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using bellalio;

namespace FitnessBandCore
{
	/// <summary>
	/// The View for the sections on the Stats Screens.
	/// </summary>
	public class StatsSectionView : CrossContainer
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="FitnessBandCore.StatsSectionView"/> class.
        /// </summary>
        /// <param name="context">Context</param>
		public StatsSectionView(Context context) : base(context) 
		{
			Init (context);
		}
        /// <summary>
        /// Initializes a new instance of the <see cref="FitnessBandCore.StatsSectionView"/> class.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="attrs">Attrs.</param>
		public StatsSectionView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Init (context);
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="FitnessBandCore.StatsSectionView"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attrs.</param>
        /// <param name="style">Style.</param>
		public StatsSectionView(Context context, IAttributeSet attrs, int style) : base(context, attrs, style)
		{
			Init (context);
		}

        /// <summary>
        /// Gets or sets the top chart view.
        /// </summary>
        /// <value>The top chart view.</value>
		public DotChartView TopChartView
        {
            get; private set;
        }

        /// <summary>
        /// Gets or sets the bottom chart view.
        /// </summary>
        /// <value>The bottom chart view.</value>
		public DotChartView BottomChartView
        {
            get; private set;
        }

        /// <summary>
        /// Gets or sets the label container.
        /// </summary>
        /// <value>The label container.</value>
		public CrossContainer LabelContainer
        {
            get; private set;
        }

		private void Init(Context context)
		{
			LayoutInflater.From(context).Inflate(Resource.Layout.StatsSectionView, this, true);
			TopChartView = FindViewById<DotChartView> (Resource.Id.qvStatsBlurView);
			BottomChartView = FindViewById<DotChartView> (Resource.Id.qvStatsActiveView);
			LabelContainer = FindViewById<CrossContainer> (Resource.Id.crossContainer);
		}

		public override float PositionX {
			get {
				RelativeLayout.LayoutParams paramter = LayoutParameters as RelativeLayout.LayoutParams;
				if (paramter != null) {
					return paramter.LeftMargin;
				} else {
					return GetX ();
				}

			}

		}

    }
}
