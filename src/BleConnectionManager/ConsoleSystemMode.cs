/*
 * The console's system mode (ConsoleField.SystemMode): a workout goes Idle, WarmUp, Running, CoolDown,
 * Result; Pause and SafetyKeyRemoved stop it for a while. The value is the mode's byte.
 */
namespace BleConnectionManager
{
	public enum ConsoleSystemMode
	{
		Idle = 0,
		WarmUp = 1,
		Running = 2,
		CoolDown = 3,
		Pause = 4,
		Result = 5,
		SafetyKeyRemoved = 6
	}
}
