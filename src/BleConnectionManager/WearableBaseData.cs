/*
 * Base for the wearable data records: it carries exchange statistics, a log of raw packets, and
 * default Markdown renderers for subclasses to override.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BleConnectionManager
{
    public class WearableBaseData
    {
        /// <summary>
        /// One logged packet: its raw bytes and whether it was sent (true) or received.
        /// </summary>
        public class Comm
        {
            public byte[] bytes;
            public bool isSent;
            public Comm(byte[] bytes, bool isSent)
            {
                this.bytes = bytes;
                this.isSent = isSent;
            }
        }
        public double delay;
        public int numPacketsSent;
        public int numPacketsReturned;
        public List<Comm> comms = new List<Comm>();
        
        public WearableBaseData()
        {

        }

        /// <summary>
        /// Subclasses that do not override these return a fixed placeholder text.
        /// </summary>
        public virtual string Markdown()
        {
            return "needs to be implemented";
        }

        public virtual string MarkdownNoTitle()
        {
            return "needs to be implemented";
        }
    }
}
