// A screen with a LoadingBar over its list (MessagesScreen, FriendsScreen, MessagesConversationScreen):
// AddLoadingBar puts the bar at the top of ContentView, hidden; ShowLoadingBar shows it and moves
// ViewToTranslate down below it, with pull-to-refresh (Refresher) off meanwhile; HideLoadingBar undoes that.
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;

namespace FitnessBandCore
{
	public interface ILoadingBarScreen
	{
		LoadingBar LoadingBar { get; set; }

		RelativeLayout ContentView { get; set; }

		SwipeRefreshLayout Refresher { get; set; }

		View ViewToTranslate { get; set; }
	}

	public static class ILoadingBarScreenExtensions
	{
		public static void AddLoadingBar (this ILoadingBarScreen screen)
		{
			screen.LoadingBar = new LoadingBar (screen.ContentView.Context);
			var layoutParams = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			layoutParams.AddRule (LayoutRules.AlignParentTop);
			screen.ContentView.AddView (screen.LoadingBar, layoutParams);
			screen.LoadingBar.Visibility = ViewStates.Gone;
		}

		public static void ShowLoadingBar (this ILoadingBarScreen screen)
		{
			screen.LoadingBar.Visibility = ViewStates.Visible;
			if (screen.ViewToTranslate != null) {
				screen.ViewToTranslate.TranslationY = screen.LoadingBar.Height;
			}
			if (screen.Refresher != null) {
				screen.Refresher.Enabled = false;
			}
		}

		public static void HideLoadingBar (this ILoadingBarScreen screen)
		{
			screen.LoadingBar.Visibility = ViewStates.Gone;
			if (screen.ViewToTranslate != null) {
				screen.ViewToTranslate.TranslationY = 0;
			}
			if (screen.Refresher != null) {
				screen.Refresher.Refreshing = false;
				screen.Refresher.Enabled = true;
			}
		}
	}
}
