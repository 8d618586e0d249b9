/*
 * Failures of the band link that a BleLogger is told of: the GATT connection could not be made,
 * a GATT operation (service discovery) failed, or the bond with the device was removed.
 */
namespace BleConnectionManager
{
    public enum ErrorCode
    {
        ConnectionFailure,
        GattError,
        BondRemovedFailure
    }
}
