/*
 * Edits the user's goals through a ListForm that is bound to a provider chosen by
 * GoalSettingsListProvider.GetProvider. Value changes from the form are written into the provider
 * while the screen is resumed. On pause, goals are saved only if the provider reports them dirty.
 * If the user is not authenticated, the screen pops itself.
 */
using System;

using Android.Runtime;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Vernacular;

using FitnessBandCore;

namespace FitnessBandAndroid
{
	public class GoalSettingsScreen : FitnessBandFragment, ListForm.ListFormCustomInputDelegate
	{
		private GoalSettingsListProvider Provider;
		private ListForm _listForm;
		
		public GoalSettingsScreen () : base ()
		{
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate (Resource.Layout.GoalWorkoutSettings, null);
		}
		
		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			// The provider is chosen here, after the view exists, and the ListForm reads its rows
			// from it.
			Provider = GoalSettingsListProvider.GetProvider(BusinessLayer);
			_listForm = view.FindViewById<ListForm>(Resource.Id.listForm);
			_listForm.ListProvider = Provider;
			
			// Only the LinkGoalSettingsListProvider variant routes custom input through
			// ShowCustomInput below.
			if (Provider is LinkGoalSettingsListProvider) {
				_listForm.CustomInputDelegate = this;
			}
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}
		
		public override void OnResume()
		{
			base.OnResume ();
			// The handler is added here and removed in OnPause, so each resume holds one
			// subscription.
			_listForm.OnValueChangedAtRow += HandleOnValueChangedAtRow;
			
			if (!BusinessLayer.IsAuthenticated()) {
				Toaster(Catalog.GetString("You are not logged in"), false);
				FragmentManager.PopBackStack ();
			}
			Activity.SetProximaTitle (Catalog.GetString ("GOALS"), null);
		}
		
		public override void OnPause()
		{
			base.OnPause ();
			_listForm.OnValueChangedAtRow -= HandleOnValueChangedAtRow;

			// Saving is skipped when goals never loaded (null) or nothing changed, which avoids a
			// needless write.
			if (Provider.Goals != null && Provider.IsDirty())
			{
				Provider.SaveDeviceGoals();
			}
			
			((FragmentActivity)Activity).DismissKeyboardFromAllViews ();
		}

		void HandleOnValueChangedAtRow (object sender, ListForm.FormRowValueChangedEventArgs e)
		{
			Provider.SetValueAtRow (e.Section, e.Row, e.Value);
		}
		
		public void ShowCustomInput (int section, int row, Action<object> valueCallback)
		{
			// Only the cell at section 1, row 0 is handled: it is set to 0 in the provider, and 0
			// goes back to the form. For any other cell the callback is never invoked.
			if (section == 1 && row == 0) {
				Provider.SetValueAtRow (section, row, 0);
				valueCallback.Invoke (0);
			}
		}
	}
}
