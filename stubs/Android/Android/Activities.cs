// Stand-in for the parts of Android.App around activities: the [Application] and [Activity]
// attributes the host reads; the activity's window, action bar, options menu, pending transitions,
// platform fragment manager and the lifecycle calls around OnCreate (OnPostCreate, OnNewIntent,
// OnRestoreInstanceState, OnConfigurationChanged); the application's activity-lifecycle callbacks
// (told when an activity starts and stops) and memory calls.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.App
{
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
		public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
		public bool Exported { get; set; }
		public Android.Views.SoftInput WindowSoftInputMode { get; set; }
	}

	public partial class Application
	{
		public interface IActivityLifecycleCallbacks
		{
			void OnActivityCreated (Activity activity, Bundle savedInstanceState);
			void OnActivityDestroyed (Activity activity);
			void OnActivityPaused (Activity activity);
			void OnActivityResumed (Activity activity);
			void OnActivitySaveInstanceState (Activity activity, Bundle outState);
			void OnActivityStarted (Activity activity);
			void OnActivityStopped (Activity activity);
		}

		static readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks> ();

		public void RegisterActivityLifecycleCallbacks (IActivityLifecycleCallbacks callback) { callbacks.Add (callback); }
		public virtual void OnLowMemory () { }
		public virtual void OnTrimMemory (TrimMemory level) { }

		internal static void NotifyStarted (Activity activity) { foreach (var c in callbacks.ToArray ()) c.OnActivityStarted (activity); }
		internal static void NotifyStopped (Activity activity) { foreach (var c in callbacks.ToArray ()) c.OnActivityStopped (activity); }
	}

	public partial class Activity
	{
		public Application Application { get { return Android.App.Application.Context as Application; } }
		public string Title { get; set; }
		ActionBar actionBar;
		/// <summary>
		/// Always gives an action bar, made on first use, unlike Android, which gives null when the
		/// activity's window has no action bar.
		/// </summary>
		public virtual ActionBar ActionBar { get { return actionBar ?? (actionBar = new ActionBar (this)); } }
		/// <summary>The animations of the last transition asked for (nothing animates).</summary>
		public (int enter, int exit) PendingTransition { get; private set; }
		public void OverridePendingTransition (int enterAnim, int exitAnim) { PendingTransition = (enterAnim, exitAnim); }
		public Android.Views.Window Window { get; } = new Android.Views.Window ();
		public Android.Views.IWindowManager WindowManager { get; } = new Android.Views.WindowManager ();
		/// <summary>The view with the keyboard's focus: none here, there is no keyboard.</summary>
		public Android.Views.View CurrentFocus { get { return null; } }
		FragmentManager fragmentManager;
		public FragmentManager FragmentManager { get { return fragmentManager ?? (fragmentManager = new FragmentManager (this)); } }
		/// <summary>The progress shown in the title bar (0 to 10000).</summary>
		public int Progress { get; private set; }
		public void SetProgress (int progress) { Progress = progress; }

		/// <summary>Finishes this activity and those below it in the task.</summary>
		public void FinishAffinity ()
		{
			foreach (var activity in new List<Activity> (ActivityStack.Activities))
				activity.Finish ();
		}

		protected virtual void OnPostCreate (Bundle savedInstanceState) { }
		protected virtual void OnNewIntent (Intent intent) { }
		protected virtual void OnRestoreInstanceState (Bundle savedInstanceState) { }
		public virtual void OnConfigurationChanged (Android.Content.Res.Configuration newConfig) { }
		public virtual bool OnPrepareOptionsMenu (Android.Views.IMenu menu) { return true; }
		public virtual bool OnOptionsItemSelected (Android.Views.IMenuItem item) { return false; }
		internal void PerformPostCreate (Bundle state) { OnPostCreate (state); }
	}

	[Flags]
	public enum ActionBarDisplayOptions { UseLogo = 1, ShowHome = 2, HomeAsUp = 4, ShowTitle = 8, ShowCustom = 16 }

	/// <summary>The action bar: holds its title, custom view (with its layout) and whether it shows.</summary>
	public class ActionBar : Java.Lang.Object
	{
		internal ActionBar (Context context) { ThemedContext = context; }
		public Context ThemedContext { get; }
		public string Title { get; set; }
		public bool IsShowing { get; private set; } = true;
		public Android.Views.View CustomView { get; set; }
		public LayoutParams CustomViewLayout { get; private set; }
		public void SetCustomView (int resId) { SetCustomView (Android.Views.LayoutInflater.From (ThemedContext).Inflate (resId, null, false)); }
		public void SetCustomView (Android.Views.View view) { SetCustomView (view, new LayoutParams (LayoutParams.MatchParent, LayoutParams.MatchParent)); }
		public void SetCustomView (Android.Views.View view, LayoutParams layoutParams) { CustomView = view; CustomViewLayout = layoutParams; }

		/// <summary>The display options, kept in step with the SetDisplay…Enabled calls.</summary>
		public ActionBarDisplayOptions DisplayOptions {
			get {
				return (DisplayShowCustomEnabled ? ActionBarDisplayOptions.ShowCustom : 0) | (DisplayShowTitleEnabled ? ActionBarDisplayOptions.ShowTitle : 0)
					| (DisplayHomeAsUpEnabled ? ActionBarDisplayOptions.HomeAsUp : 0) | (DisplayShowHomeEnabled ? ActionBarDisplayOptions.ShowHome : 0);
			}
		}

		/// <summary>Sets the options named in the mask to their value in options.</summary>
		public void SetDisplayOptions (ActionBarDisplayOptions options, ActionBarDisplayOptions mask)
		{
			// UseLogo in the mask is ignored here, and DisplayOptions never reports it, unlike
			// Android, which keeps that bit along with the others.
			if ((mask & ActionBarDisplayOptions.ShowCustom) != 0) DisplayShowCustomEnabled = (options & ActionBarDisplayOptions.ShowCustom) != 0;
			if ((mask & ActionBarDisplayOptions.ShowTitle) != 0) DisplayShowTitleEnabled = (options & ActionBarDisplayOptions.ShowTitle) != 0;
			if ((mask & ActionBarDisplayOptions.HomeAsUp) != 0) DisplayHomeAsUpEnabled = (options & ActionBarDisplayOptions.HomeAsUp) != 0;
			if ((mask & ActionBarDisplayOptions.ShowHome) != 0) DisplayShowHomeEnabled = (options & ActionBarDisplayOptions.ShowHome) != 0;
		}

		public class LayoutParams : Android.Views.ViewGroup.MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (int width, int height, Android.Views.GravityFlags gravity) : base (width, height) { Gravity = gravity; }
			public Android.Views.GravityFlags Gravity { get; set; }
		}
		public bool DisplayShowCustomEnabled { get; private set; }
		public void Hide () { IsShowing = false; }
		public void Show () { IsShowing = true; }
		public void SetDisplayShowCustomEnabled (bool showCustom) { DisplayShowCustomEnabled = showCustom; }
		public bool DisplayShowTitleEnabled { get; private set; } = true;
		public void SetDisplayShowTitleEnabled (bool showTitle) { DisplayShowTitleEnabled = showTitle; }
		public bool DisplayHomeAsUpEnabled { get; private set; }
		public void SetDisplayHomeAsUpEnabled (bool showHomeAsUp) { DisplayHomeAsUpEnabled = showHomeAsUp; }
		public bool DisplayShowHomeEnabled { get; private set; } = true;
		public void SetDisplayShowHomeEnabled (bool showHome) { DisplayShowHomeEnabled = showHome; }
		/// <summary>
		/// SetHomeButtonEnabled and SetIcon have empty bodies and ignore their arguments here,
		/// unlike Android, where the first makes the home button clickable and the second changes
		/// the icon shown.
		/// </summary>
		public void SetHomeButtonEnabled (bool enabled) { }
		public void SetIcon (Android.Graphics.Drawables.Drawable icon) { }
	}
}

