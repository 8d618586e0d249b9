/*
 * A registration screen contract that mixes navigation, connectivity and keyboard helpers with
 * localized string lookup.
 */
using System;
using Android.App;
using bellalio;

namespace FitnessBandCore
{
    public interface IRegistrationScreen
    {
        /// <summary>
        /// Uses the standard event-handler signature, so it can be attached directly to an
        /// EventHandler event.
        /// </summary>
        void ConfirmPasswordReturnClick(object sender, EventArgs e);
        void DismissKeyboardOnAllViews ();
        bool IsOnline ();
        void ShowLoginScreen ();
		void ShowRegistrationScreenTwo ();

		string GetLocalizedString(string identifier);
    }
}
