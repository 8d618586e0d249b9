/*
 * One console field that ConsoleWriteReadTests writes and reads back: the values it writes in turn.
 */
using BleConnectionManager;

namespace FitProTest.Treadmill
{
	public interface ITestCommand
	{
		ConsoleFieldCommand Cmd { get; set; }
		object GetDefaultValue();
		object GetValue();
		object GetNextValue();
	}
}
