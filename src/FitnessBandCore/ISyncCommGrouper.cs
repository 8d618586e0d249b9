/*
 * Notified as Bluetooth communications start or fail, and exposes sync cancellation.
 */
namespace FitnessBandCore
{
	public interface ISyncCommGrouper
	{
		void OnCommunicationStarted (BluetoothCommunication comm);
		void OnCommunicationFailed (BluetoothCommunication comm);
		bool IsSyncCancelled { get; }
	}
}
