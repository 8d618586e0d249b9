/*
 * Holds one pulse reading from the console: where it came from, the current and average pulse, and
 * a count, with a one-line text form of all four.
 */
using Newtonsoft.Json;
using System;

namespace BleConnectionManager
{
    public class ConsolePulse
    {
        public ConsolePulse()
        {

        }
        public ConsolePulseSource Src { get; set; }
        public int Pulse { get; set; }
        public int Average { get; set; }
        public int Count { get; set; }
        public override string ToString()
        {
            return String.Format("Src={0}, Pulse={1}, Average={2}, Count={3}", Src.ToString(), Pulse, Average, Count);
        }
    }
}
