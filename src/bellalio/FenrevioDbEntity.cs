/*
 * Contract for stored records that carry an owning user id and a flag for whether they have been
 * synced to the web.
 */
namespace bellalio
{
    public interface FenrevioDbEntity
    {
        string UserId { get; set; }
        bool SyncedToWeb { get; set; }
    }
}
