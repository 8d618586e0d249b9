// Stand-in for the band's firmware update side (its Nordic legacy DFU bootloader): told [0x01, 0x04]
// on the DFU control point (or EnterDfuMode by the classic band's part) the band restarts in DFU
// mode: it drops the link and advertises as "FitPro UD" with its pair key and the DFU service (0x1530),
// offering only that service. There it answers the control point as FirmwareUploader expects:
// start [0x01, type] + the 12-byte size block on the packet characteristic, init [0x02, 0x00] ...
// [0x02, 0x01], [0x08, n, 0] (a receipt [0x11, bytes received] every n packets), [0x03] and the
// image, validate [0x04] (the image must be the size it was told), each with [0x10, op, status];
// activate [0x05] runs the new image: the band restarts in its own mode and reports the image's
// version, the ASCII text the image opens with (up to a 0 byte). Reset [0x06] restarts it in DFU
// mode. A Silent band answers nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Android.Bluetooth
{
	public partial class SimulatedBand
	{
		const string DfuName = "FitPro UD";
		const byte DfuStart = 0x01, DfuInit = 0x02, DfuReceive = 0x03, DfuValidate = 0x04, DfuActivate = 0x05, DfuReset = 0x06,
			DfuReceiptRequest = 0x08, DfuResponse = 0x10, DfuReceipt = 0x11;
		const byte DfuSuccess = 0x01, DfuInvalidState = 0x02, DfuSizeExceeded = 0x04, DfuFailed = 0x06;

		/// <summary>The update under way while the band is in DFU mode; null in its own mode.</summary>
		class DfuState
		{
			public bool ExpectSize, Receiving, Validated;
			public int Size = -1, ReceiptEvery, Packets;
			public List<byte> Image = new List<byte> ();
		}

		DfuState dfu;

		/// <summary>Restarts the band in DFU mode: the link drops and it advertises as a DFU device.</summary>
		internal void EnterDfuMode ()
		{
			lock (sync)
				dfu = new DfuState ();
			DropLink ();
		}

		internal string AdvertisedName { get { return dfu != null ? DfuName : Name; } }

		/// <summary>Flags, the DFU service, the FitPro block with the pair key (FirmwareUpdater finds the band by it), the name.</summary>
		byte[] DfuScanRecord ()
		{
			int key = Convert.ToInt32 (PairKey, 16);
			var record = new List<byte> { 2, 0x01, 0x06, 3, 0x03, 0x30, 0x15, 10, 0xFF, 0xA5, 0x01, 0x02, 0xDD, (byte)key, (byte)(key >> 8), 0xCC, HardwareType, HardwareRevision };
			record.Add ((byte)(DfuName.Length + 1));
			record.Add (0x09);
			record.AddRange (Encoding.ASCII.GetBytes (DfuName));
			while (record.Count < 62)
				record.Add (0);
			return record.ToArray ();
		}

		static IDictionary<string, string[]> DfuServices ()
		{
			return new Dictionary<string, string[]> { { DfuService, new [] { DfuControlPoint, DfuPacket, DfuVersion } } };
		}

		/// <summary>Takes a write to the DFU characteristics; false for any other characteristic.</summary>
		bool DfuWrite (string characteristicUuid, byte[] value)
		{
			if (characteristicUuid != DfuControlPoint && characteristicUuid != DfuPacket)
				return false;
			byte[] answer = null;
			bool restart = false, activate = false;
			lock (sync) {
				DfuState state = dfu;
				if (state == null) {
					if (characteristicUuid == DfuControlPoint && value.SequenceEqual (new byte[] { DfuStart, 0x04 }))
						restart = true;
				} else if (characteristicUuid == DfuPacket) {
					answer = DfuPacketWritten (state, value);
				} else if (value.Length > 0) {
					switch (value [0]) {
					case DfuStart:
						state.ExpectSize = true;
						break;
					case DfuInit:
						if (value.Length > 1 && value [1] == 0x01)
							answer = new [] { DfuResponse, DfuInit, DfuSuccess };
						break;
					case DfuReceiptRequest:
						state.ReceiptEvery = value.Length > 2 ? Get (value, 1, 2) : 0;
						break;
					case DfuReceive:
						state.Receiving = state.Size > 0;
						state.Image.Clear ();
						state.Packets = 0;
						if (!state.Receiving)
							answer = new [] { DfuResponse, DfuReceive, DfuInvalidState };
						break;
					case DfuValidate:
						state.Validated = state.Size > 0 && state.Image.Count == state.Size;
						answer = new [] { DfuResponse, DfuValidate, state.Validated ? DfuSuccess : DfuFailed };
						break;
					case DfuActivate:
						activate = state.Validated;
						if (!activate)
							answer = new [] { DfuResponse, DfuActivate, DfuInvalidState };
						break;
					case DfuReset:
						restart = true;
						break;
					}
				}
				if (activate) {
					Firmware = Encoding.ASCII.GetString (state.Image.TakeWhile (b => b != 0).ToArray ());
					dfu = null;
				}
			}
			if (answer != null)
				DfuNotify (answer);
			if (restart)
				EnterDfuMode ();
			else if (activate)
				DropLink ();
			return true;
		}

		/// <summary>The size block after a start, the init packet, or a piece of the image.</summary>
		static byte[] DfuPacketWritten (DfuState state, byte[] value)
		{
			if (state.ExpectSize) {
				state.ExpectSize = false;
				state.Size = 0;
				for (int at = 0; at + 4 <= Math.Min (12, value.Length); at += 4)
					state.Size += Get (value, at, 4);
				return new [] { DfuResponse, DfuStart, state.Size > 0 ? DfuSuccess : DfuSizeExceeded };
			}
			if (!state.Receiving)
				return null;
			state.Image.AddRange (value);
			state.Packets++;
			if (state.Image.Count >= state.Size) {
				state.Receiving = false;
				return new [] { DfuResponse, DfuReceive, state.Image.Count == state.Size ? DfuSuccess : DfuSizeExceeded };
			}
			if (state.ReceiptEvery == 0 || state.Packets % state.ReceiptEvery != 0)
				return null;
			var receipt = new List<byte> { DfuReceipt };
			Put (receipt, state.Image.Count, 4);
			return receipt.ToArray ();
		}

		void DfuNotify (byte[] value)
		{
			BluetoothGatt gatt;
			lock (sync) {
				gatt = connected;
				if (gatt == null || Silent || !notifying.Contains (DfuControlPoint))
					return;
			}
			gatt.Notify (DfuControlPoint, value);
		}
	}
}
