// Asks a new Facebook user whether an account already exists: yes leads to sign-in, no to registration.
using bellalio;

namespace FitnessBandCore
{
    public interface IAskForAccountDelegate
    {
        CrossScreen CurrentScreen { get; set; }
        void ShowLoginScreen();
        void ShowAlert(string title, string message, string cancelButton);
        void YesClick();
        void NoClick();
    }
}
