/*
 * Reply to the settings update; it adds no members beyond its base type.
 */
namespace bellalio
{
	public class AutoWorkoutSettingsResponse : FenrevioResponse
	{

	}
}
