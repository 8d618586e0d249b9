/*
 * A layout wrapping an inflated ProgressBar that shows a sync percentage with animation.
 * SetPercent clamps the value to 0–100 and stores it. AnimateProgressBar then runs an
 * ObjectAnimator on the bar's Progress property, from its current value to the matching share of
 * Max. Ending a running animation first jumps it to its end value. OnLayout reapplies the stored
 * percent without animation whenever no animation is running.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Animation;
using Android.Views.Animations;
using Java.Lang;

namespace FitnessBandCore
{
    public class SyncProgressBar : RelativeLayout
    {
        ProgressBar ProgressView;
        ObjectAnimator anim;

        /// <summary>
        /// Last clamped percent, 0–100, which OnLayout reapplies.
        /// </summary>
        int Percent;

        public SyncProgressBar(Context context) : base(context) 
        {
            Initialize();
        }
        public SyncProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) 
        {
            Initialize();
        }
        public SyncProgressBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) 
        {
            Initialize();
        }

        void Initialize()
        {
            View.Inflate(Context, Resource.Layout.Controls_DeviceSyncProgressBar, this);
            ProgressView = FindViewById<ProgressBar>(Resource.Id.progress);
        }

        void AnimateProgressBar(float value, bool animated, bool longAnimation)
        {
            value = value > 1f ? 1f : value;
            value = value < 0f ? 0f : value;

            if(anim != null)
            {
                anim.End();
            }

            // For example, with Max 100 and a value of 0.5 the target is 50; the start is the
            // bar's current Progress.
            anim = ObjectAnimator.OfInt(ProgressView, "Progress", new int[] { ProgressView.Progress, (int)(value * ProgressView.Max) });

            // longAnimation wins over animated: 45 s if it is set, otherwise 300 ms if animated,
            // otherwise an instant jump.
            anim.SetDuration(longAnimation ? 45000 : animated ? 300 : 0);
            anim.SetInterpolator(new LinearInterpolator());
            anim.Start();
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            // Layout passes do not interrupt a running animation; otherwise they snap the bar to
            // Percent.
            if (anim == null || !anim.IsRunning)
                AnimateProgressBar(Percent / 100f, false, false);
        }

        public void SetPercent(float percent, bool animated, bool longAnimation = false)
        {
            // Takes a fraction, so 0.375 becomes 37 after truncation; values outside 0–1 are
            // clamped by the int overload.
            SetPercent((int)(percent * 100f), animated, longAnimation);
        }

        public void SetPercent(int percent, bool animated, bool longAnimation)
        {
            // Clamps to 0–100, so 150 shows a full bar and −5 an empty one.
            percent = percent > 100 ? 100 : percent;
            percent = percent < 0 ? 0 : percent;

            this.Percent = percent;

            AnimateProgressBar(Percent / 100f, animated, longAnimation);
        }
    }
}
