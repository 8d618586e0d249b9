// A dashboard progress row (steps, calories, sleep against the goal) as DashboardScreen drives it;
// implemented by DashboardProgressItem.
using System;
using bellalio;

namespace FitnessBandCore
{
	public interface IDashboardProgressItem
	{
		Action RunWhenTapped { set; }

		void SetIcon (CrossImage iconImg);

		void SetProgessBarColor (CrossColor barColor);

		void SetProgressPrecent (float percent);

		void SetProgressItemLabel (string itemLabel);

		void ShowDividerLine (bool setMeToThisAmazingBoolean);
	}
}
