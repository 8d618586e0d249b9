/*
 * The Support fragment that every screen of the app extends. The fragment lifecycle calls the
 * screen's own hooks: SetupView once its view exists, OnLoad once the activity is ready, and
 * OnAppear / OnDisappear as it is resumed and paused. Its progress and alert dialogs and its
 * messages go up on the UI thread; the progress dialog is one for all screens.
 */
using System;
using Android.Content;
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

		/// <summary>The one progress dialog of the app: a screen may put it up and the screen it opens take it down.</summary>
		static Android.App.ProgressDialog progress;

		/// <summary>Shows a progress dialog in place of any shown.</summary>
		public virtual void ShowProgress (string title = null, string message = null, bool canDismiss = false)
		{
			RunOnMainThread (() => {
				progress?.Dismiss ();
				progress = Android.App.ProgressDialog.Show (Activity, title, message, true, canDismiss);
			});
		}

		/// <summary>Takes the progress dialog down, also once the screen has left its activity (popped as its work ended).</summary>
		public virtual void HideProgress ()
		{
			Action hide = () => {
				progress?.Dismiss ();
				progress = null;
			};
			if (Activity != null)
				Activity.RunOnUiThread (hide);
			else
				new Android.OS.Handler (Android.OS.Looper.MainLooper).Post (hide);
		}

		/// <summary>A short message over the screen (a toast).</summary>
		public virtual void ShowMessage (string message)
		{
			RunOnMainThread (() => Android.Widget.Toast.MakeText (Activity, message, Android.Widget.ToastLength.Short).Show ());
		}

		/// <summary>The app's image of that name (a drawable, or a file when the name is a path), scaled.</summary>
		public CrossImage ImageFromFile (string name, float scale = 1f)
		{
			var image = new CrossImage (name, Resources, Activity.PackageName);
			if (scale != 1f && image.Image != null)
				image.Image = Android.Graphics.Bitmap.CreateScaledBitmap (image.Image, (int)(image.Image.Width * scale), (int)(image.Image.Height * scale), true);
			return image;
		}

		public virtual void ShowDialog (string title, string message, string[] buttons, object callback)
		{
			ShowDialog (Activity, title, message, buttons, callback, true);
		}

		/// <summary>
		/// An alert whose buttons are, in order, the positive, negative and neutral ones; the
		/// callback, an IDialogInterfaceOnClickListener, hears which was tapped.
		/// </summary>
		public static void ShowDialog (Context context, string title, string message, string[] buttons, object callback, bool isCancelable)
		{
			var listener = callback as IDialogInterfaceOnClickListener;
			var builder = new Android.App.AlertDialog.Builder (context).SetTitle (title).SetMessage (message).SetCancelable (isCancelable);
			if (buttons != null && buttons.Length > 0)
				builder.SetPositiveButton (buttons [0], listener);
			if (buttons != null && buttons.Length > 1)
				builder.SetNegativeButton (buttons [1], listener);
			if (buttons != null && buttons.Length > 2)
				builder.SetNeutralButton (buttons [2], listener);
			var activity = context as Android.App.Activity;
			if (activity != null)
				activity.RunOnUiThread (() => builder.Show ());
			else
				builder.Show ();
		}
	}
}
