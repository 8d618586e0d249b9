/*
 * Screen contract, internal because it has no access modifier, for progress indicators, dialogs
 * with a list of buttons, and running an action on the main thread.
 */
using System;

namespace bellalio
{
    interface ICrossScreen
    {
        void ShowProgress(string title = null, string message = null, bool canDismiss = false);

        void HideProgress();

        void RunOnMainThread(Action action);

        void ShowDialog(string title, string message, string[] buttons, object callback);
    }
}
