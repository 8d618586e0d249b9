// The thin "loading" bar shown at the top of a list screen while it fetches from the web (Messages,
// Friends, MessagesConversation screens, through ILoadingBarScreen). Inflates Resource.Layout.LoadingBar.
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace FitnessBandCore
{
	public class LoadingBar : RelativeLayout
	{
		public LoadingBar (Context context) : base (context)
		{
			Initialize (context);
		}

		public LoadingBar (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize (context);
		}

		void Initialize (Context context)
		{
			View.Inflate (context, Resource.Layout.LoadingBar, this);
		}
	}
}
