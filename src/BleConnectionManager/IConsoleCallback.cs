/*
 * Receiver of a treadmill console's replies (IConsole.AddConsoleCallback): the console's
 * description once it is initialized, the basic workout info, and the fields read or written.
 */
using System.Collections.Generic;

namespace BleConnectionManager
{
	public interface IConsoleCallback
	{
		void OnConsoleInfoReceived(ConsoleInfo info);
		void OnBasicInfoReceived(EquipmentBasicInfo info);
		void OnInfoReceived(Dictionary<ConsoleField, object> info);
	}
}
