/*
 * Splits an outgoing message of at most 74 bytes into numbered packets of up to 20 bytes, and
 * rebuilds an incoming message from such packets. Every packet starts with a number byte and a
 * payload-size byte. A sequence opens with an info packet numbered 0xFE that gives the total
 * length and packet count; data packets follow numbered 0, 1, 2, and the last is renumbered 0xFF.
 * The splitter and merger keep separate state: sending is SetMessage followed by repeated
 * GetNextMessage, and receiving is MergeMessage per packet, then GetMergedMessage, then
 * MergerClear before the next message.
 */
using System;
using System.Collections.Generic;

namespace BleConnectionManager
{
    public class MessageSizeManager
    {
        const byte SERIAL_SIZE_MANAGER_INITIAL_MSG = 0xFE;
        const byte SERIAL_SIZE_MANAGER_MSG_CMP = 0xFF;
        const byte MANAGED_MESSAGE_SIZE = 20;   //this is the size of the bytes sent to the wearable
        const byte MSG_PAYLOAD_SIZE = (MANAGED_MESSAGE_SIZE-2);
        const int MSG_PAYLOAD_START_INDEX = 2;  //this is the index from which the payload begins
        const int MSG_NUMBER_INDEX = 0;
        const int MSG_SIZE_INDEX = 1;
        const byte INFO_MESSAGE_PAYLOAD_SIZE = 2;
        /// <summary>
        /// The info packet holds the total length in one byte and the packet count in another. A
        /// 74-byte message needs five data packets plus the info packet.
        /// </summary>
        public const int MAX_TOTAL_MSG_SIZE = 74;
                                                   //This splitter is fine tuned to packages of 20 bytes per package
                                                   //2 bytes are needed for the message count and message size 
                                                   //giving the user 18 bytes to send.  Adjust Splitter for packages
                                                   //of more than 20 bytes

        byte[] splitter_msg = null;
        /// <summary>
        /// 0xFE means the info packet is next; any other value is the number of the next data
        /// packet.
        /// </summary>
        byte splitter_count = SERIAL_SIZE_MANAGER_INITIAL_MSG; //!!!this shall not be 0
        int splitter_message_index = 0;
        byte[] merger_msg = null;
        bool merge_complete = false;
        /// <summary>
        /// Number of the last accepted packet. 0xFF means the merger is waiting for a new info
        /// packet.
        /// </summary>
        byte merge_last_msg = SERIAL_SIZE_MANAGER_MSG_CMP;
        /// <summary>
        /// Total length announced by the info packet; the merge completes when the joined payloads
        /// reach exactly this size.
        /// </summary>
        byte merge_final_sz = 0;

        public MessageSizeManager()
        {

        }

        /// <summary>
        /// Copies the message so later changes by the caller do not alter the packets, and rewinds
        /// the splitter so the next GetNextMessage returns the info packet. Null or over-74-byte
        /// input is refused with false and leaves any previous message in place.
        /// </summary>
        public bool SetMessage(byte[] msg)
        {
            if (msg == null)
            {
                return false;
            }
            if (msg.Length > MAX_TOTAL_MSG_SIZE)
            {
                return false;
            }
            splitter_msg = new byte[msg.Length];
            msg.CopyTo(splitter_msg, 0);
            splitter_message_index = 0;
            splitter_count = SERIAL_SIZE_MANAGER_INITIAL_MSG;
            return true;
        }

        /// <summary>
        /// Example for a 40-byte message: the first call returns [0xFE, 2, 40, 4]. Next come
        /// packets 0 and 1 with 18 payload bytes each, then the remaining 4 bytes under number
        /// 0xFF. Data packets are always 20 bytes long, with the unused tail of the last one left
        /// zero. Returns null before any SetMessage.
        /// </summary>
        public byte[] GetNextMessage()
        {
            byte[] msg = new byte[MANAGED_MESSAGE_SIZE];
            if (splitter_msg == null)
            {
                return null;
            }
            if (splitter_count == (SERIAL_SIZE_MANAGER_INITIAL_MSG))
            {
                // The info packet is 4 bytes: number, size 2, message length and packet count.
                msg = new byte[MSG_NUMBER_INDEX + 1 + INFO_MESSAGE_PAYLOAD_SIZE + 1]; //2 bytes of header, size of msg, num of msgs
                msg[MSG_SIZE_INDEX] = INFO_MESSAGE_PAYLOAD_SIZE;
                msg[MSG_NUMBER_INDEX] = splitter_count;
                msg[MSG_PAYLOAD_START_INDEX] = (byte)(splitter_msg.Length);
                msg[MSG_PAYLOAD_START_INDEX + 1] = GetNumberOfMessages();
                if (msg[MSG_PAYLOAD_START_INDEX + 1] == 0)
                {
                    return null;
                }
                splitter_count = 0;
                return msg;
            }
            if ((splitter_msg.Length - splitter_message_index) >= MSG_PAYLOAD_SIZE)
            {
                msg[MSG_SIZE_INDEX] = MSG_PAYLOAD_SIZE;
            }
            else
            {
                msg[MSG_SIZE_INDEX] = (byte)(splitter_msg.Length - splitter_message_index);
            }
            msg[MSG_NUMBER_INDEX] = splitter_count;
            Buffer.BlockCopy(splitter_msg, splitter_message_index, msg, MSG_PAYLOAD_START_INDEX, msg[MSG_SIZE_INDEX] );
            if (msg == null)
            {
                return null;
            }
            splitter_count++;
            splitter_message_index += msg[MSG_SIZE_INDEX];
            if (splitter_message_index >= splitter_msg.Length)
            {
                // Rewinding index and counter makes further calls resend the data packets from
                // number 0 without the info packet; only SetMessage brings the info packet back.
                splitter_message_index = 0;

                splitter_count = 0;  // for this specific project it is fine to re-set it to 0 (otherwise at maximum possible message we would have to send more that 255 packets)
                // Marks the final packet whatever its position, which is what MergeMessage uses to
                // finish.
                msg[MSG_NUMBER_INDEX] = 0xFF;
            }
            return msg;
        }

