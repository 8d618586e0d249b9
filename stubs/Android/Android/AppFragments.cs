// Stand-in for the platform's own fragments (Android.App.Fragment, FragmentManager and
// FragmentTransaction), beside the Support ones: Replace runs the fragment's lifecycle and puts its
// view into the container; a transaction added to the back stack is undone by PopBackStack.
using System.Collections.Generic;
using Android.OS;
using Android.Views;

namespace Android.App
{
	public class Fragment : Java.Lang.Object
	{
		public Activity Activity { get; internal set; }
		public View View { get; internal set; }
		public FragmentManager FragmentManager { get { return Activity?.FragmentManager; } }

		public virtual void OnCreate (Bundle savedInstanceState) { }
		public virtual View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
	}

	public class FragmentManager : Java.Lang.Object
	{
		readonly Activity activity;
		readonly Dictionary<int, Fragment> shown = new Dictionary<int, Fragment> ();
		readonly Stack<(int container, Fragment added, Fragment replaced)> backStack = new Stack<(int, Fragment, Fragment)> ();

		internal FragmentManager (Activity activity) { this.activity = activity; }

		public FragmentTransaction BeginTransaction () { return new FragmentTransaction (this); }

		public void PopBackStack ()
		{
			new Handler ().Post (() => {
				if (backStack.Count == 0)
					return;
				var (container, added, replaced) = backStack.Pop ();
				Show (container, replaced);
			});
		}

		internal void Replace (int container, Fragment fragment, bool addToBackStack)
		{
			shown.TryGetValue (container, out var old);
			if (addToBackStack)
				backStack.Push ((container, fragment, old));
			Show (container, fragment);
		}

		void Show (int container, Fragment fragment)
		{
			var group = activity.FindViewById (container) as ViewGroup;
			if (shown.TryGetValue (container, out var old) && old.View?.Parent is ViewGroup parent)
				parent.RemoveView (old.View);
			shown.Remove (container);
			if (fragment == null)
				return;
			shown [container] = fragment;
			if (fragment.Activity == null) {
				fragment.Activity = activity;
				fragment.OnCreate (null);
				fragment.View = fragment.OnCreateView (LayoutInflater.From (activity), group, null);
			}
			if (fragment.View != null)
				group?.AddView (fragment.View);
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager manager;
		readonly List<(int container, Fragment fragment)> replaces = new List<(int, Fragment)> ();
		bool addToBackStack;

		internal FragmentTransaction (FragmentManager manager) { this.manager = manager; }

		public FragmentTransaction Replace (int containerViewId, Fragment fragment) { replaces.Add ((containerViewId, fragment)); return this; }
		public FragmentTransaction AddToBackStack (string name) { addToBackStack = true; return this; }
		public FragmentTransaction SetCustomAnimations (int enter, int exit, int popEnter, int popExit) { return this; }

		public int Commit ()
		{
			new Handler ().Post (() => {
				foreach (var (container, fragment) in replaces)
					manager.Replace (container, fragment, addToBackStack);
			});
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
