using Android.Content;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using FitnessBandCore;
using bellalio;

namespace FitnessBandAndroid
{
	/// <summary>
	/// sync status view that appears in action bar
	/// </summary>
	public class ActionBarSyncStatusView : RelativeLayout
	{
		Animation anim;
		ImageView backgroundImage;
		View imageLayout;
		NotificationBellView bellView;
		TextView syncNotificationCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="FitnessBandAndroid.ActionBarSyncStatusView"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
		public ActionBarSyncStatusView(Context context) : base(context) 
		{
			Initialize(context);
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="FitnessBandAndroid.ActionBarSyncStatusView"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attrs.</param>
		public ActionBarSyncStatusView(Context context, IAttributeSet attrs) : base(context, attrs) 
		{
			Initialize(context);
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="FitnessBandAndroid.ActionBarSyncStatusView"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attrs.</param>
        /// <param name="defStyle">Def style.</param>
		public ActionBarSyncStatusView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize(context);
		}

        /// <summary>
        /// Gets or sets the date label.
        /// </summary>
        /// <value>The date label.</value>
		public CrossLabel DateLabel{ get; set; }
        /// <summary>
        /// Gets or sets the forground image.
        /// </summary>
        /// <value>The forground image.</value>
		public ImageView ForgroundImage{ get; set; }

		private void Initialize (Context context)
		{
			Inflate (context, Resource.Layout.ActionBarSyncStatusView, this);

			DateLabel = (CrossLabel)FindViewById<TextView> (Resource.Id.btnTopSync);
			imageLayout = FindViewById<RelativeLayout> (Resource.Id.rlImageLayout);
			ForgroundImage = FindViewById<ImageView> (Resource.Id.ivImageSync);
			backgroundImage = FindViewById<ImageView> (Resource.Id.ivUpdateImageSync);
			bellView = FindViewById<NotificationBellView> (Resource.Id.nbvTopBell);
			syncNotificationCount = FindViewById<TextView> (Resource.Id.tvSyncUpdateCount);
			anim = AnimationUtils.LoadAnimation (context, Resource.Animation.anim_appear);
		}

        /// <summary>
        /// Raises the layout event.
        /// </summary>
        /// <param name="changed">If set to <c>true</c> changed.</param>
        /// <param name="l">The left coordinates.</param>
        /// <param name="t">The top coordinates.</param>
        /// <param name="r">The right coordinates.</param>
        /// <param name="b">The bottom coordinates.</param>
		protected override void OnLayout (bool changed, int l, int t, int r, int b)
		{
			base.OnLayout (changed, l, t, r, b); 
			DateLabel.TextView.SetPadding (0, 0, l/2, 0);
			DateLabel.TextView.Invalidate ();
		}

        /// <summary>
        /// Convert the pixel value to density independent pixels.
        /// </summary>
        /// <returns>Density independent pixels</returns>
        /// <param name="pixelValue">Pixel value.</param>
		int ConvertPixelsToDp(float pixelValue)
		{
			int dp = (int)(pixelValue / Resources.DisplayMetrics.Density);        
			return dp;
		}

		public bool IsNotificationImageShowing
		{
			get
			{
				return bellView.Visibility == ViewStates.Visible;
			}
		}

        /// <summary>
        /// Show the specified isShown.
        /// </summary>
        /// <param name="isShown">If set to <c>true</c> is shown.</param>
		public void Show(bool isShown)
		{
			if (isShown)
			{				
				backgroundImage.StartAnimation (anim);
				imageLayout.Visibility = ViewStates.Visible;
				bellView.Visibility = ViewStates.Invisible;
			}
			else
			{
				backgroundImage.Animation = null;
				imageLayout.Visibility = ViewStates.Invisible;
				bellView.Visibility = ViewStates.Visible;
			}
			RequestLayout ();
			Invalidate ();
		}

        /// <summary>
        /// Set the sync notification count.
        /// </summary>
        /// <param name="count">Count</param>
		public void SetNotificationSyncCount(int count)
        {
            syncNotificationCount.Text = string.Empty + count;
			syncNotificationCount.Visibility = count == 0 ? ViewStates.Invisible : ViewStates.Visible;
        }

        /// <summary>
        /// Set the notification count.
        /// </summary>
        /// <param name="count">Count</param>
		public void SetNotificationCount (int count)
        {
            SetNotificationSyncCount(count);
            bellView.SetNotificationCount(count);
        }
	}
}
