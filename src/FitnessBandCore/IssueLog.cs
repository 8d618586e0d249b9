/*
 * A SQLite row that records an Issue string against a device name, a device id and an integer
 * SyncTime, with two Issue-style string constants declared alongside.
 */
namespace FitnessBandCore {
    using SQLite;

    public class IssueLog
    {
        public const string HardReset = "HardReset";
        public const string NoLinkCommand = "NoLinkCommand";

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string DeviceName { get; set; }
        public string DeviceId { get; set; }
        public string Issue { get; set; }
        public int SyncTime { get; set; }
    }
}
