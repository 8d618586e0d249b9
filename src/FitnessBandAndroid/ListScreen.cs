/*
 * Shows a list whose adapter comes from a model assigned before the fragment is created, and
 * passes each tapped row position to that model. The host activity supplies the business layer and
 * the UI thread used for toasts.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using FitnessBandCore;
using bellalio;

namespace FitnessBandAndroid
{
    public class ListScreen : Android.Support.V4.App.ListFragment
    {
        public ListScreen()
        {
        }

        /// <summary>
        /// Must be set before OnCreate runs, because OnCreate reads Model.Adapter.
        /// </summary>
        protected ListScreenModel Model { set; get; }

        /// <summary>
        /// Yields null when the host is not a BaseFitnessBandActivity, which makes BusinessLayer
        /// and Toaster fail.
        /// </summary>
        public BaseFitnessBandActivity Activity { get { return base.Activity as BaseFitnessBandActivity; } }

        public BusinessLayer BusinessLayer { get { return Activity.BusinessLayer; } }

        /// <summary>
        /// Posts to the UI thread, so it can be called from background work.
        /// </summary>
        public void Toaster(string text)
        {
            Activity.RunOnUiThread(new System.Action(() => {
                Toast.MakeText(Activity, text, ToastLength.Short).Show();
            }));
        }
        
        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ListAdapter = Model.Adapter;
            RetainInstance = true;

            Activity.ActionBar.SetDisplayShowCustomEnabled(false);
        }

        public override void OnResume()
        {
            base.OnResume();
            ListView.SetBackgroundColor(this.Resources.GetColor (Resource.Color.list_background));
            this.View.SetBackgroundColor(this.Resources.GetColor (Resource.Color.list_background));
        }

        public override void OnListItemClick(ListView l, View v, int position, long id)
        {
            Model.ItemSelected(position);
        }
    }
}
