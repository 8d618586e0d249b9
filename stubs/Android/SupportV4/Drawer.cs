// Stand-in for Android.Support.V4.Widget.DrawerLayout, GravityCompat and the Support library's
// ActionBarDrawerToggle: a drawer layout holds which side's drawer is open and its lock modes,
// and tells its listener when a drawer opens or closes; the toggle opens and closes the start
// drawer when the action bar's home item is tapped.
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
	public static class GravityCompat
	{
		public const int Start = 8388611;
		public const int End = 8388613;
	}
}

namespace Android.Support.V4.Widget
{
	public class DrawerLayout : ViewGroup
	{
		public const int LockModeUnlocked = 0;
		public const int LockModeLockedClosed = 1;
		public const int LockModeLockedOpen = 2;

		readonly HashSet<int> open = new HashSet<int> ();
		readonly Dictionary<int, int> lockModes = new Dictionary<int, int> ();
		IDrawerListener listener;

		public DrawerLayout (Context context) : base (context) { }
		public DrawerLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public interface IDrawerListener
		{
			void OnDrawerClosed (Android.Views.View drawerView);
			void OnDrawerOpened (Android.Views.View drawerView);
			void OnDrawerSlide (Android.Views.View drawerView, float slideOffset);
			void OnDrawerStateChanged (int newState);
		}

		public void SetDrawerListener (IDrawerListener listener) { this.listener = listener; }
		public void SetDrawerShadow (int shadowDrawable, int gravity) { }
		public void SetDrawerLockMode (int lockMode, int edgeGravity) { lockModes [edgeGravity] = lockMode; }
		public int GetDrawerLockMode (int edgeGravity) { return lockModes.TryGetValue (edgeGravity, out var mode) ? mode : LockModeUnlocked; }
		public bool IsDrawerOpen (int drawerGravity) { return open.Contains (drawerGravity); }
		public bool IsDrawerOpen (Android.Views.View drawer) { return open.Count > 0; }

		public void OpenDrawer (int gravity)
		{
			if (open.Add (gravity))
				listener?.OnDrawerOpened (this);
		}

		public void CloseDrawer (int gravity)
		{
			if (open.Remove (gravity))
				listener?.OnDrawerClosed (this);
		}

		public void CloseDrawers ()
		{
			foreach (var gravity in new List<int> (open))
				CloseDrawer (gravity);
		}
	}
}

namespace Android.Support.V4.App
{
	public class ActionBarDrawerToggle : Java.Lang.Object, Android.Support.V4.Widget.DrawerLayout.IDrawerListener
	{
		readonly Android.Support.V4.Widget.DrawerLayout drawerLayout;

		public ActionBarDrawerToggle (Android.App.Activity activity, Android.Support.V4.Widget.DrawerLayout drawerLayout, int drawerImageRes, int openDrawerContentDescRes, int closeDrawerContentDescRes)
		{
			this.drawerLayout = drawerLayout;
		}

		public virtual void OnDrawerClosed (Android.Views.View drawerView) { }
		public virtual void OnDrawerOpened (Android.Views.View drawerView) { }
		public virtual void OnDrawerSlide (Android.Views.View drawerView, float slideOffset) { }
		public virtual void OnDrawerStateChanged (int newState) { }
		public void SyncState () { }
		public void OnConfigurationChanged (Android.Content.Res.Configuration newConfig) { }

		/// <summary>The home item opens the start drawer, or closes it when open.</summary>
		public bool OnOptionsItemSelected (IMenuItem item)
		{
			if (item == null || item.ItemId != Android.Resource.Id.Home)
				return false;
			if (drawerLayout.IsDrawerOpen (Android.Support.V4.View.GravityCompat.Start))
				drawerLayout.CloseDrawer (Android.Support.V4.View.GravityCompat.Start);
			else    // a lock holds off the user's swipe only: the home item opens a locked drawer too
				drawerLayout.OpenDrawer (Android.Support.V4.View.GravityCompat.Start);
			return true;
		}
	}
}
