/*
 * Builds the list of Bluetooth test actions shown by BluetoothTestScreen. Each of the seven
 * entries wraps an ActionCommand that calls a BluetoothTestWorker method, and ItemSelected
 * forwards the tapped position to the adapter built from those entries. The set/get and
 * displayed-values tests first open a progress dialog. The worker later calls back, and the
 * callback moves to the UI thread, hides the progress dialog and reports the result in an alert.
 * mProgressDialog is the only state these steps share. Dialogs are built on the UI thread and are
 * not shown while the activity is finishing.
 */
using System;
using Android.App;
using Android.Widget;
using System.Collections.Generic;
using Android.OS;
using Android.Content;
using FitnessBandCore;
using Android.Runtime;
using Android.Support.V4.App;

namespace FitnessBandAndroid
{
    public class BluetoothTestScreenModel : ListScreenModel
    {
        /// <summary>
        /// Created from the business layer in the constructor; every test command goes through it.
        /// </summary>
        BluetoothTestWorker _worker;
        BaseFitnessBandActivity _activity;
        /// <summary>
        /// Most recent progress dialog, or null before the first ShowProgress. HideProgress only
        /// dismisses it, so the field keeps pointing at a dismissed dialog until the next
        /// ShowProgress replaces it.
        /// </summary>
        ProgressDialog mProgressDialog;

        public BluetoothTestScreenModel(BaseFitnessBandActivity activity, Android.Support.V4.App.FragmentManager manager, BusinessLayer businessLayer)
        {
            // Every dialog, toast and UI-thread hop goes through the activity, so a null one
            // throws here before any command is built.
            if (activity == null)
            {
                throw new Java.Lang.IllegalArgumentException("FitnessBandFragment cannot be null");
            }

            _worker = new BluetoothTestWorker(businessLayer);
            _activity = activity;

            // The progress dialog is opened before the worker is called, so it is already up when
            // TestSetGetCallback hides it and reports any errors.
            ActionCommand testSetGet = new ActionCommand(() =>
                {
                    ShowProgress("Testing set/get", "please wait");
                    _worker.TestSetGet(TestSetGetCallback);
                });

            ActionCommand testDisplayedValues = new ActionCommand(() =>
                {
                    ShowProgress("Testing  displayed values", "please wait");
                    _worker.TestDisplayedValues(TestDisplayedValuesCallback);   
                });

            // The version query depends on the link type. A classic Bluetooth connection asks the
            // worker for the device-link command data, and any other device type uses the BLE
            // version data. The returned string is shown unchanged in an alert.
            ActionCommand showVersionNumber = new ActionCommand(() =>
                {
                    string databytesString = string.Empty;

                    FitnessBandService service = BusinessLayer.Instance.FitnessBandConnection as FitnessBandService;
            
                    if (service.ConnectedDeviceType == BleConnectionManager.BleDeviceType.Classic)
                    {
                        databytesString = _worker.GetDeviceLinkCommandData();
                    }
                    else
                    {
                        databytesString = _worker.GetBleVersionData ();
                    }

                    ShowDialog("Device Version Command Response", databytesString);
                    
                });

            // The two message commands only send text; they open no progress dialog and show no
            // result.
            ActionCommand sendCongrats = new ActionCommand(() =>
                {
                    _worker.SendMessage("Congrats");
                });

            ActionCommand sendLongMessage = new ActionCommand(() =>
                {
                    // The text is exactly 32 characters long.
                    _worker.SendMessage("This is a long 32-char message!!");
                });

            // The fake workout test reports through an inline callback that receives the failure
            // count. It opens no progress dialog, so there is nothing to hide. ShowDialog posts to
            // the UI thread itself.
            ActionCommand bakeFakeWorkout = new ActionCommand(() =>
                {
                    _worker.FakeWorkoutTest((int numIssues) =>
                        {
                            if (IsSafeToRespond())
                            {
                                ShowDialog("FAKE WORKOUT TEST", "Test done. Number of failures: " + numIssues);
                            }
                        });
                });

            // No feedback is shown for the delete.
            ActionCommand deleteFakeWorkout = new ActionCommand(() =>
                {
                    _worker.FakeWorkoutDeleteTest();
                });


            // Each entry pairs a label with its command; all seven use the same chevron drawable
            // and false flag.
            var items = new List<SimpleListItemModel>();
            items.Add(new SimpleListItemModel(Resource.Drawable.chevron, "Test set/get", false, testSetGet));
            items.Add(new SimpleListItemModel(Resource.Drawable.chevron, "Test displayed values", false, testDisplayedValues));
            items.Add(new SimpleListItemModel(Resource.Drawable.chevron, "Show device version", false, showVersionNumber));
            items.Add(new SimpleListItemModel(Resource.Drawable.chevron, "Push \"congrats\" to device", false, sendCongrats));
            items.Add(new SimpleListItemModel(Resource.Drawable.chevron, "Push long message to device", false, sendLongMessage));
            items.Add(new SimpleListItemModel(Resource.Drawable.chevron, "Create fake workout", false, bakeFakeWorkout));
            items.Add(new SimpleListItemModel(Resource.Drawable.chevron, "Delete fake workout", false, deleteFakeWorkout));
            this.Adapter = new SimpleListAdapter(_activity, items);
        }

