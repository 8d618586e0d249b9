// Stand-in for Android.Support.V4.App (the Support library's fragments): transactions
// (Add/Replace/Remove/AddToBackStack/Commit, pop) run the fragment lifecycle and put the
// fragment's view into the container id; a DialogFragment shows its dialog (Dialog.Showing)
// instead, and dismissing one removes the other; a ListFragment's view is its list, whose tapped
// rows call OnListItemClick; back pops the Support back stack, then the platform fragments' one,
// then finishes the activity; NotificationCompat.Builder builds a plain notification.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
	using View = Android.Views.View;

	public class Fragment : Java.Lang.Object
	{
		public Fragment () { }
		public FragmentActivity Activity { get; internal set; }
		public View View { get; internal set; }
		public string Tag { get; internal set; }
		public int Id { get; internal set; }
		public Bundle Arguments { get; set; }
		public bool IsAdded { get { return Activity != null; } }
		/// <summary>
		/// Also needs the fragment to be resumed, unlike the Support library, whose IsVisible does
		/// not ask for that and checks the hidden state, the window token and the view's visibility
		/// instead.
		/// </summary>
		public bool IsVisible { get { return IsAdded && View != null && View.Parent != null && resumed; } }
		public bool IsResumed { get { return resumed; } }
		public bool IsDetached { get; internal set; }
		public bool HasOptionsMenu { get; set; }
		/// <summary>
		/// With no activity this falls back to the shared Resources instance, where the Support
		/// library's Fragment throws IllegalStateException because the fragment is not attached.
		/// </summary>
		public Android.Content.Res.Resources Resources { get { return Activity?.Resources ?? Android.Content.Res.Resources.Instance; } }
		public FragmentManager FragmentManager { get { return Activity?.SupportFragmentManager; } }
		public FragmentManager ChildFragmentManager { get { return childManager ?? (childManager = new FragmentManager (Activity)); } }
		public bool RetainInstance { get; set; }
		FragmentManager childManager;
		bool resumed;

		public void SetHasOptionsMenu (bool hasMenu) { HasOptionsMenu = hasMenu; }
		public string GetString (int resId) { return Resources.GetString (resId); }
		public void StartActivity (Intent intent) { Activity.StartActivity (intent); }
		/// <summary>Starts the activity; its result comes back to this fragment's OnActivityResult.</summary>
		public void StartActivityForResult (Intent intent, int requestCode) { Activity.StartActivityForResult (this, intent, requestCode); }
		public virtual void OnActivityResult (int requestCode, int resultCode, Intent data) { }

		public virtual void OnAttach (Android.App.Activity activity) { }
		public virtual void OnCreate (Bundle savedInstanceState) { }
		public virtual View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
		public virtual void OnViewCreated (View view, Bundle savedInstanceState) { }
		public virtual void OnActivityCreated (Bundle savedInstanceState) { }
		public virtual void OnSaveInstanceState (Bundle outState) { }
		public virtual void OnStart () { }
		public virtual void OnResume () { }
		public virtual void OnPause () { }
		public virtual void OnStop () { }
		public virtual void OnDestroyView () { }
		public virtual void OnDestroy () { }
		public virtual void OnDetach () { }
		public virtual void OnHiddenChanged (bool hidden) { }
		public virtual void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater) { }
		public virtual bool OnOptionsItemSelected (IMenuItem item) { return false; }

		/// <summary>Where the fragment's view goes: its container (a dialog fragment's dialog instead).</summary>
		internal virtual void PlaceView (ViewGroup container) { container?.AddView (View); }
		internal virtual void Created () { }
		internal virtual void Started () { }
		internal virtual void Stopped () { }
		internal virtual void ViewDestroyed () { }

		/// <summary>
		/// Runs every step from attach to resumed in one go, whatever state the activity is in; the
		/// Support library brings a fragment only as far as its activity's current state.
		/// </summary>
		internal void Attach (FragmentActivity activity, ViewGroup container)
		{
			Activity = activity;
			OnAttach (activity);
			OnCreate (null);
			Created ();
			View = OnCreateView (LayoutInflater.From (activity), container, null);
			if (View != null) {
				PlaceView (container);
				OnViewCreated (View, null);
			}
			OnActivityCreated (null);
			OnStart ();
			Started ();
			resumed = true;
			OnResume ();
		}

		internal void Detach ()
		{
			Pause ();
			if (View?.Parent is ViewGroup parent)
				parent.RemoveView (View);
			OnDestroyView ();
			ViewDestroyed ();
			OnDestroy ();
			OnDetach ();
			View = null;
			Activity = null;
		}

		internal void Pause () { if (resumed) { resumed = false; OnPause (); OnStop (); Stopped (); } }
		internal void Resume () { if (!resumed && Activity != null) { OnStart (); Started (); resumed = true; OnResume (); } }
	}

	/// <summary>A fragment shown as a dialog: Show adds it, its dialog shows; Dismiss closes both.</summary>
	public class DialogFragment : Fragment
	{
		bool dismissed;
		public Android.App.Dialog Dialog { get; private set; }
		public bool Cancelable { get; set; } = true;

		public virtual Android.App.Dialog OnCreateDialog (Bundle savedInstanceState) { return new Android.App.Dialog (Activity); }
		public virtual void OnCancel (IDialogInterface dialog) { }
		public virtual void OnDismiss (IDialogInterface dialog) { Close (); }

		public virtual void Show (FragmentManager manager, string tag)
		{
			dismissed = false;
			manager.BeginTransaction ().Add (0, this, tag).Commit ();
		}

		public virtual void Dismiss () { Close (); }

		void Close ()
		{
			if (dismissed)
				return;
			dismissed = true;
			Dialog?.Dismiss ();
			FragmentManager?.BeginTransaction ().Remove (this).Commit ();
		}

		internal override void Created ()
		{
			Dialog = OnCreateDialog (null);
			Dialog.SetCancelable (Cancelable);
			Dialog.CancelEvent += (s, e) => OnCancel (Dialog);
			Dialog.DismissEvent += (s, e) => OnDismiss (Dialog);
		}

		internal override void PlaceView (ViewGroup container) { Dialog.SetContentView (View); }
		internal override void Started () { Dialog.SetCancelable (Cancelable); Dialog.Show (); }
		internal override void Stopped () { Dialog?.Hide (); }
		internal override void ViewDestroyed ()
		{
			var dialog = Dialog;
			Dialog = null;
			dismissed = true;
			dialog?.Dismiss ();
		}
	}

	/// <summary>A fragment whose view is a list: ListAdapter fills it, a tapped row calls OnListItemClick.</summary>
	public class ListFragment : Fragment
	{
		Android.Widget.ListView list;
		public ListFragment () { }

		public Android.Widget.ListView ListView {
			get {
				// The list is made on first use, even before OnCreateView; the Support library's
				// ListView throws until the content view exists, and its view wraps the list in
				// progress and empty areas.
				if (list == null) {
					list = new Android.Widget.ListView ((Context)Activity ?? Android.App.Application.Context) { Id = Android.Resource.Id.List };
					list.ItemClick += (s, e) => OnListItemClick (list, e.View, e.Position, e.Id);
				}
				return list;
			}
		}

		public Android.Widget.IListAdapter ListAdapter { get { return ListView.Adapter; } set { ListView.Adapter = value; } }
		public virtual void OnListItemClick (Android.Widget.ListView l, View v, int position, long id) { }
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return ListView; }
	}


	public class FragmentActivity : Android.App.Activity
	{
		FragmentManager manager;
		readonly Dictionary<int, Fragment> resultFragments = new Dictionary<int, Fragment> ();

		internal void StartActivityForResult (Fragment fragment, Intent intent, int requestCode)
		{
			// Keyed by the request code alone, so two fragments using the same code collide and
			// the later one gets the result; the Support library encodes the fragment's index into
			// the code it passes on.
			resultFragments [requestCode] = fragment;
			StartActivityForResult (intent, requestCode);
		}

		/// <summary>A result asked for by a fragment goes to that fragment.</summary>
		protected internal override void OnActivityResult (int requestCode, Android.App.Result resultCode, Intent data)
		{
			if (resultFragments.Remove (requestCode, out var fragment))
				fragment.OnActivityResult (requestCode, (int)resultCode, data);
			else
				base.OnActivityResult (requestCode, resultCode, data);
		}
		public FragmentManager SupportFragmentManager { get { return manager ?? (manager = new FragmentManager (this)); } }

		protected override void OnResume () { base.OnResume (); SupportFragmentManager.ResumeAll (); }
		protected override void OnPause () { SupportFragmentManager.PauseAll (); base.OnPause (); }

		/// <summary>Pops the Support back stack, else the platform fragments' one, else finishes, as Android does.</summary>
		public virtual void OnBackPressed ()
		{
			if (SupportFragmentManager.BackStackEntryCount > 0)
				SupportFragmentManager.PopBackStackImmediate ();
			else if (!FragmentManager.PopBackStackImmediate ())
				Finish ();
		}
	}

	public enum PopBackStackFlags { None = 0, Inclusive = 1 }

	public class FragmentManager : Java.Lang.Object
	{
		public const int PopBackStackInclusive = 1;
		readonly FragmentActivity activity;
		readonly List<Fragment> added = new List<Fragment> ();
		readonly List<BackStackRecord> backStack = new List<BackStackRecord> ();
		// Commits and pops run in the order they were asked for, on the UI thread.
		readonly List<Action> pending = new List<Action> ();

		internal FragmentManager (FragmentActivity activity) { this.activity = activity; }

		public interface IBackStackEntry
		{
			string Name { get; }
			int Id { get; }
		}

		class BackStackRecord : Java.Lang.Object, IBackStackEntry
		{
			public string Name { get; set; }
			public int Id { get; set; }
			public List<(FragmentTransaction.Op op, int container, Fragment fragment)> Done = new List<(FragmentTransaction.Op, int, Fragment)> ();
		}

		public IList<Fragment> Fragments { get { return added.ToList (); } }
		public int BackStackEntryCount { get { return backStack.Count; } }
		public IBackStackEntry GetBackStackEntryAt (int index) { return backStack [index]; }
		public event EventHandler BackStackChanged;

		public FragmentTransaction BeginTransaction () { return new FragmentTransaction (this); }
		public Fragment FindFragmentByTag (string tag) { return added.LastOrDefault (f => f.Tag == tag); }
		public Fragment FindFragmentById (int id) { return added.LastOrDefault (f => f.Id == id); }

		internal void Enqueue (FragmentTransaction transaction) { Enqueue (() => Run (transaction)); }

		void Enqueue (Action operation)
		{
			lock (pending)
				pending.Add (operation);
			new Handler ().Post (() => ExecutePendingTransactions ());
		}

		public bool ExecutePendingTransactions ()
		{
			bool any = false;
			while (true) {
				Action next;
				lock (pending) {
					if (pending.Count == 0)
						return any;
					next = pending [0];
					pending.RemoveAt (0);
				}
				next ();
				any = true;
			}
		}

		ViewGroup Container (int id) { return id == 0 ? null : activity.FindViewById (id) as ViewGroup; }

		void AddFragment (int container, Fragment fragment)
		{
			fragment.Id = container;
			added.Add (fragment);
			fragment.Attach (activity, Container (container));
		}

		void RemoveFragment (Fragment fragment)
		{
			if (added.Remove (fragment))
				fragment.Detach ();
		}

		void Run (FragmentTransaction t)
		{
			var record = t.BackStackName == null && !t.AddedToBackStack ? null : new BackStackRecord { Name = t.BackStackName, Id = backStack.Count };
			foreach (var op in t.Ops) {
				switch (op.op) {
				case FragmentTransaction.Op.Add:
					op.fragment.Tag = op.tag;
					AddFragment (op.container, op.fragment);
					record?.Done.Add ((FragmentTransaction.Op.Add, op.container, op.fragment));
					break;
				case FragmentTransaction.Op.Remove:
					RemoveFragment (op.fragment);
					record?.Done.Add ((FragmentTransaction.Op.Remove, op.fragment.Id, op.fragment));
					break;
				case FragmentTransaction.Op.Replace:
					foreach (var old in added.Where (f => f.Id == op.container && f != op.fragment).ToList ()) {
						RemoveFragment (old);
						record?.Done.Add ((FragmentTransaction.Op.Remove, op.container, old));
					}
					if (!added.Contains (op.fragment)) {
						op.fragment.Tag = op.tag;
						AddFragment (op.container, op.fragment);
						record?.Done.Add ((FragmentTransaction.Op.Add, op.container, op.fragment));
					}
					break;
				}
			}
			if (record != null) {
				backStack.Add (record);
				BackStackChanged?.Invoke (this, EventArgs.Empty);
			}
		}

		void Reverse (BackStackRecord record)
		{
			for (int i = record.Done.Count - 1; i >= 0; i--) {
				var (op, container, fragment) = record.Done [i];
				if (op == FragmentTransaction.Op.Add)
					RemoveFragment (fragment);
				else
					AddFragment (container, fragment);
			}
		}

		public void PopBackStack () { Enqueue (() => PopLast ()); }
		public void PopBackStack (string name, int flags) { Enqueue (() => PopTo (name, flags)); }
		public bool PopBackStackImmediate () { ExecutePendingTransactions (); return PopLast (); }
		public bool PopBackStackImmediate (string name, int flags) { ExecutePendingTransactions (); return PopTo (name, flags); }

		bool PopLast ()
		{
			if (backStack.Count == 0)
				return false;
			var last = backStack [backStack.Count - 1];
			backStack.RemoveAt (backStack.Count - 1);
			Reverse (last);
			BackStackChanged?.Invoke (this, EventArgs.Empty);
			return true;
		}

		/// <summary>Pops down to the entry named (flags 1: that entry too; a null name with 1: all).</summary>
		bool PopTo (string name, int flags)
		{
			int index;
			if (name == null)
				index = (flags & 1) != 0 ? 0 : backStack.Count;
			else {
				index = backStack.FindLastIndex (r => r.Name == name);
				if (index < 0)
					return false;
				if ((flags & 1) == 0)
					index++;
			}
			if (index >= backStack.Count)
				return false;
			while (backStack.Count > index) {
				var last = backStack [backStack.Count - 1];
				backStack.RemoveAt (backStack.Count - 1);
				Reverse (last);
			}
			BackStackChanged?.Invoke (this, EventArgs.Empty);
			return true;
		}

		internal void ResumeAll () { foreach (var f in added.ToList ()) f.Resume (); }
		internal void PauseAll () { foreach (var f in added.ToList ()) f.Pause (); }
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		internal enum Op { Add, Remove, Replace }
		readonly FragmentManager manager;
		internal readonly List<(Op op, int container, Fragment fragment, string tag)> Ops = new List<(Op, int, Fragment, string)> ();
		internal string BackStackName;
		internal bool AddedToBackStack;

		internal FragmentTransaction (FragmentManager manager) { this.manager = manager; }

		public FragmentTransaction Add (int containerViewId, Fragment fragment) { return Add (containerViewId, fragment, null); }
		public FragmentTransaction Add (int containerViewId, Fragment fragment, string tag) { Ops.Add ((Op.Add, containerViewId, fragment, tag)); return this; }
		public FragmentTransaction Replace (int containerViewId, Fragment fragment) { return Replace (containerViewId, fragment, null); }
		public FragmentTransaction Replace (int containerViewId, Fragment fragment, string tag) { Ops.Add ((Op.Replace, containerViewId, fragment, tag)); return this; }
		public FragmentTransaction Remove (Fragment fragment) { Ops.Add ((Op.Remove, 0, fragment, null)); return this; }
		public FragmentTransaction AddToBackStack (string name) { BackStackName = name; AddedToBackStack = true; return this; }
		/// <summary>
		/// Animations and transitions are ignored: fragments appear and disappear at once.
		/// </summary>
		public FragmentTransaction SetCustomAnimations (int enter, int exit) { return this; }
		public FragmentTransaction SetCustomAnimations (int enter, int exit, int popEnter, int popExit) { return this; }
		public FragmentTransaction SetTransition (int transit) { return this; }
		/// <summary>
		/// Always returns 0, where the Support library returns the back stack entry's id, or -1
		/// when AddToBackStack was not called. A second Commit of the same transaction runs its
		/// operations again instead of throwing, and there is no check for a committed state.
		/// </summary>
		public int Commit () { manager.Enqueue (this); return 0; }
		public int CommitAllowingStateLoss () { return Commit (); }
	}
}

