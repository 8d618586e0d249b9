// What the sign-in screen does for its sign-in flow (LoginScreen on Android).
using System;
using bellalio;

namespace FitnessBandCore
{
    public interface ILoginScreen
    {
        void OpenUrl(string url);
        void ShowMessage(string message);
        void DismissKeyboard(CrossTextField txtField);
        void ShowStartUpWelcomeScreen();
        void ShowDashboardScreen();
        void RunOnMainThread(Action action);
        void ShowRegistrationScreen();
        bool IsOnline();
        void ShowFacebookRegistrationScreen(FacebookRegistrationScreenModel model);
    }
}
