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
		bool GetValues(params CorsolaCmd[] cmds);
		bool SetValue(CorsolaCmd cmd, object val);
		bool SetValues(params Tuple<CorsolaCmd, object>[] tuples);
		bool SetKph(double kph);
		bool SetGrade(double grade);
		bool SetResistance(int resistance);
		void SetBasicInfoCmds(List<CorsolaCmd> cmds);
		void SetBasicInfoCmds(params CorsolaCmd[] cmds);
	}
}
