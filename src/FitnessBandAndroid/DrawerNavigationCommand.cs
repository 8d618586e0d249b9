/*
 * Carries out a drawer menu choice by moving the app to the screen whose type it holds. Execute
 * first closes the left drawer when the context is a drawer activity, then picks one of three
 * paths. For MainActivity it swaps in a new dashboard fragment when already there, or otherwise
 * restarts MainActivity and finishes the current one. For the settings screen it unwinds pushed
 * fragments or opens the screen, and for any other type it opens that activity. Every path uses
 * _context, so with the one-argument constructor the property has to be assigned before Execute.
 */
using System;
using bellalio;
using Android.App;
using Android.Content;
using Android.Support.V4.App;

namespace FitnessBandAndroid
{
	class DrawerNavigationCommand : FitnessBandCore.Command
	{
		public DrawerNavigationCommand(Type screenType, Context context)
		{
			ScreenType = screenType;
			_context = context;
		}

		public DrawerNavigationCommand(Type screenType)
		{
			ScreenType = screenType;
		}

		public Type ScreenType
		{
			get;set;
		}

		public Context _context
		{
			get;set;
		}

		public override void Execute()
		{
			if (_context is BaseFitnessBandActivityWithDrawers)
				((BaseFitnessBandActivityWithDrawers)_context).CloseLeftDrawer();
			
			if (ScreenType != null) 
			{
				if (ScreenType == typeof(MainActivity)) 
				{
					if (_context is MainActivity)
					{
						// Already on the home activity, so no new activity is started; a fresh
						// DashboardScreen fragment is created and handed to MainActivity.
						Android.Support.V4.App.Fragment f = (Android.Support.V4.App.Fragment)Activator.CreateInstance(typeof(FitnessBandCore.DashboardScreen));
						((MainActivity)_context).SetMainFragment(f, false, true);
					}
					else
					{
						Intent nextActivity = new Intent(_context, typeof(MainActivity));
						// ClearTop makes an existing MainActivity in the task come forward with
						// the activities above it removed, and the current activity is finished
						// right after.
						nextActivity.AddFlags(ActivityFlags.ClearTop);
						_context.StartActivity (nextActivity);
						((Activity)_context).OverridePendingTransition(Resource.Animation.fade_pull_in_from_left, Resource.Animation.fade_push_out_right);
						((Activity)_context).Finish ();
					}
				}
				else if (ScreenType == typeof(SettingsScreenActivity))
				{
					// Already on the settings activity with fragments pushed: popping with a null
					// name and Inclusive empties the whole back stack, leaving the root settings
					// view.
					if (ScreenType == _context.GetType() && ((BaseFitnessBandActivityWithDrawers)_context).SupportFragmentManager.BackStackEntryCount > 0) {
						((BaseFitnessBandActivityWithDrawers)_context).SupportFragmentManager.PopBackStack(null, (int)PopBackStackFlags.Inclusive);//pop all back stacks

					}else if ( !(ScreenType == _context.GetType()) || ((BaseFitnessBandActivityWithDrawers)_context).SupportFragmentManager.BackStackEntryCount != 0){
						// Reached when the current activity is not the settings screen; if it is
						// the settings screen and its back stack is empty, nothing happens.
						Intent nextActivity = new Intent (_context, typeof(SettingsScreenActivity));
						_context.StartActivity (nextActivity);
					}
				}
				else
				{
					// Choosing the screen that is already showing does nothing.
					if( !(ScreenType == _context.GetType()) )
					{
						Intent nextActivity = new Intent (_context, ScreenType);
						_context.StartActivity (nextActivity);

						//Finish the current screen, unless it's the home screen
						if(! (_context is MainActivity))
						{
							((Activity)_context).Finish ();
						}
					}
				}
			}
		}
	}
}
