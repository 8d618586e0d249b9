/*
 * Holds scheduled text messages, each with an hour, a minute, text and a weekday bit mask, and
 * renders them as Markdown. The seven weekday properties read and write single bits of DayMask
 * through IsDayEnabled and EnableDay. Length computes a byte count for the whole list. Markdown
 * numbers each message by its position in the list.
 */
using System;
using System.Collections.Generic;

namespace BleConnectionManager
{
    public class WearableMessages : WearableBaseData
    {
        public class Message
        {
            /// <summary>
            /// Bit 6 is Sunday, counting down to bit 0 for Saturday; the day properties never touch
            /// bit 7.
            /// </summary>
            public byte DayMask;
            public int Hour;
            public int Minute;
            public string Text;

            public bool IsEnabledSunday
            {
                get
                {
                    return IsDayEnabled(0);
                }
                set
                {
                    EnableDay(0, value);
                }
            }

            public bool IsEnabledMonday
            {
                get
                {
                    return IsDayEnabled(1);
                }
                set
                {
                    EnableDay(1, value);
                }
            }

            public bool IsEnabledTuesday
            {
                get
                {
                    return IsDayEnabled(2);
                }
                set
                {
                    EnableDay(2, value);
                }
            }

            public bool IsEnabledWednesday
            {
                get
                {
                    return IsDayEnabled(3);
                }
                set
                {
                    EnableDay(3, value);
                }
            }

            public bool IsEnabledThursday
            {
                get
                {
                    return IsDayEnabled(4);
                }
                set
                {
                    EnableDay(4, value);
                }
            }

            public bool IsEnabledFriday
            {
                get
                {
                    return IsDayEnabled(5);
                }
                set
                {
                    EnableDay(5, value);
                }
            }

            public bool IsEnabledSaturday
            {
                get
                {
                    return IsDayEnabled(6);
                }
                set
                {
                    EnableDay(6, value);
                }
            }

            private bool IsDayEnabled(int dayOfWeek)
            {
                // Shifts the day's bit down to position 0 and tests it. For example, Wednesday (3)
                // reads bit 3, so a mask of 0x08 reports true.
                return (DayMask >> (6 - dayOfWeek) & 0x01) == 1;
            }

            private void EnableDay(int dayOfWeek, bool isEnabled)
            {
                // Sunday gives 1 << 6 = 0x40, and Saturday gives 1 << 0 = 0x01.
                byte dayMask = (byte)(1 << (6 - dayOfWeek));

                if (isEnabled)
                {
                    DayMask |= dayMask;
                }
                else if (IsDayEnabled(dayOfWeek))
                {
                    // Subtraction only runs when the bit is set, so it clears just that bit
                    // without borrowing from the others. Clearing a day that is already clear
                    // leaves the mask unchanged.
                    DayMask -= dayMask;
                }
            }

            public string Markdown(int index)
            {
                // ORing in 0x80 forces eight binary digits; Substring drops that leading 1 and a
                // "0" is put back in its place. For example, mask 0x41 gives 11000001, then
                // 1000001, then "01000001".
                string dayEnabledString = "0" + Convert.ToString(DayMask | 0x80, 2).Substring(1);
                string returnString = "\n\n##### Message #" + index +
                    "\n\n* Is Enabled Sunday: " + IsEnabledSunday +
                    "\n* Is Enabled Monday: " + IsEnabledMonday +
                    "\n* Is Enabled Tuesday: " + IsEnabledTuesday +
                    "\n* Is Enabled Wednesday: " + IsEnabledWednesday +
                    "\n* Is Enabled Thursday: " + IsEnabledThursday +
                    "\n* Is Enabled Friday: " + IsEnabledFriday +
                    "\n* Is Enabled Saturday: " + IsEnabledSaturday +
                    "\n* Day Mask: " + dayEnabledString +
                    "\n* Hour: " + Hour +
                    "\n* Minute: " + Minute +
                    "\n* Text: " + Text;

                return returnString;
            }
        }

        public List<Message> Messages = new List<Message>();

        public WearableMessages()
        {

        }

        /// <summary>
        /// Each message counts 3 bytes, plus its text length, plus 2. For example, texts of 5 and
        /// 10 characters give (3+5+2)+(3+10+2) = 25.
        /// </summary>
        public int Length
        {
            get
            {
                int totalLength = 0;
                foreach(Message message in Messages)
                {
                    //Day, Hour, Minute
                    totalLength += 3;
                    // A message with null Text throws here.
                    totalLength += message.Text.Length;
                    totalLength += 2;
                }
                return totalLength;
            }
        }

        public void AddMessage(Message msg)
        {
            Messages.Add(msg);
        }

        public override string Markdown()
        {
            string resultString = "### Messages Result (" + Messages.Count + " Messages)";

            for (int count = 0; count < Messages.Count; count++)
            {
                // Message numbering starts at 0.
                resultString += Messages[count].Markdown(count);
            }

            return resultString;
        }
    }
}