        /// <summary>
        /// Counts 18-byte payload packets, rounded up, plus one for the info packet. For 40 bytes,
        /// 40/18 = 2, the remainder 4 adds one, and the info packet makes 4. An empty message still
        /// counts one data packet, giving 2. Returns 0 when no message is set.
        /// </summary>
        public byte GetNumberOfMessages()
        {
            if (splitter_msg != null)
            {
                int num;
                if ((byte)splitter_msg.Length <= MSG_PAYLOAD_SIZE)
                {
                    num = 1;
                }
                else
                {
                    num = (splitter_msg.Length / MSG_PAYLOAD_SIZE);
                    if (((splitter_msg.Length) % MSG_PAYLOAD_SIZE) != 0)
                    {
                        num++;
                    }
                }
                //add one for the initial message
                num++;
                return (byte)num;
            }

            return 0;
        }

        /// <summary>
        /// Resets the merger to wait for an info packet. This is needed after a completed merge,
        /// since MergeMessage refuses everything while a completed message is held.
        /// </summary>
        public void MergerClear()
        {
            merger_msg = null;
            merge_complete = false;
            merge_last_msg = SERIAL_SIZE_MANAGER_MSG_CMP;
            merge_final_sz = 0;
        }

        /// <summary>
        /// Accepts packets only in order: first an info packet 0xFE, then data packets 0, 1, 2 and
        /// so on; 0xFF is accepted after the info packet or any data packet. Returns false with
        /// state unchanged for an out-of-order number, a buffer shorter than its declared size plus
        /// 2, an info packet whose size byte is not 2, or a middle data packet whose size is not
        /// exactly 18.
        /// </summary>
        public bool MergeMessage(byte[] msg)
        {
            if (merge_complete)
            {
                return false;
            }
            if (msg == null)
            {
                return false;
            }
            if (msg.Length <= 0)
            {
                return false;
            }
            // Rejects packets whose declared payload size runs past the end of the buffer, so
            // MessageConcat never reads beyond it.
            if (msg.Length < (msg[1] + MSG_PAYLOAD_START_INDEX) )   //the message buffer is within an acceptable range
            {
                return false;
            }
            if (merge_last_msg != SERIAL_SIZE_MANAGER_MSG_CMP && merge_last_msg != SERIAL_SIZE_MANAGER_INITIAL_MSG)
            {
                if (msg[0] != merge_last_msg + 1 && msg[0] != SERIAL_SIZE_MANAGER_MSG_CMP)
                {
                    return false;
                }
            }
            else if (merge_last_msg == SERIAL_SIZE_MANAGER_INITIAL_MSG)
            {
                if (msg[0] != 0 && msg[0] != SERIAL_SIZE_MANAGER_MSG_CMP)
                {
                    return false;
                }
            }
            else
            {
                if (msg[0] != SERIAL_SIZE_MANAGER_INITIAL_MSG)
                {
                    return false;
                }
            }
            // A final packet appends its payload. If the joined length differs from the announced
            // size, the merge stays incomplete, and with 0xFF recorded as last, only a new info
            // packet is accepted next.
            if (msg[0] == SERIAL_SIZE_MANAGER_MSG_CMP)   //same as -1
            {
                merger_msg = MessageConcat(merger_msg, msg);
                if (merger_msg == null)
                {
                    return false;
                }
                if (merger_msg.Length == merge_final_sz)
                {
                    merge_complete = true;
                }
            }
            else if (msg[0] == SERIAL_SIZE_MANAGER_INITIAL_MSG)     //same as -2
            {
                if (msg[1] != INFO_MESSAGE_PAYLOAD_SIZE)
                {
                    return false;
                }
                // Only the length byte is kept; the merger does not use the packet count byte.
                // Dropping earlier payloads lets a new info packet restart a merge part-way
                // through.
                merge_final_sz = msg[2];
                merger_msg = null;
            }
            else
            {
                if (msg[1] != MSG_PAYLOAD_SIZE)
                {
                    return false;
                }
                merger_msg = MessageConcat(merger_msg, msg);
                if (merger_msg == null)
                {
                    return false;
                }
            }
            merge_last_msg = msg[0];
            return true;
        }

        /// <summary>
        /// Returns the joined payload only once the announced size has been reached, and null
        /// before that.
        /// </summary>
        public byte[] GetMergedMessage()
        {
            if (merge_complete)
            {
                return merger_msg;
            }
            return null;
        }

        /// <summary>
        /// Takes the payload of msg, starting at index 2 and as long as its size byte says, and
        /// appends it to orig, always building a new array.
        /// </summary>
        private byte[] MessageConcat(byte[] orig, byte[] msg)
        {
            if (msg == null)
            {
                return null;
            }
            byte[] newVal;
            if (orig == null)
            {
                newVal = new byte[msg[MSG_SIZE_INDEX]];
                ByteHelper.MemCopy(newVal, 0, msg, MSG_PAYLOAD_START_INDEX, newVal.Length);
            }
            else
            {
                byte[] adder = new byte[msg[MSG_SIZE_INDEX]];
                ByteHelper.MemCopy(adder, 0, msg, MSG_PAYLOAD_START_INDEX, adder.Length);
                newVal = ByteHelper.ByteConcat(orig, adder);
            }
            return newVal;
        }
    }
}
