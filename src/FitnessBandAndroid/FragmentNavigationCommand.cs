/*
 * Wraps a fragment type as a Command, and Execute creates that fragment and swaps it into the
 * activity's fragment container. The change goes onto the back stack, so Back returns to the
 * previous screen.
 */
using System;
using Android.Runtime;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V4.App;


using FitnessBandCore;

namespace FitnessBandAndroid
{
	public class FragmentNavigationCommand : Command
	{
		private FragmentManager Manager;
		public Type FragmentType { get; set; }

		public Context _context { get; set; }
		
		public FragmentNavigationCommand (FragmentManager manager, Type fragmentType, Context context = null)
		{
			Manager = manager;
			FragmentType = fragmentType;
			_context = context;
		}

		public override void Execute ()
		{
			// A null FragmentType leaves destinationFragment null, so Execute then does nothing.
			Fragment destinationFragment = null;
			if (FragmentType != null)
			{
				// Activator needs a public parameterless constructor; the cast throws if the type
				// is not a support Fragment.
				destinationFragment = (Fragment)Activator.CreateInstance(FragmentType);
			}
			if ( destinationFragment != null )
			{
				FragmentTransaction transaction = Manager.BeginTransaction();
				transaction.AddStandardFragmentTransactionAnimations();
				transaction.Replace(Resource.Id.fragment_container, destinationFragment);
				transaction.AddToBackStack(null);
				transaction.Commit();
			}
		}
	}
}
