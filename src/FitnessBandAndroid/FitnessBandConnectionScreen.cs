/*
 * Fragment that, on resume, checks Bluetooth and band connection state through the business
 * layer's connector, then either shows a toast and pops itself or starts an auto-connect scan. The
 * scan callback pops the screen on success or shows a failure toast. A delayed handler pops the
 * screen after the scan window. OnPause stops the scan and clears the pending delayed pop.
 */
using Android.Views;
using Android.Widget;
using FitnessBandCore;
using Android.OS;
using Vernacular;

namespace FitnessBandAndroid {
    public class FitnessBandConnectionScreen : FitnessBandFragment {

        /// <summary>
        /// Delay in milliseconds, as Handler.PostDelayed expects: 59 * 1000 = 59,000 ms, just under
        /// the minute promised on screen.
        /// </summary>
        const long SCAN_LENGTH = 59 * 1000;

        Handler autoConnectStopHandler = new Handler ();
        FitnessBandConnector FitnessBandConnector;


        public FitnessBandConnectionScreen () : base () {
        }

        public override View OnCreateView (Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState) {
            return new TextView (Activity){Text = Catalog.GetString ("Looking for your device...\nThis may take a minute",
                "\\n is a line return, do not translate it. Put it where the line return should be") ,Gravity= GravityFlags.Center};
        }


        public override void OnCreate (Android.OS.Bundle savedInstanceState) {
            base.OnCreate (savedInstanceState);
        }

        public override void OnResume () {
            base.OnResume ();

            // Re-read on every resume; OnPause uses the connector stored here.
            FitnessBandConnector = BusinessLayer.FitnessBandConnection;
            if (FitnessBandConnector.IsBluetoothEnabled ()) {
                if (FitnessBandConnector.IsConnected ()) {
                    ShowConnectedAlert ();
                } else {

                    StartLookingForFitnessBand ();
                }
            } else {
                Toaster (Catalog.GetString ("Bluetooth is not enabled on this device\nor BLE is not supported",
                    "\\n is a line return, do not translate it. Put it where the line return should be"));
                DismissSelf ();
            }

        }

        public override void OnPause () {
            base.OnPause ();
            FitnessBandConnector.StopAutoConnect ();
            // Passing null removes every pending callback on this handler, including the delayed
            // dismissal posted by StartLookingForFitnessBand.
            autoConnectStopHandler.RemoveCallbacksAndMessages (null);
        }

        void StartLookingForFitnessBand () {
            // The callback checks IsConnected itself, so one handler covers both a successful and
            // a failed attempt.
            FitnessBandConnector.AutoConnect ( () => {
                if (FitnessBandConnector.IsConnected ()) {
                    DismissSelf ();
                } else
                    Toaster (Catalog.GetString ("Couldn't connect to a fitness band"), false);
            });

           autoConnectStopHandler.PostDelayed (()=>{
               DismissSelf ();
           }, SCAN_LENGTH);

        }




        void ShowConnectedAlert () {
            Toaster (Catalog.GetString ("You are already connected to a fitness band"), false);
            DismissSelf ();
        }

        /// <summary>
        /// FragmentManager can be null once the fragment is detached, which delayed or async
        /// callbacks may reach; the pop is then skipped.
        /// </summary>
        void DismissSelf () {
            if (this.FragmentManager != null)
                this.FragmentManager.PopBackStack ();
        }

    }
}
