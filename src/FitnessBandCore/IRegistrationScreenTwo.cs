/*
 * A second registration step contract. It shows birthday, height and weight pickers, updates
 * labels keyed by PickerType, removes pickers and handles gender button presses.
 */
using System;
using bellalio;

namespace FitnessBandCore
{
	public interface IRegistrationScreenTwo
	{
		void UpdateLabel (PickerType type, string value);
		void ShowDatePicker (DateTime defaultDate);
		void ShowHeightPicker (bool isMetric, double height);
		void ShowWeightPicker (bool isMetric, double weight);
		void RemovePickers ();
		void ShowStartupProductScreen();
        void GenderButtonPressed(CrossButton button);
    }	
}
