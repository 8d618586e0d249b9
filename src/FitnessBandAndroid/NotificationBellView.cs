using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using FitnessBandCore;
using bellalio;

namespace FitnessBandAndroid
{
	/// <summary>
	/// Bell view in the top-right corner of the action bar that serves as notification delegate
	/// </summary>
    public class NotificationBellView : RelativeLayout
    {
        CrossImageView m_bellImageBtn;
        TextView m_notificationCountTextView;

        /// <summary>
        /// Initializes a new instance of the <see cref="FitnessBandAndroid.NotificationBellView"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        public NotificationBellView(Context context) : base(context)
        {
            Init(context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FitnessBandAndroid.NotificationBellView"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attrs.</param>
		public NotificationBellView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FitnessBandAndroid.NotificationBellView"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attrs.</param>
        /// <param name="style">Style.</param>
		public NotificationBellView(Context context, IAttributeSet attrs, int style) : base(context, attrs, style)
        {
            Init(context);
        }

        void Init(Context context)
        {
			Inflate (context, Resource.Layout.NotificationBellView, this);

			m_bellImageBtn = (CrossImageView)FindViewById<ImageView>(Resource.Id.btnBell);
            m_notificationCountTextView = FindViewById<TextView>(Resource.Id.tvNotificationCount);
        }

        /// <summary>
        /// Sets the notification count.
        /// </summary>
        /// <param name="count">notificaiton count</param>
        public void SetNotificationCount(int count)
        {
			m_notificationCountTextView.Text = string.Empty + count; 
			m_notificationCountTextView.Visibility = count == 0 ? ViewStates.Invisible : ViewStates.Visible;
        }
    }
}
