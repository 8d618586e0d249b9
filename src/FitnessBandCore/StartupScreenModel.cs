/*
 * Describes onboarding screens as a list of StartupScreenDef entries and moves from one screen to
 * a later one. Each definition carries label texts, a background image, button visibility flags,
 * an optional screen type and actions. AdvanceToNextScreen builds the next screen from the shared
 * model by its index in that list.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using bellalio;

namespace FitnessBandCore
{
	public class StartupScreenDef
	{
        public string titleLabelText = string.Empty;
        public string infoLabelText = string.Empty;
        public string appendLabelText = string.Empty;
		public int backgroundImgResID;
        public CrossAttributedString attributedInfoLabelText;
        public CrossAttributedString attributedAppendLabelText;

		/// <summary>
		/// Buttons default to hidden, except the large next button, whose default is false.
		/// </summary>
		public bool smallNextBtnHidden = true;
		public bool largeNextBtnHidden;
		public bool smallBackBtnHidden = true;
		public bool largeCancelBtnHidden = true;
		public bool progressIndicatorHidden = true;
		public bool wearLocationButtonsHidden = true;
		public bool userManualBtnHidden = true;

		public bool backgroundImgFitCenter;
		public Type specialScreenType;

		/// <summary>
		/// Empty delegates let these actions be invoked without a null check.
		/// </summary>
		public Action<StartupScreen> NextBtnTapped = delegate {};
		public Action<StartupScreen> CancelBtnTapped = delegate {};
		public Action<StartupScreen> CustomSetup = delegate {};
		public Action<StartupScreen> CustomTeardown = delegate {};
	}

	public class StartupScreenModel
	{
		public List<StartupScreenDef> startupScreensDefinitions = new List<StartupScreenDef>();
		public int postIntroIndex = 0;

		public StartupScreenModel ()
		{
		}

		protected void AdvanceToNextScreen(StartupScreen screen) {
			AdvanceToNextScreen (screen, 0);
		}

		protected void AdvanceToNextScreen(StartupScreen screen, int numScreensToSkip) {
			// A screen at index 2 that skips 1 opens index 4. An index past the list end throws.
			int i = screen.MyModelIndex+1+numScreensToSkip;
			Type type = screen.MyModel.startupScreensDefinitions [i].specialScreenType;
			if (type == null) {
				type = typeof(StartupScreen);
			}
			// The type falls back to the base StartupScreen and needs a parameterless constructor.
			// The new screen is shown only when the current activity is a
			// NavigationDrawerActivity.
			StartupScreen startupScreen = Activator.CreateInstance (type) as StartupScreen;
			startupScreen.MyModel = screen.MyModel;
			startupScreen.MyModelIndex = i;
			if ( screen.Activity is FitnessBandAndroid.NavigationDrawerActivity ) {
				FitnessBandAndroid.NavigationDrawerActivity activity = screen.Activity as FitnessBandAndroid.NavigationDrawerActivity;
				activity.SetMainFragment (startupScreen, false, true); 
			}
		}
	}
}
