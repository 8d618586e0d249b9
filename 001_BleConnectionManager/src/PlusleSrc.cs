/*
 * Where the console's pulse reading (Plusle) comes from. The value is the source's byte.
 */
namespace BleConnectionManager
{
	public enum PlusleSrc
	{
		None = 0,
		HandGrips = 1,
		ChestStrap = 2
	}
}