namespace Android.Support.V4.App
{
	/// <summary>Builds the plain Notification that the NotificationManager stand-in keeps.</summary>
	public class NotificationCompat : Java.Lang.Object
	{
		public class Builder : Java.Lang.Object
		{
			readonly Android.App.Notification notification = new Android.App.Notification ();

			public Builder (Android.Content.Context context) { }
			/// <summary>
			/// Auto-cancel, content info and both icons are dropped, and the context is ignored;
			/// only the content intent, title and text reach the notification.
			/// </summary>
			public Builder SetAutoCancel (bool autoCancel) { return this; }
			public Builder SetContentIntent (Android.App.PendingIntent intent) { notification.ContentIntent = intent; return this; }
			public Builder SetContentTitle (string title) { notification.Title = title; return this; }
			public Builder SetContentText (string text) { notification.Text = text; return this; }
			public Builder SetContentInfo (string info) { return this; }
			public Builder SetLargeIcon (Android.Graphics.Bitmap icon) { return this; }
			public Builder SetSmallIcon (int icon) { return this; }
			/// <summary>
			/// Each call returns the same Notification instance, so later setter calls change a
			/// notification that has already been built; the Support library builds a new one each
			/// time.
			/// </summary>
			public Android.App.Notification Build () { return notification; }
		}
	}
}
