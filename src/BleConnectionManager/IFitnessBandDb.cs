/*
 * The app's band store (SyncingLayer) as the band link is handed it. The band classes keep it for
 * the connection's life and call nothing on it.
 */
namespace BleConnectionManager
{
    public interface IFitnessBandDb
    {
    }
}
