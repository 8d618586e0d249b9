/*
 * Handles button clicks on a dialog shown by the startup slides screen. Only the negative button
 * does anything: it opens a help web page through a view intent started from that screen.
 */
using System;
using Android.Content;
using Android.Net;

namespace FitnessBandCore
{
    public class DialogDelegate : Java.Lang.Object, IDialogInterfaceOnClickListener
    {
        StartupSlidesScreen screen;
        public DialogDelegate(StartupSlidesScreen screen)
        {
            this.screen = screen;
        }
        public void OnClick (IDialogInterface dialog, int which)
        {
            if (which == ((int)Android.Content.DialogButtonType.Negative))
            {
                screen.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://support.example/help")));
            }
        }
    }
}
