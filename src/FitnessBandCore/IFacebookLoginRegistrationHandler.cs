// Where a Facebook sign-in goes on from the screen that started it (FacebookLoginHelper).
using bellalio;

namespace FitnessBandCore
{
    public interface IFacebookLoginRegistrationHandler
    {
        RegistrationScreenModel Model { get; set; }
        CrossScreen CurrentScreen { get; set; }
        void ShowStartUpWelcomeScreen();
        void ShowDashboardScreen();
        void ShowFacebookRegistrationScreen(FacebookRegistrationScreenModel model);
        void DismissFacebookWindow();
    }
}