        /// <summary>
        /// Returns whether the activity reference is set, and the callbacks respond only when it
        /// is. _activity is assigned in the constructor after the null check and is not reassigned
        /// in this class.
        /// </summary>
        bool IsSafeToRespond()
        {
            if (_activity != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Hides any earlier dialog first, so only one is tracked, then builds the new one on the
        /// UI thread. A null title or message leaves that part unset. Touching outside cancels the
        /// dialog, but the result alert still appears when the callback arrives.
        /// </summary>
        private void ShowProgress(string title, string message)
        {
            HideProgress();

            _activity.RunOnUiThread(() =>
                {
                    mProgressDialog = new ProgressDialog(_activity);

                    if (title != null)
                    {
                        mProgressDialog.SetTitle(title);
                    }
                    if (message != null)
                    {
                        mProgressDialog.SetMessage(message);
                    }

                    mProgressDialog.SetCanceledOnTouchOutside(true);
                    // On a finishing activity the dialog is built but not shown; it still replaces
                    // mProgressDialog.
                    if (_activity != null && !_activity.IsFinishing)
                    {
                        mProgressDialog.Show();              
                    }
                });

        }

        /// <summary>
        /// Dismisses only a dialog that is currently showing, and posts the Dismiss to the UI
        /// thread so worker callbacks can call this from any thread.
        /// </summary>
        private void HideProgress()
        {
            if (mProgressDialog != null)
            {

                if (mProgressDialog.IsShowing)
                {
                    this._activity.RunOnUiThread(() =>
                        {
                            mProgressDialog.Dismiss();
                        });
                }
            }
        }

        /// <summary>
        /// Alert with a single OK button whose handler is empty, so pressing it just closes the
        /// dialog. All work is posted to the UI thread, so worker callbacks can call this.
        /// </summary>
        void ShowDialog(string title, string message)
        {
            _activity.RunOnUiThread(() =>
                {
                    AlertDialog.Builder builder = new AlertDialog.Builder(_activity);
                    builder.SetTitle(title);
                    builder.SetMessage(message);
                    builder.SetPositiveButton(Vernacular.Catalog.GetString("OK", null), (sender, e) =>
                        {
                    
                        });
                    AlertDialog dialog = builder.Create();
                    if (_activity != null && !_activity.IsFinishing)
                    {
                        dialog.Show();              
                    }
                });
        }

        /// <summary>
        /// Long toast posted to the UI thread.
        /// </summary>
        void ShowMessage(string message)
        {
            _activity.RunOnUiThread(() =>
                {
                    Android.Widget.Toast.MakeText(_activity, message, Android.Widget.ToastLength.Long).Show();
                });
        }

        /// <summary>
        /// Worker result for the set/get test, where a null or empty string means success. For
        /// example, "timeout" produces an alert reading "Errors:", then a newline, then "timeout".
        /// </summary>
        void TestSetGetCallback(string errorMessages)
        {
            if (IsSafeToRespond())
            {
                _activity.RunOnUiThread(() =>
                    {
                        HideProgress();
                        if (!string.IsNullOrEmpty(errorMessages))
                        {
                            ShowDialog("Test set/get result", "Errors:\n" + errorMessages);
                        }
                        else
                        {
                            ShowDialog("Test set/get result", "Things appear to be working!");
                        }
                    });
            }
        }

        /// <summary>
        /// Shows the five reported values plus net calories, computed as in minus out. For example,
        /// in 2000 and out 500 show net 1500. Distance is labelled in metres.
        /// </summary>
        void TestDisplayedValuesCallback(int inCalories, int outCalories, int distance, int steps, int heartRateBpm)
        {
            if (IsSafeToRespond())
            {
                _activity.RunOnUiThread(() =>
                    {
                        HideProgress();
                        ShowDialog("Displayed Values",
                            string.Format("Bluetooth says...\nin calories: {0}\nout calories: {1}\nnet calories: {2}\ndistance: {3}m\nsteps: {4}\nheartRateBpm: {5}",
                                inCalories, outCalories, inCalories - outCalories, distance, steps, heartRateBpm));
                    });
            }
        }

        /// <summary>
        /// Model handling for when an item is selected.
        /// </summary>
        /// <param name="position">
        /// The item index selected.
        /// </param>
        public override void ItemSelected(int position)
        {
            ((SimpleListAdapter)Adapter).ItemSelected(position);
        }
    }
}
