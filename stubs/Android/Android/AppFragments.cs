// Stand-in for the platform's own fragments (Android.App.Fragment, DialogFragment, ListFragment,
// FragmentManager and FragmentTransaction), beside the Support ones: a committed transaction
// (Add/Replace/Remove) runs on the UI thread, runs the fragment lifecycle and puts the fragment's
// view into its container (a container id that no view of the activity has is refused); one added to the back stack is undone by PopBackStack. A DialogFragment
// shows its dialog (Dialog.Showing) instead of a container, and dismissing one removes the other.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
	public class Fragment : Java.Lang.Object
	{
		bool resumed;

		public Fragment () { }
		public Activity Activity { get; internal set; }
		public View View { get; internal set; }
		public string Tag { get; internal set; }
		public int Id { get; internal set; }
		public Bundle Arguments { get; set; }
		public bool IsAdded { get { return Activity != null; } }
		public bool IsResumed { get { return resumed; } }
		public bool RetainInstance { get; set; }
		public bool HasOptionsMenu { get; set; }
		public FragmentManager FragmentManager { get { return Activity?.FragmentManager; } }
		/// <summary>
		/// A detached fragment falls back to Resources.Instance here, whereas Android's platform
		/// Fragment throws IllegalStateException when not attached to an activity.
		/// </summary>
		public Android.Content.Res.Resources Resources { get { return Activity?.Resources ?? Android.Content.Res.Resources.Instance; } }

		public void SetHasOptionsMenu (bool hasMenu) { HasOptionsMenu = hasMenu; }
		public string GetString (int resId) { return Resources.GetString (resId); }
		public void StartActivity (Intent intent) { Activity.StartActivity (intent); }

		public virtual void OnAttach (Activity activity) { }
		public virtual void OnCreate (Bundle savedInstanceState) { }
		public virtual View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
		public virtual void OnViewCreated (View view, Bundle savedInstanceState) { }
		public virtual void OnActivityCreated (Bundle savedInstanceState) { }
		public virtual void OnStart () { }
		public virtual void OnResume () { }
		public virtual void OnPause () { }
		public virtual void OnStop () { }
		public virtual void OnDestroyView () { }
		public virtual void OnDestroy () { }
		public virtual void OnDetach () { }
		public virtual void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater) { }
		public virtual bool OnOptionsItemSelected (IMenuItem item) { return false; }

		/// <summary>Where the fragment's view goes: its container (a dialog fragment's dialog instead).</summary>
		internal virtual void PlaceView (ViewGroup container) { container?.AddView (View); }
		internal virtual void Created () { }
		internal virtual void Started () { }
		internal virtual void Stopped () { }
		internal virtual void ViewDestroyed () { }

		/// <summary>
		/// Runs the whole lifecycle up to resumed at once, with null saved state, whatever state
		/// the activity is in; Android only brings a fragment up to its host's current state.
		/// </summary>
		internal void Attach (Activity activity, ViewGroup container)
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

		/// <summary>
		/// Pause and stop happen together here, as do start and resume in Resume; Android calls
		/// them at separate moments, following the activity.
		/// </summary>
		internal void Pause () { if (resumed) { resumed = false; OnPause (); OnStop (); Stopped (); } }
		internal void Resume () { if (!resumed && Activity != null) { OnStart (); Started (); resumed = true; OnResume (); } }
	}

	/// <summary>A fragment whose view is a list: ListAdapter fills it, a tapped row calls OnListItemClick.</summary>
	public class ListFragment : Fragment
	{
		Android.Widget.ListView list;
		public ListFragment () { }

		public Android.Widget.ListView ListView {
			get {
				if (list == null) {
					list = new Android.Widget.ListView (Activity ?? Application.Context) { Id = Android.Resource.Id.List };
					list.ItemClick += (s, e) => OnListItemClick (list, e.View, e.Position, e.Id);
				}
				return list;
			}
		}

		public Android.Widget.IListAdapter ListAdapter { get { return ListView.Adapter; } set { ListView.Adapter = value; } }
		public virtual void OnListItemClick (Android.Widget.ListView l, View v, int position, long id) { }
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return ListView; }
	}

	/// <summary>A fragment shown as a dialog: Show adds it, its dialog shows; Dismiss closes both.</summary>
	public class DialogFragment : Fragment
	{
		bool dismissed;
		public Dialog Dialog { get; private set; }
		public bool Cancelable { get; set; } = true;
		/// <summary>
		/// Not read: the fragment is always shown as a dialog, whereas Android with ShowsDialog
		/// false puts its view in a container as for a plain fragment.
		/// </summary>
		public bool ShowsDialog { get; set; } = true;

		public virtual Dialog OnCreateDialog (Bundle savedInstanceState) { return new Dialog (Activity); }
		public virtual void OnCancel (IDialogInterface dialog) { }
		public virtual void OnDismiss (IDialogInterface dialog) { Close (); }

		public virtual void Show (FragmentManager manager, string tag)
		{
			dismissed = false;
			manager.BeginTransaction ().Add (this, tag).Commit ();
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

	public class FragmentManager : Java.Lang.Object
	{
		readonly Activity activity;
		readonly List<Fragment> added = new List<Fragment> ();
		readonly List<List<(FragmentTransaction.Op op, int container, Fragment fragment)>> backStack = new List<List<(FragmentTransaction.Op, int, Fragment)>> ();

		internal FragmentManager (Activity activity) { this.activity = activity; }

		public FragmentTransaction BeginTransaction () { return new FragmentTransaction (this); }
		public Fragment FindFragmentById (int id) { return added.LastOrDefault (f => f.Id == id); }
		public Fragment FindFragmentByTag (string tag) { return added.LastOrDefault (f => f.Tag == tag); }
		public int BackStackEntryCount { get { return backStack.Count; } }

		public void PopBackStack () { new Handler ().Post (() => PopBackStackImmediate ()); }

		public bool PopBackStackImmediate ()
		{
			if (backStack.Count == 0)
				return false;
			var done = backStack [backStack.Count - 1];
			backStack.RemoveAt (backStack.Count - 1);
			for (int i = done.Count - 1; i >= 0; i--) {
				var (op, container, fragment) = done [i];
				if (op == FragmentTransaction.Op.Add)
					RemoveFragment (fragment);
				else
					AddFragment (container, fragment);
			}
			return true;
		}

		/// <summary>Into the view with the container's id (none for 0); as on Android, a container id the activity's views lack is refused.</summary>
		void AddFragment (int container, Fragment fragment)
		{
			var frame = container == 0 ? null : activity.FindViewById (container) as ViewGroup
				?? throw new Java.Lang.IllegalArgumentException ("No view found for id 0x" + container.ToString ("x") + " (" + LayoutInflater.ResourceName ("id", container) + ") for fragment " + fragment.GetType ().Name);
			fragment.Id = container;
			added.Add (fragment);
			fragment.Attach (activity, frame);
		}

		/// <summary>A fragment named in a layout: added at once into its frame, under the frame's id.</summary>
		internal void AddFromLayout (Fragment fragment, ViewGroup frame)
		{
			fragment.Id = frame.Id;
			added.Add (fragment);
			fragment.Attach (activity, frame);
		}

		void RemoveFragment (Fragment fragment)
		{
			if (added.Remove (fragment))
				fragment.Detach ();
		}

		internal void Run (FragmentTransaction t)
		{
			var done = new List<(FragmentTransaction.Op, int, Fragment)> ();
			foreach (var (op, container, fragment, tag) in t.Ops) {
				switch (op) {
				case FragmentTransaction.Op.Add:
					fragment.Tag = tag;
					AddFragment (container, fragment);
					done.Add ((FragmentTransaction.Op.Add, container, fragment));
					break;
				case FragmentTransaction.Op.Remove:
					int from = fragment.Id;
					if (added.Contains (fragment))
						done.Add ((FragmentTransaction.Op.Remove, from, fragment));
					RemoveFragment (fragment);
					break;
				case FragmentTransaction.Op.Replace:
					foreach (var old in added.Where (f => f.Id == container && f != fragment).ToList ()) {
						RemoveFragment (old);
						done.Add ((FragmentTransaction.Op.Remove, container, old));
					}
					if (!added.Contains (fragment)) {
						fragment.Tag = tag;
						AddFragment (container, fragment);
						done.Add ((FragmentTransaction.Op.Add, container, fragment));
					}
					break;
				}
			}
			if (t.AddedToBackStack)
				backStack.Add (done);
		}

		internal void ResumeAll () { foreach (var f in added.ToList ()) f.Resume (); }
		internal void PauseAll () { foreach (var f in added.ToList ()) f.Pause (); }
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		internal enum Op { Add, Remove, Replace }
		readonly FragmentManager manager;
		internal readonly List<(Op op, int container, Fragment fragment, string tag)> Ops = new List<(Op, int, Fragment, string)> ();
		internal bool AddedToBackStack;

		internal FragmentTransaction (FragmentManager manager) { this.manager = manager; }

		public FragmentTransaction Add (Fragment fragment, string tag) { return Add (0, fragment, tag); }
		public FragmentTransaction Add (int containerViewId, Fragment fragment) { return Add (containerViewId, fragment, null); }
		public FragmentTransaction Add (int containerViewId, Fragment fragment, string tag) { Ops.Add ((Op.Add, containerViewId, fragment, tag)); return this; }
		public FragmentTransaction Replace (int containerViewId, Fragment fragment) { return Replace (containerViewId, fragment, null); }
		public FragmentTransaction Replace (int containerViewId, Fragment fragment, string tag) { Ops.Add ((Op.Replace, containerViewId, fragment, tag)); return this; }
		public FragmentTransaction Remove (Fragment fragment) { Ops.Add ((Op.Remove, 0, fragment, null)); return this; }
		/// <summary>
		/// The name is dropped; Android keeps it so a pop can go back to a named entry.
		/// </summary>
		public FragmentTransaction AddToBackStack (string name) { AddedToBackStack = true; return this; }
		/// <summary>
		/// No animation runs; the arguments are ignored.
		/// </summary>
		public FragmentTransaction SetCustomAnimations (int enter, int exit, int popEnter, int popExit) { return this; }

		/// <summary>
		/// Returns 0 in every case and a second Commit runs the transaction again, whereas Android
		/// returns the back stack entry id or a negative number and throws IllegalStateException on
		/// a second commit.
		/// </summary>
		public int Commit ()
		{
			new Handler ().Post (() => manager.Run (this));
			return 0;
		}
	}
}

namespace Android.OS
{
	public enum ParcelableWriteFlags { None = 0, ReturnValue = 1 }

	public interface IParcelable
	{
		int DescribeContents ();
		void WriteToParcel (Parcel dest, ParcelableWriteFlags flags);
	}

	public interface IParcelableCreator
	{
		Java.Lang.Object CreateFromParcel (Parcel source);
		Java.Lang.Object[] NewArray (int size);
	}

	/// <summary>Values written in order and read back in the same order.</summary>
	public class Parcel : Java.Lang.Object
	{
		/// <summary>
		/// Reading past the end throws InvalidOperationException here, whereas Android's Parcel
		/// gives 0 or null past the end of its data.
		/// </summary>
		readonly Queue<object> values = new Queue<object> ();
		public void WriteString (string value) { values.Enqueue (value); }
		public void WriteInt (int value) { values.Enqueue (value); }
		public string ReadString () { return (string)values.Dequeue (); }
		public int ReadInt () { return (int)values.Dequeue (); }
	}
}

namespace Java.Interop
{
	/// <summary>Names the Java field that a static method fills (a Parcelable's CREATOR).</summary>
	[System.AttributeUsage (System.AttributeTargets.Method)]
	public sealed class ExportFieldAttribute : System.Attribute
	{
		public ExportFieldAttribute (string name) { Name = name; }
		public string Name { get; }
	}
}
