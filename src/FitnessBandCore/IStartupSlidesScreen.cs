/*
 * A startup slide screen contract for adding StartupSlideModel pages, navigating to registration
 * or login, and toggling click listeners.
 */
namespace FitnessBandCore
{
	public interface IStartupSlidesScreen
	{
        void ShowRegistrationScreen();
        void ShowLoginScreen();
		void AddPage(StartupSlideModel model);
		void FinishAddingPages();
		void RegisterClickListeners();
		void UnregisterClickListeners();
	}
}
