// The dot chart of the detail dashboards as the screens drive it; implemented by DotChartView.
using System.Collections.Generic;

namespace FitnessBandCore
{
	public interface IDotChartView
	{
		DotChartScrubberDelegate ScrubberDelegate { get; set; }

		void SetData (List<float> data, float maxValue, float minDots, float maxDots, bool statsScreen = false);

		void SetMainImage (string img);

		void SetSideImage (string img, List<int> indexes);

		void SetUpsideDown (bool shouldBeUpsideDown);

		void SetStartAndOffsetX (float x, float offX);

		float GetStartX ();

		float GetOffsetX ();

		void Redraw ();
	}
}
