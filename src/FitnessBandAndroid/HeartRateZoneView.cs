/*
 * Builds a chart row for one heart rate zone from an inflated layout and exposes its labels, bar
 * and info icon so callers can fill them in. Every constructor runs the same setup: inflate, look
 * up child views, load the info icon, then install itself as its own touch listener. A touch that
 * ends with the finger lifted raises ZoneClicked.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using bellalio;

namespace FitnessBandAndroid
{
    public class HeartRateZoneView : RelativeLayout, View.IOnTouchListener
    {
        public CrossImageView InfoImageView { get; set; }
        public CrossLabel ZoneLabel { get; set; }
        public CrossLabel PercentageLabel { get; set; }
        public View ChartBar { get; set; }

        /// <summary>
        /// Raised on each finger lift over the row, with EventArgs.Empty as its arguments.
        /// </summary>
        public EventHandler ZoneClicked;

        public HeartRateZoneView (Context context) : base (context)
        {
            Initialize(context);
        }

        public HeartRateZoneView (Context context, IAttributeSet attrs) : base (context, attrs)
        {
            Initialize(context);
        }

        public HeartRateZoneView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
        {
            Initialize(context);
        }

        void Initialize (Context context) {
            // The layout is attached to this view, so the child lookups below search inside it.
            var view = Inflate (context, Resource.Layout.heart_rate_zone_chart_chart, this);

            FindViews (view);
            SetUpViews ();

            SetOnTouchListener(this);
        }

        void FindViews (View view) {
            // The casts need the layout to declare these views as CrossLabel and CrossImageView,
            // or an InvalidCastException is thrown.
            ZoneLabel = (CrossLabel)view.FindViewById<TextView> (Resource.Id.zone_label);
            PercentageLabel = (CrossLabel)view.FindViewById<TextView> (Resource.Id.percentage_label);
            ChartBar = view.FindViewById<View> (Resource.Id.bar);
            InfoImageView = (CrossImageView)view.FindViewById<ImageView> (Resource.Id.info_image);
        }

        void SetUpViews () {
            InfoImageView.ImageFromFile ("info_icon.png");
        }

        /// <summary>
        /// Returning true for the down event keeps the rest of the gesture coming to this listener.
        /// Move events return false, and the up event fires ZoneClicked.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (e.Action == MotionEventActions.Move) {
                return false;
            } else if (e.Action == MotionEventActions.Up) {
                ZoneClicked?.Invoke (this, EventArgs.Empty);
            }
			return true;
        }
    }
}