namespace Android.Views
{
	[Flags]
	public enum SoftInput { StateUnspecified = 0, StateHidden = 2, StateAlwaysHidden = 3, AdjustResize = 16, AdjustPan = 32 }

	public enum WindowFeatures { NoTitle = 1, Progress = 2, ActionBar = 8, ActionBarOverlay = 9 }

	public class Window : Java.Lang.Object
	{
		readonly System.Collections.Generic.HashSet<WindowFeatures> features = new System.Collections.Generic.HashSet<WindowFeatures> ();
		public bool RequestFeature (WindowFeatures featureId) { return features.Add (featureId); }
		public bool HasFeature (WindowFeatures featureId) { return features.Contains (featureId); }
		/// <summary>The window's flags (keep the screen on…); nothing else reads them.</summary>
		public WindowManagerFlags Flags { get; private set; }
		public void ClearFlags (WindowManagerFlags flags) { Flags &= ~flags; }
	}

	[Flags]
	public enum WindowManagerFlags { KeepScreenOn = 0x80, Fullscreen = 0x400 }

	public class WindowManagerLayoutParams : ViewGroup.LayoutParams
	{
		public WindowManagerLayoutParams () : base (MatchParent, MatchParent) { }
	}

	public interface IMenu
	{
		/// <summary>Adds an item (the menu inflater adds a menu resource's items so).</summary>
		IMenuItem Add (int groupId, int itemId, int order, string title);
	}

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	class WindowManager : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay { get; } = new Display ();
	}

	/// <summary>The screen, as big as the display metrics say.</summary>
	public class Display : Java.Lang.Object
	{
		public int Width { get { return Android.Util.DisplayMetrics.Default.WidthPixels; } }
		public int Height { get { return Android.Util.DisplayMetrics.Default.HeightPixels; } }
		public void GetSize (Android.Graphics.Point outSize) { outSize.X = Width; outSize.Y = Height; }
	}

	public interface IMenuItem
	{
		int ItemId { get; }
	}
}

namespace Android.Content.Res
{
	public class Configuration : Java.Lang.Object
	{
		public Java.Util.Locale Locale { get; } = Java.Util.Locale.Default;
	}
}

namespace Android.Content
{
	public enum TrimMemory { Complete = 80, Moderate = 60, Background = 40, UiHidden = 20, RunningCritical = 15, RunningLow = 10, RunningModerate = 5 }
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges { Orientation = 0x80, KeyboardHidden = 0x20, Keyboard = 0x10, ScreenSize = 0x400 }

	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, Sensor = 4 }
}

namespace Android.OS
{
	/// <summary>A window's token, which the keyboard calls name.</summary>
	public interface IBinder
	{
	}
}
