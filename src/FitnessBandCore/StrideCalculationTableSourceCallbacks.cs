/*
 * Stride table callbacks for provider access, progress, reload, and success, failure or
 * out-of-range outcomes.
 */
namespace FitnessBandCore
{
	public interface StrideCalculationTableSourceCallbacks
	{
		StrideCalculationListProvider GetProvider ();

		void SetStrideSuccess ();

		void ShowProgress (bool show);

		void SetStrideFailed ();

        void StrideOutOfRange(int minStride, int maxStride);

		void ReloadTable ();
	}
}
