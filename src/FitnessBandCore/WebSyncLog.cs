/*
 * A SQLite row that records, per user, an integer SyncTime and whether the sync was from the web.
 */
namespace FitnessBandCore {
    using SQLite;

    public class WebSyncLog
    {
        public WebSyncLog() { }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string UserId { get; set; }

        public bool SyncFromWeb { get; set; }

        public int SyncTime { get; set; }
    }
}
