/*
 * The classic band's command packets. Every packet is 20 bytes and opens with a two-byte header:
 * 0x5A and the command for what the phone sends, 0xA5 and the same command for the band's reply.
 * Byte 17 marks the last packet of a reply (2) and byte 18 holds the packet's index.
 */
namespace FitnessBandCore
{
	public static class FitnessBandConsts
	{
		public const int PACKET_SIZE = 20;

		const byte SEND = 0x5A;
		const byte RETURN = 0xA5;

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

		public static readonly byte[] SEND_LINK_COMMAND = Packet (SEND, LINK_COMMAND);
		public static readonly byte[] SEND_GET_RUN_DATA = Packet (SEND, GET_RUN_DATA);
		public static readonly byte[] SEND_GET_SLEEP_DATA = Packet (SEND, GET_SLEEP_DATA);
		public static readonly byte[] SEND_GET_IN_CALORIES = Packet (SEND, GET_IN_CALORIES);
		public static readonly byte[] SEND_DELETE_DATA = Packet (SEND, DELETE_DATA);
		public static readonly byte[] CLASSIC_DFU_MODE = Packet (SEND, DFU_MODE);

		public static readonly byte[] RETURN_LINK_COMMAND = { RETURN, LINK_COMMAND };
		public static readonly byte[] RETURN_WATCH_SETTING = { RETURN, WATCH_SETTING };
		public static readonly byte[] RETURN_GET_SETTING = { RETURN, GET_SETTING };
		public static readonly byte[] RETURN_REGULATE_STRIDE = { RETURN, REGULATE_STRIDE };
		public static readonly byte[] RETURN_GET_DATA_END = { RETURN, GET_DATA_END };
		public static readonly byte[] RETURN_GET_SLEEP_NO_DATA = { RETURN, GET_SLEEP_NO_DATA };
		public static readonly byte[] RETURN_SET_IN_CALORIES = { RETURN, SET_IN_CALORIES };
		public static readonly byte[] RETURN_GET_IN_CALORIES = { RETURN, GET_IN_CALORIES };
		public static readonly byte[] RETURN_SET_VIBRATION = { RETURN, SET_VIBRATION };
		public static readonly byte[] RETURN_PUSH_MESSAGE = { RETURN, PUSH_MESSAGE };
		public static readonly byte[] RETURN_DELETE_DATA = { RETURN, DELETE_DATA };

		public static byte[] Packet (byte direction, byte command)
		{
			var packet = new byte[PACKET_SIZE];
			packet [0] = direction;
			packet [1] = command;
			return packet;
		}

		public static byte[] SendPacket (byte command)
		{
			return Packet (SEND, command);
		}
	}
}
