/*
 * Listener interface receiving RscMeasurement updates from the Bluetooth namespace.
 */
using Bluetooth;

namespace FitnessBandCore
{
	public interface RscListener
	{
		void RscUpdate (RscMeasurement measurement);
	}
}
