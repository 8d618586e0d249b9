/*
 * Extension methods that give the support-library and the platform FragmentTransaction the same
 * four custom animations (enter, exit, pop-enter, pop-exit). Each returns the same transaction, so
 * calls can be chained.
 */
using Android.Support.V4.App;

namespace FitnessBandAndroid
{
	public static class FragmentTransactionExtensions
	{
		public static FragmentTransaction AddStandardFragmentTransactionAnimations(this FragmentTransaction transaction)
		{
			transaction.SetCustomAnimations(Resource.Animation.AnimateLayoutIn, Resource.Animation.AnimateLayoutOut, Resource.Animation.AnimateNavMenuIn, Resource.Animation.AnimateNavMenuOut);
			return transaction;
		}

		/// <summary>
		/// This is the same setup for the platform Android.App.FragmentTransaction, which is a
		/// separate type from the support-library one above.
		/// </summary>
		public static Android.App.FragmentTransaction AddStandardFragmentTransactionAnimations(this Android.App.FragmentTransaction transaction)
		{
			transaction.SetCustomAnimations(Resource.Animation.AnimateLayoutIn, Resource.Animation.AnimateLayoutOut, Resource.Animation.AnimateNavMenuIn, Resource.Animation.AnimateNavMenuOut);
			return transaction;
		}
	}
}
