/*
 * Base class for the log-nutrition fragments hosted in LogNutritionActivity. Subclasses supply the
 * action bar button resources, title and tap handlers. The base packs these into an
 * ActionBarDelegate and hands it to the activity, together with the search-bar visibility,
 * whenever the fragment appears. It also offers a confirmation dialog that can quit the logging
 * flow, and a back-handling hook that declines by default. Activity and LogNutritionScreen both
 * use an "as" cast on the host, so they are null when the host is not a LogNutritionActivity.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using FitnessBandCore;
using Vernacular;
using bellalio;
using Android.App;
using Android.Util;
using Android.Views.InputMethods;


namespace FitnessBandAndroid
{
    public abstract class LogNutritionFragmentBase : CrossScreen
    {
        LogNutritionActivity.ActionBarDelegate _actionBarDelegate;

        protected abstract int LeftActionBarButtonResource();
        protected abstract int RightActionBarButtonResource();
        protected abstract string ActionBarTitle();
        protected abstract void OnLeftButtonTapped(object sender, EventArgs e);
        protected abstract void OnRightButtonTapped(object sender, EventArgs e);

        protected LogNutritionFragmentBase() : base()
        {
        }

        public LogNutritionActivity.ActionBarDelegate ActionBarDelegate
        {
            get
            {
                // Built on first access and then cached, so the abstract methods are read only
                // once. A title or resource a subclass returns later will not reach the action
                // bar.
                if (_actionBarDelegate == null)
                {
                    _actionBarDelegate = new LogNutritionActivity.ActionBarDelegate()
                    {
                        RightButtonResource = RightActionBarButtonResource(),
                        LeftButtonResource = LeftActionBarButtonResource(),
                        LeftButtonTapped = OnLeftButtonTapped,
                        RightButtonTapped = OnRightButtonTapped,
                        Title = ActionBarTitle()
                    };
                }
                return _actionBarDelegate;
            }
        }

        public virtual FoodSearchView.FoodSearchViewVisibility SearchViewBaseVisibility
        {
            get
            {
                // Subclasses override this to show the search bar. The category screen, for
                // example, returns PartiallyVisible.
                return FoodSearchView.FoodSearchViewVisibility.Hidden;
            }
        }

        /// <summary>
        /// Hides the base property with a typed version. It returns the same object as
        /// LogNutritionScreen.
        /// </summary>
        public new LogNutritionActivity Activity
        {
            get
            {
                return base.Activity as LogNutritionActivity;
            }
        }

        public BusinessLayer BusinessLayer
        {
            get
            {
                // Forwards to the hosting activity, so it needs the fragment to be attached to a
                // LogNutritionActivity.
                return Activity.BusinessLayer;
            }
        }

        public LogNutritionActivity LogNutritionScreen
        {
            get
            {
                return base.Activity as LogNutritionActivity;
            }
        }

        protected override void OnAppear(bool animated)
        {
            base.OnAppear(animated);
            // Runs after base.OnAppear, so the activity always gets the settings of the fragment
            // that appeared most recently.
            LogNutritionScreen.FoodSearchViewBaseVisibility = SearchViewBaseVisibility;
            LogNutritionScreen.LogNutritionActionBarDelegate = ActionBarDelegate;
        }

        protected void WarnUserBeforeExiting()
        {
            // Uses an empty title and passes a listener object as the callback that handles the
            // button press.
            ShowDialog(string.Empty, Catalog.GetString("Are you sure you want to delete the foods you have logged so far?"), new string[] { Catalog.GetString("Yes"), Catalog.GetString("No") }, GetExitLogFoodCallback);
        }

        /// <summary>
        /// Returns a new listener on every access, each bound to this fragment.
        /// </summary>
        protected object GetExitLogFoodCallback
        {
            get
            {
                return new ExitLogFoodDialogClickListener(this);
            }
        }

        #region ExitLogFoodDialogClickListener Class

        protected class ExitLogFoodDialogClickListener : Java.Lang.Object, IDialogInterfaceOnClickListener
        {
            private LogNutritionFragmentBase _logNutritionFragment;

            public ExitLogFoodDialogClickListener(LogNutritionFragmentBase logFoodScreen)
            {
                _logNutritionFragment = logFoodScreen;
            }

            public void OnClick(IDialogInterface dialog, int which)
            {
                ExitLogFoodCallback(which);
            }

            private void ExitLogFoodCallback(int pressedButtonId)
            {
                // -1 is Android's DialogInterface.BUTTON_POSITIVE. Only that button quits the
                // logging screen. Any other value does nothing.
                if (pressedButtonId == -1)
                {
                    _logNutritionFragment.LogNutritionScreen.Quit();
                }
            }
        }

        #endregion

        /// <summary>
        /// Returning true means the fragment handled the back request itself, as the category
        /// screen does when foods are already logged.
        /// </summary>
        public virtual bool HandleBackRequested()
        {
            return false;
        }
    }
}
