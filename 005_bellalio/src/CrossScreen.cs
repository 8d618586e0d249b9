/*
 * The Support fragment that every screen of the app extends. The fragment lifecycle calls the
 * screen's own hooks: SetupView once its view exists, OnLoad once the activity is ready, and
 * OnAppear / OnDisappear as it is resumed and paused.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Support.V4.App;

namespace bellalio
{
	public abstract class CrossScreen : Fragment, ICrossScreen
	{
		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			base.OnViewCreated (view, savedInstanceState);
			SetupView (view, savedInstanceState);
		}

		public override void OnActivityCreated (Bundle savedInstanceState)
		{
			base.OnActivityCreated (savedInstanceState);
			OnLoad ();
		}

		public override void OnResume ()
		{
			base.OnResume ();
			OnAppear (false);
		}

		public override void OnPause ()
		{
			OnDisappear (false);
			base.OnPause ();
		}

		protected virtual void SetupView (View view, Bundle savedInstanceState)
		{
		}

		protected virtual void OnLoad ()
		{
		}

		protected virtual void OnAppear (bool animated)
		{
		}

		protected virtual void OnDisappear (bool animated)
		{
		}

		/// <summary>
		/// Whether a screen of this type already in the fragment manager is shown again instead
		/// of a new one.
		/// </summary>
		public virtual bool AllowScreenReuse ()
		{
			return false;
		}

		public void RunOnMainThread (Action action)
		{
			if (Activity != null && action != null)
				Activity.RunOnUiThread (action);
		}

		public virtual void ShowProgress (string title = null, string message = null, bool canDismiss = false)
		{
		}

		public virtual void HideProgress ()
		{
		}

		public virtual void ShowDialog (string title, string message, string[] buttons, object callback)
		{
		}
	}
}
