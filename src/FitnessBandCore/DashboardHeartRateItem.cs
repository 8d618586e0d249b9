/*
 * Dashboard row view that shows an icon with the latest and resting heart rate values, plus a
 * divider line. All three constructors inflate the same layout into this view and cache its child
 * views. Callers set the values through the setters and attach a single tap action through
 * RunWhenTapped.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using bellalio;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Graphics;

namespace FitnessBandCore
{
    public class DashboardHeartRateItem : RelativeLayout, IDashboardHeartRateItem
    {
        private ImageView iconImage;
        private TextView latestHeartRate;
        private TextView restingHeartRate;
        private View dividerView;

        /// <summary>
        /// Tracks the Click handlers added by RunWhenTapped, so they can be detached again later.
        /// </summary>
        private List<EventHandler> runWhenTappedHandlers = new List<EventHandler>();

        public DashboardHeartRateItem (Context context) : base(context)
        {
            Initialize(context);
        }

        public DashboardHeartRateItem (Context context, IAttributeSet attrs) : base (context, attrs) 
        {
            Initialize (context);
        }

        public DashboardHeartRateItem (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) 
        {
            Initialize (context);
        }

        /// <summary>
        /// Replaces any earlier tap action rather than adding to it, so each tap runs only the most
        /// recent action.
        /// </summary>
        public System.Action RunWhenTapped
        {
            set {
                // Iterates over a copy because the list is changed inside the loop.
                foreach (EventHandler handler in runWhenTappedHandlers.ToArray()) {
                    Click -= handler;
                    runWhenTappedHandlers.Remove(handler);
                }
                EventHandler localHandler = (sender, e) => {
                    value();
                };
                runWhenTappedHandlers.Add(localHandler);
                Click += localHandler;
            }
        }

        private void Initialize (Context context)
        {
            Inflate (context, Resource.Layout.dashboard_hr_item, this);

            iconImage = FindViewById<ImageView> (Resource.Id.iconImg);
            dividerView = FindViewById<View>(Resource.Id.horizontalDividerLine);
            latestHeartRate = FindViewById<TextView> (Resource.Id.latestHR);
            restingHeartRate = FindViewById<TextView> (Resource.Id.restingHR);

            // The divider colour is set in code, so it overrides any background given in the
            // layout.
            dividerView.Background = new ColorDrawable (Android.Graphics.Color.LightGray);
        }

        public void SetIcon(CrossImage iconImg)
        {
            iconImage.SetImageBitmap (iconImg.Image);
        }

        public void ShowDividerLine(bool showDividerLine)
        {
            // Invisible keeps the divider's space in the layout, so hiding it does not shift the
            // rows.
            dividerView.Visibility = showDividerLine ? ViewStates.Visible : ViewStates.Invisible;
        }

        public void SetLatestHeartRate(int bpm)
        {
            // For example, 72 gives "72 bpm Latest HR".
            latestHeartRate.Text = Vernacular.Catalog.Format("{0} {1}", bpm, "bpm Latest HR");
        }

        public void SetRestingHeartRate(int bpm)
        {
            restingHeartRate.Text = Vernacular.Catalog.Format("{0} {1}", bpm, "bpm Resting HR");
        }
    }
}
