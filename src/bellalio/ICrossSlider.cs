/*
 * Slider contract holding a float Value within Min and Max; ValueChanged carries an argument of
 * type T.
 */
using System;

namespace bellalio
{
	public interface ICrossSlider<T>
	{
		event EventHandler<T> ValueChanged;

		float Value { get; set; }

		float Min { get; set; }

		float Max { get; set; }

		CrossImage Thumb { get; set; }

		CrossColor Color { get; set; }
	}
}
