/*
 * The link RealConsole talks to its console over: sends one console message (ConsoleMessages' bytes) and
 * calls back with the console's reply. A null message sends nothing. BleConnectionWearable is one,
 * through the band.
 */
using System;
using System.IO;

namespace BleConnectionManager
{
	public interface IFitProComm
	{
		void sendAndReceiveMsg(MemoryStream msg, Action<MemoryStream> callback);
	}
}
