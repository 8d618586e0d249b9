/*
 * A treadmill console the app drives: RealConsole over the band's link (IFitProComm), or a
 * MockConsole without equipment. Replies reach the added IConsoleCallbacks; the calls return false
 * when the console cannot take them yet (not initialized).
 */
using System;
using System.Collections.Generic;

namespace BleConnectionManager
{
	public interface IConsole
	{
		void AddConsoleCallback(IConsoleCallback callback);
		ConsoleInfo ConsoleInfo { get; }
		bool GetConsoleInfo();
		bool GetBasicInfo();
		bool GetValues(params ConsoleFieldCommand[] cmds);
		bool SetValue(ConsoleFieldCommand cmd, object val);
		bool SetValues(params Tuple<ConsoleFieldCommand, object>[] tuples);
		bool SetKph(double kph);
		bool SetGrade(double grade);
		bool SetResistance(int resistance);
		void SetBasicInfoCmds(List<ConsoleFieldCommand> cmds);
		void SetBasicInfoCmds(params ConsoleFieldCommand[] cmds);
	}
}
