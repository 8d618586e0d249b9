/*
 * The band link as the app holds it: the connector (scan, connect) and the communicator (the
 * requests to the band) in one. Both declare IsConnected; this is the one callers reach.
 */
namespace FitnessBandCore
{
	public interface FitnessBandConnection : FitnessBandConnector, FitnessBandCommunicator
	{
		new bool IsConnected ();
	}
}
