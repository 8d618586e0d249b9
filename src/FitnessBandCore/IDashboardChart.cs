// The dashboard's net-calories dot chart as DashboardScreen drives it; implemented by DashboardChart.
using System;

namespace FitnessBandCore
{
	public interface IDashboardChart
	{
		void SetChartDotsAnimated (int dots);

		void SetCalories (int cals);

		void SetLeftArrowOnClick (EventHandler args);

		void SetRightArrowOnClick (EventHandler args);
	}
}
