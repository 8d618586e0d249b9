/*
 * Lists three picker kinds; IRegistrationScreenTwo.UpdateLabel takes one of them alongside the
 * string value.
 */
namespace FitnessBandCore
{
	public enum PickerType
	{
		Birthday,
		Height,
		Weight
	}
}
