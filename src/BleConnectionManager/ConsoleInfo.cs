/*
 * Plain data holder for a connected fitness console: its identity, versions, the commands and
 * fields it supports, speed and grade limit pairs, and sub-devices.
 */
using System;
using System.Collections.Generic;


namespace BleConnectionManager
{
	/// <summary>
	/// Console info.
	/// </summary>
	public class ConsoleInfo
	{
		/// <summary>
		/// Creates every collection empty, so callers can add to them or query them without null
		/// checks; all other properties keep their defaults, so HasBeenInitialized starts false.
		/// </summary>
		public ConsoleInfo()
		{
			SupportedCommands = new HashSet<byte>();
			SupportedConsoleFields = new HashSet<ConsoleField>();
			SpeedGradeLimits = new List<Tuple<double, double>>();
			SubDevices = new HashSet<int>();
		}

		public bool HasBeenInitialized { get; set; }
		public HashSet<byte> SupportedCommands { get; set; }
		public HashSet<ConsoleField> SupportedConsoleFields { get; set; }
		public List<Tuple<double, double>> SpeedGradeLimits { get; set; }
		public HashSet<int> SubDevices { get; set; }
		public int ModelNumber { get; set; }
		public int PartNumber { get; set; }
		public bool IsClubUnit { get; set; }
		public byte SoftwareVersion { get; set; }
		public byte HardwareVersion { get; set; }
		public uint SerialNumber { get; set; }
		public ushort ManufactureId { get; set; }
		public byte DeviceId { get; set; }
		public string Name { get; set; }
		public string McuName { get; set; }
		public int MasterLibraryVersion { get; set; }
		public int MasterLibraryBuild { get; set; }
	}
}
