// A 24/12/8-hour tab of the heart-rate dashboard as HeartRateDashboardScreen drives it; implemented
// by HeartRateDashboardTabButton.
using System;

namespace FitnessBandCore
{
	public interface IHeartRateDashboardTabButton
	{
		HeartRateChartType ChartType { get; set; }

		Action TabSelected { set; }

		void SetText (string text);

		void EnableTab ();

		void DisableTab ();
	}
}
