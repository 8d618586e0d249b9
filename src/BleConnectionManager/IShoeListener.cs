/*
 * Receiver of a shoe's decoded packets (BleConnectionShoe.AddListener): the accelerometer stream,
 * single-shoe data and the two parts of paired-shoe data.
 */
namespace BleConnectionManager
{
    public interface IShoeListener
    {
        void OnAccelerometerDataReceived(BleConnectionShoe connection, ShoeAccelerometer shoeAccelerometer);
        void OnSingleShoeDataReceived(BleConnectionShoe connection, ShoeSingleProcessedData shoeData);
        void OnPairedShoeDataReceived(BleConnectionShoe connection, ShoePairedShoePt1 shoeDataPt1);
        void OnPairedShoeDataReceived(BleConnectionShoe connection, ShoePairedShoePt2 shoeDataPt2);
    }
}
