/*
 * Where the console's pulse reading (ConsolePulse) comes from. The value is the source's byte.
 */
namespace BleConnectionManager
{
	public enum ConsolePulseSource
	{
		None = 0,
		HandGrips = 1,
		ChestStrap = 2
	}
}
