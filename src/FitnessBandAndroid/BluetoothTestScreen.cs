/*
 * A list fragment for Bluetooth diagnostics. On attach it takes the activity's business layer and
 * builds a BluetoothTestScreenModel that supplies the list entries. On each resume it checks the
 * band connection, and if the band is not connected it shows a toast and pops the back stack.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using FitnessBandCore;
using bellalio;
using Android.Views;
using Android.Support.V4.App;

namespace FitnessBandAndroid
{
    /// <summary>
    /// The Bluetooth test list screen.
    /// </summary>
    public class BluetoothTestScreen : ListScreen
    {
        private BusinessLayer _businessLayer;
      
        public override void OnAttach(Android.App.Activity activity)
        {
            base.OnAttach(activity);

            Activity.SetProximaTitle("Bluetooth Test", null);

            _businessLayer = Activity.BusinessLayer;
            Model = new BluetoothTestScreenModel(Activity, this.FragmentManager, _businessLayer);
        }

        public override void OnResume()
        {
            base.OnResume();

            //If the fitness band gets disconnected, it should navigate back.
            if (!BusinessLayer.IsFitnessBandConnected())
            {
                Toast.MakeText(Activity, "Fitness band not connected", ToastLength.Long).Show();
                this.FragmentManager.PopBackStack();
                return;
            }

            // Reached only while the band is connected, and it replaces the title set in OnAttach.
            Activity.SetProximaTitle("BLUETOOTH TESTING", null);
        }
    }
}
