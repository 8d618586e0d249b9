/*
 * Wraps an Android View, converts implicitly to and from it, and hides or shows it through
 * SetHidden.
 */
using Android.Views;
using Debug = System.Diagnostics.Debug;

namespace bellalio
{
    public class CrossViewWrapper
    {
        public CrossViewWrapper(View view)
        {
            View = view;
        }

        public View View { get; set; }

        public static implicit operator CrossViewWrapper(View view)
        {
            return new CrossViewWrapper(view);
        }

        public static implicit operator View(CrossViewWrapper crossView)
        {
            return crossView.View;
        }

        public void SetHidden(bool hidden)
        {
            // Invisible rather than Gone, so a hidden view keeps its place in the layout.
            View.Visibility = hidden ? ViewStates.Invisible : ViewStates.Visible;
        }
    }
}
