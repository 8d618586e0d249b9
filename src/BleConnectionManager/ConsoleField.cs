/*
 * The treadmill console's fields (speed, grade, totals, mode, limits...). Each value is the field's
 * number in the console's messages and its bit in the supported-fields bitmap (ConsoleMessages has the
 * field's bytes; ConsoleInfo.SupportedConsoleFields the console's own).
 */
namespace BleConnectionManager
{
	public enum ConsoleField
	{
		Kph = 0,
		Grade = 1,
		Resistance = 2,
		Distance = 3,
		RunningTime = 4,
		Calories = 5,
		SystemMode = 6,
		Pulse = 7,
		AvgGrade = 8,
		VerticalMetersGain = 9,
		VerticalMetersNet = 10,
		SystemUnits = 11,
		Gender = 12,
		WeightKg = 13,
		WarmupTime = 14,
		WarmupDistance = 15,
		WarmupCalories = 16,
		WarmupTimeout = 17,
		CooldownTime = 18,
		CooldownDistance = 19,
		CooldownCalories = 20,
		CooldownTimeout = 21,
		MaxKph = 22,
		MaxGrade = 23,
		MinGrade = 24,
		MaxResistance = 25
	}
}
