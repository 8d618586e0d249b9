/*
 * Base class for the app's screens. It exposes the host as a BaseFitnessBandActivity, shortcuts to
 * the BusinessLayer singleton and its ChartDataManager, and toast helpers that can be called off
 * the UI thread. Each instance is retained across activity recreation and logs a screen event on
 * every resume. The child back stack helpers let a screen handle back presses for fragments it
 * pushed onto its own ChildFragmentManager.
 */
using Android.OS;
using bellalio;
using Android.App;
using Android.Support.V4.App;

namespace FitnessBandAndroid
{
    public abstract class FitnessBandFragment : CrossScreen
    {
        protected FitnessBandFragment()
        {

        }

        /// <summary>
        /// Hides the base Activity with a typed cast; this is null when the host is not a
        /// BaseFitnessBandActivity.
        /// </summary>
        public new BaseFitnessBandActivity Activity {
            get { return base.Activity as BaseFitnessBandActivity; }
        }

        public FitnessBandCore.BusinessLayer BusinessLayer {
            get { return FitnessBandCore.BusinessLayer.Instance; }
        }

        public FitnessBandCore.ChartDataManager ChartDataManager {
            get { return BusinessLayer.ChartDataManager; }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Retained instances survive activity recreation, so their fields outlive a rotation.
            RetainInstance = true;
            Activity.ActionBar.SetDisplayShowCustomEnabled(false);
        }

        public override void OnResume()
        {
            base.OnResume();

            // No screen event is logged until the BusinessLayer singleton exists.
            if (BusinessLayer == null)
                return;

            // The event name is the runtime class name, so a subclass logs its own name, not
            // FitnessBandFragment.
            GAUtil.LogEvent("SCREEN", this.GetType().Name, null);
        }

        public void Toaster (string text, bool longAlert = false)
        {
            // Posting to the UI thread lets callers on background threads show a toast.
            Activity.RunOnUiThread (() => {
                Android.Widget.Toast.MakeText (Activity, text, longAlert ? Android.Widget.ToastLength.Long : Android.Widget.ToastLength.Short).Show ();
            });
        }

        public void SetProximaTitleView(string title)
        {
            Activity.SetProximaTitle (title);
        }

        public void Alert (string text, bool longAlert = false)
        {
            Toaster (text, longAlert);
        }
        public virtual bool HasChildBackStack { // child fragments go on the child's fragment manager's backstack
            get {
                // True when the child manager holds at least one entry.
                if (ChildFragmentManager.BackStackEntryCount > 0)
                    return true;
                return false;
            }
        }
        public virtual void OnChildFragmentManagerBackStackPopRequested() // child fragments go on the child's fragment manager
        {
            if (HasChildBackStack)
                ChildFragmentManager.PopBackStack();
        }

        protected Android.Support.V4.App.Fragment GetActiveChildFragment () // child fragments go on the child's fragment manager
        {
            if (ChildFragmentManager.BackStackEntryCount == 0)
                return null;

            // Reads the top entry (index 2 when there are 3) and looks its name up as a fragment
            // tag, so this only finds fragments added with a back stack name equal to their tag;
            // otherwise it returns null.
            string name = ChildFragmentManager.GetBackStackEntryAt (ChildFragmentManager.BackStackEntryCount - 1).Name;
            return ChildFragmentManager.FindFragmentByTag (name);
        }
    }
}
