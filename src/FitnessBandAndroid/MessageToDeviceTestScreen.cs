/*
 * A test fragment that pushes typed text to the fitness band. OnViewCreated wires the button to
 * send the input through the business layer with a fixed id, using placeholder text when the box
 * is empty. OnResume pops the fragment off the back stack with a message when the band is not
 * connected, and otherwise sets the title.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using FitnessBandCore;
using bellalio;

using Android.Views;
using Android.Support.V4.App;

namespace FitnessBandAndroid
{
    public class MessageToDeviceTestScreen  :  FitnessBandFragment
    {
        private EditText _sendTextInput;
        private Button _sendTextButton;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment's view is attached to the container by
            // the fragment manager.
            return inflater.Inflate(Resource.Layout.MessageToDeviceTestScreen, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            _sendTextInput = view.FindViewById<EditText>(Resource.Id.message_to_device_input);
            _sendTextButton = view.FindViewById<Button>(Resource.Id.message_to_device_button);

            _sendTextButton.Click += delegate
            {
                var message = _sendTextInput.Text;
                if (string.IsNullOrEmpty(message))
                {
                    // An empty box still sends something, so the button always produces a push.
                    message = "Type something";
                }

                //The Id is hardcoded as the text from the UI is arbitrary.
                BusinessLayer.PushMessageToFitnessBand(message, 101);
            };
        }

        public override void OnResume()
        {
            base.OnResume();

            //If the fitness band gets disconnected, it should navigate back.
            if (!BusinessLayer.IsFitnessBandConnected())
            {
                ShowMessage("Fitness band not connected");
                this.FragmentManager.PopBackStack();
                return;
            }

            Activity.SetProximaTitle("MESSAGE TEST", null);
        }
    }
 }
