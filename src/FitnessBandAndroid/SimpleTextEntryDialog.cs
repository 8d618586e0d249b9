/*
 * Dialog fragment that asks for one line of text. It shows a label and an input with a hint and a
 * starting value. Save passes the entered text to the callback, and Cancel passes null. Label,
 * hint and default value are kept in the instance state and restored in OnCreateDialog. The
 * callback is not kept, so after recreation through the parameterless constructor the buttons only
 * close the dialog.
 */
using System;
using Android.Widget;
using Android.App;
using Android.Views;
using Vernacular;
using Android.Content;
using Android.OS;

namespace FitnessBandAndroid
{
    [Activity(Label = "SimpleTextEntryDialog")]
    public class SimpleTextEntryDialog : Android.Support.V4.App.DialogFragment
    {
        string _labelText;
        string _hintText;
        string _defaultInput;
        Action<string> _finishedAction;

        EditText _textInput;
        TextView _inputLabel;

        public SimpleTextEntryDialog (string labelText, string hintText, string defaultInput, Action<string> response)
        {
            _labelText = labelText;
            _hintText = hintText;
            _defaultInput = defaultInput;
            _finishedAction = response;
        }

        /// <summary>
        /// Used when the framework recreates the fragment; the texts then come from the saved
        /// state.
        /// </summary>
        public SimpleTextEntryDialog ()
        {
        }

        public override void OnSaveInstanceState (Bundle outState)
        {
            base.OnSaveInstanceState (outState);
            // These keys must match the ones read back in OnCreateDialog.
            outState.PutString ("labelText", _labelText);
            outState.PutString ("hintText", _hintText);
            outState.PutString ("defaultInput", _defaultInput);
        }

        public override Dialog OnCreateDialog (Bundle savedInstanceState)
        {
            if (savedInstanceState != null) {
                _labelText = savedInstanceState.GetString ("labelText");
                _hintText = savedInstanceState.GetString ("hintText");
                _defaultInput = savedInstanceState.GetString ("defaultInput");
            }

            AlertDialog.Builder builder = new AlertDialog.Builder (Activity);

            var inflater = Activity.LayoutInflater;
            var layout = inflater.Inflate (Resource.Layout.SimpleTextEntryDialog, null);

            _textInput = layout.FindViewById<EditText> (Resource.Id.TextInput);
            _textInput.Hint = _hintText;
            _textInput.Text = _defaultInput;

            _inputLabel = layout.FindViewById<TextView> (Resource.Id.InputLabel);
            _inputLabel.Text = _labelText;

            // Both buttons call the callback first and then cancel the dialog.
            builder.SetView (layout)
                   .SetPositiveButton (Vernacular.Catalog.GetString ("Save"), (sender, e) => {

                if (_finishedAction != null) {
                    _finishedAction (_textInput.Text);
                }

                Dialog.Cancel ();
            }).SetNegativeButton (Vernacular.Catalog.GetString ("Cancel"), (sender, e) => {
                if (_finishedAction != null) {
                    _finishedAction (null);
                }

                Dialog.Cancel ();

            });

            return builder.Create ();
        }
    }
}
