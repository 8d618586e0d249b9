/*
 * The classic band's command packets. Every packet is 20 bytes and opens with a two-byte header,
 * 0xA5 and the command, the same both ways: the band answers a command under its header (a watch
 * setting packet is echoed whole). Byte 17 marks the last packet of a reply (2) and byte 18 holds
 * the packet's index. The band's data come as packets of their own kinds (DAILY_DATA ... RUN_DATA,
 * read by Bluetooth.TranslateBluetoothData), the transfer closed by GET_DATA_END.
 */
namespace FitnessBandCore
{
	public static class FitnessBandConsts
	{
		public const int PACKET_SIZE = 20;

		const byte HEADER = 0xA5;

		public const byte LINK_COMMAND = 0x01;
		public const byte WATCH_SETTING = 0x02;
		public const byte GET_SETTING = 0x03;
		public const byte REGULATE_STRIDE = 0x04;
		public const byte GET_RUN_DATA = 0x05;
		public const byte GET_SLEEP_DATA = 0x06;
		public const byte GET_DATA_END = 0x07;
		public const byte GET_SLEEP_NO_DATA = 0x08;
		public const byte SET_IN_CALORIES = 0x09;
		public const byte GET_IN_CALORIES = 0x0A;
		public const byte SET_VIBRATION = 0x0B;
		public const byte PUSH_MESSAGE = 0x0C;
		public const byte DELETE_DATA = 0x0D;
		public const byte DFU_MODE = 0x0E;
		public const byte GET_DAILY_DATA = 0x0F;
		public const byte DAILY_DATA = 0x10;
		public const byte HOURLY_DATA = 0x11;
		public const byte SLEEP_DATA = 0x12;
		public const byte SLEEP_TYPES = 0x13;
		public const byte RUN_DATA = 0x14;

		public static readonly byte[] SEND_LINK_COMMAND = Packet (LINK_COMMAND);
		public static readonly byte[] SEND_GET_RUN_DATA = Packet (GET_RUN_DATA);
		public static readonly byte[] SEND_GET_DAILY_DATA = Packet (GET_DAILY_DATA);
		public static readonly byte[] SEND_GET_SLEEP_DATA = Packet (GET_SLEEP_DATA);
		public static readonly byte[] SEND_GET_IN_CALORIES = Packet (GET_IN_CALORIES);
		public static readonly byte[] SEND_DELETE_DATA = Packet (DELETE_DATA);
		public static readonly byte[] CLASSIC_DFU_MODE = Packet (DFU_MODE);

		public static readonly byte[] RETURN_LINK_COMMAND = { HEADER, LINK_COMMAND };
		public static readonly byte[] RETURN_WATCH_SETTING = { HEADER, WATCH_SETTING };
		public static readonly byte[] RETURN_GET_SETTING = { HEADER, GET_SETTING };
		public static readonly byte[] RETURN_REGULATE_STRIDE = { HEADER, REGULATE_STRIDE };
		public static readonly byte[] RETURN_GET_DATA_END = { HEADER, GET_DATA_END };
		public static readonly byte[] RETURN_GET_SLEEP_NO_DATA = { HEADER, GET_SLEEP_NO_DATA };
		public static readonly byte[] RETURN_SET_IN_CALORIES = { HEADER, SET_IN_CALORIES };
		public static readonly byte[] RETURN_GET_IN_CALORIES = { HEADER, GET_IN_CALORIES };
		public static readonly byte[] RETURN_SET_VIBRATION = { HEADER, SET_VIBRATION };
		public static readonly byte[] RETURN_PUSH_MESSAGE = { HEADER, PUSH_MESSAGE };
		public static readonly byte[] RETURN_DELETE_DATA = { HEADER, DELETE_DATA };

		public static byte[] Packet (byte command)
		{
			var packet = new byte[PACKET_SIZE];
			packet [0] = HEADER;
			packet [1] = command;
			return packet;
		}
	}
}
