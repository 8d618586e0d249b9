using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace FitnessBandCore
{
	/// <summary>
	/// Container that holds a stats section view.
	/// </summary>
	public class StatsSectionViewContainer : bellalio.CrossContainer, IStatsSectionViewContainer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FitnessBandCore.StatsSectionViewContainer"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
		public StatsSectionViewContainer(Context context) : base(context) 
		{
			Initialize (context);
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="FitnessBandCore.StatsSectionViewContainer"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attrs.</param>
		public StatsSectionViewContainer(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize (context, attrs);
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="FitnessBandCore.StatsSectionViewContainer"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attrs.</param>
        /// <param name="style">Style.</param>
		public StatsSectionViewContainer(Context context, IAttributeSet attrs, int style) : base(context, attrs, style)
		{
			Initialize (context, attrs, style);
		}

		private void Initialize(Context context, IAttributeSet attrs = null, int style = -1)
		{
			SectionView = style != -1 ? new StatsSectionView(context, attrs, style) : attrs != null ? new StatsSectionView(context, attrs) : new StatsSectionView(context);
			AddView(SectionView);
		}

        /// <summary>
        /// Gets the contained view.
        /// </summary>
        /// <returns>The contained view.</returns>
        /// <param name="index">Index.</param>
		public override View GetContainedView(int index = -1)
		{
			return this;
		}

        /// <summary>
        /// Gets or sets the layout parameters.
        /// </summary>
        /// <value>The layout parameters.</value>
		public override ViewGroup.LayoutParams LayoutParameters
		{
			get
			{
				return base.LayoutParameters;
			}
			set
			{
				base.LayoutParameters = value;
				SectionView.LayoutParameters = new RelativeLayout.LayoutParams(value.Width, value.Height);
			}
		}

		public override float PositionX
		{
			get{
				
				RelativeLayout.LayoutParams paramter = LayoutParameters as RelativeLayout.LayoutParams;
				return paramter.LeftMargin;
			}
		}

		public override float PositionY
		{
			get
			{
				return GetY();
			}
		}

        /// <summary>
        /// Gets the frame x coordinates
        /// </summary>
        /// <value>The frame x.</value>
		public float FrameX
		{
			get
			{
				return PositionX;
			}
		}

        /// <summary>
        /// Gets the frame y coordinates
        /// </summary>
        /// <value>The frame y.</value>
		public float FrameY
		{
			get
			{
				return PositionY;
			}
		}

        /// <summary>
        /// Gets or sets the section view.
        /// </summary>
        /// <value>The section view.</value>
		public StatsSectionView SectionView {get; set;}
	}
}
