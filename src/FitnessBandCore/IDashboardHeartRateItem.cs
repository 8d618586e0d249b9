// The dashboard's heart-rate row as DashboardScreen drives it; implemented by DashboardHeartRateItem.
using System;
using bellalio;

namespace FitnessBandCore
{
	public interface IDashboardHeartRateItem
	{
		Action RunWhenTapped { set; }

		void SetIcon (CrossImage iconImg);

		void ShowDividerLine (bool showDividerLine);

		void SetLatestHeartRate (int bpm);

		void SetRestingHeartRate (int bpm);
	}
}
