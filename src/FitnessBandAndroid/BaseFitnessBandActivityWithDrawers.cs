/*
 * Adds a left navigation drawer and a right notifications drawer around the main content of the
 * base activity. Subclasses must assign drawerLayout and drawerToggle before OnPostCreate. From
 * then on, the toggle is kept in sync and receives configuration changes and home-item taps.
 * OpenRightDrawer toggles the right drawer and keeps the left one locked shut while the right one
 * is open. Screen changes go through the SetMainFragment override, which first closes both drawers
 * and then reuses a screen already held under the same type name.
 */
using FitnessBandCore;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Views.InputMethods;
using Android.Views;
using Android.OS;
using Android.Content.Res;
using Android.Content;
using Java.Util;
using Android.Graphics;
using System;
using bellalio;
using Java.IO;
using Android.Bluetooth;
using Android.App;

namespace FitnessBandAndroid
{
	public class BaseFitnessBandActivityWithDrawers : BaseFitnessBandActivity
	{
		protected DrawerLayout drawerLayout;
		protected FrameLayout drawerContent;
		protected BaseActionBarDrawerToggle drawerToggle;
		/// <summary>
		/// Must be assigned before the left drawer first opens, because OnDrawerOpened calls into
		/// it.
		/// </summary>
		protected NavDrawerScreen leftDrawerFragment;
		public NotificationsDrawerScreen rightDrawerFragment;

		protected virtual void SetupView(Bundle savedInstanceState)
		{
			
		}

		/// <summary>
		/// Sets both the activity title and the action bar title.
		/// </summary>
		public void SetTitle(string title)
		{
			this.Title = title;
			this.ActionBar.Title = title;
		}

		protected void SetDrawerFragment(Android.Support.V4.App.Fragment fragment, bool isLeftDrawer)
		{
			if(fragment != null)
				SupportFragmentManager.BeginTransaction()
					.Replace(isLeftDrawer ? Resource.Id.leftDrawer : Resource.Id.rightDrawer, fragment)
					.CommitAllowingStateLoss();
		}

		protected override void OnRestoreInstanceState(Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState(savedInstanceState);

			// The drawer fragments are recreated here so the drawer toggle keeps working when the fragment manager has been destroyed.
			this.leftDrawerFragment = new NavDrawerScreen();
			this.SetDrawerFragment(leftDrawerFragment, true);
			this.rightDrawerFragment = new NotificationsDrawerScreen();
			this.SetDrawerFragment(rightDrawerFragment, false);
		}

		public void OpenRightDrawer()
		{
			// Toggles the right drawer: closing it unlocks the left drawer, and opening it locks
			// the left drawer closed until the right drawer closes through this method.
			if(this.drawerLayout.IsDrawerOpen(GravityCompat.End))
			{
				this.drawerLayout.CloseDrawer(GravityCompat.End);
				// close
				// make sure to unlock
				drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeUnlocked, GravityCompat.Start);
			}
			else
			{
				drawerLayout.OpenDrawer(GravityCompat.End);
				// lock
				drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed, GravityCompat.Start);
			}
		}

		public void CloseLeftDrawer()
		{
			drawerLayout.CloseDrawer(GravityCompat.Start);
		}

		public override bool OnPrepareOptionsMenu(IMenu menu)
		{
			var open = drawerLayout.IsDrawerOpen(drawerContent);

			return base.OnPrepareOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// The toggle consumes the home item; every other item falls through to the base
			// activity.
			if(drawerToggle.OnOptionsItemSelected(item))
			{
				return true;
			}

			return base.OnOptionsItemSelected(item);
		}

		protected override void OnPostCreate(Bundle savedInstanceState)
		{
			base.OnPostCreate(savedInstanceState);
			// Aligns the drawer indicator with the drawer's current state, which a restore may
			// have changed; drawerToggle must already be assigned here.
			this.drawerToggle.SyncState();
		}

		public override void OnConfigurationChanged (Configuration newConfig)
		{
			base.OnConfigurationChanged (newConfig);
			this.drawerToggle.OnConfigurationChanged (newConfig);
		}

		public override void SetMainFragment(Android.Support.V4.App.Fragment fragment, bool addToBackStack = true, bool clearBackStack = false)
		{
			// Both drawers close before any screen change, even when the call ends up showing
			// nothing new.
			this.drawerLayout.CloseDrawers();

			if(clearBackStack)
			{
				try
				{
					// Any exception from popping the whole back stack is swallowed, so the new
					// screen is still shown.
					SupportFragmentManager.PopBackStack(null, (int)PopBackStackFlags.Inclusive);
				}
				catch(Exception)
				{
				}
			}

			if(fragment != null)
			{
				string fragName = fragment.GetType().Name;
				var frag = SupportFragmentManager.FindFragmentByTag(fragName);
				var transaction = SupportFragmentManager.BeginTransaction();
				if(clearBackStack)
				{
					transaction.SetCustomAnimations(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out, Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
				}

				// A screen type not yet held gets a back-stack entry only when addToBackStack is
				// set; a reused instance is never added to it again.
				if(frag == null)
				{
					// it could have been removed from the backstack
					if(addToBackStack)
						transaction.AddToBackStack(fragment.GetType().Name);
				}
				else
				{
					// The startup screen is always replaced by the new instance
					if(frag.GetType() == typeof(StartupScreen))
					{
					}
					else
					{
						// For example, asking again for the screen currently on display returns
						// here with no transaction, and the passed instance is dropped.
						if(frag.IsVisible)
						{
							return;
						}
						fragment = frag;
					}


				}

				if(SupportFragmentManager.BackStackEntryCount != 0)
				{
					transaction.AddStandardFragmentTransactionAnimations();
				}

				// The screen is tagged with its type name, which is what FindFragmentByTag above
				// looks up on the next call.
				transaction.Replace(Resource.Id.mainContent, fragment, fragName).CommitAllowingStateLoss();
			}
		}

		#region Utility
		public void LockDrawer()
		{
			drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed,GravityCompat.Start);
		}

		public void UnlockDrawer()
		{
			drawerLayout.SetDrawerLockMode(DrawerLayout.LockModeUnlocked,GravityCompat.Start);
		}
		#endregion

		/// <summary>
		/// Called from BaseActionBarDrawerToggle.OnDrawerOpened.
		/// </summary>
		public void OnDrawerOpened()
		{
			this.leftDrawerFragment.PopulateProfileInfo ();
		}
	}
}
