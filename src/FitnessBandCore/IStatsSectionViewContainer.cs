/*
 * Exposes a read-only frame position as float X and Y coordinates.
 */
namespace FitnessBandCore
{
    public interface IStatsSectionViewContainer
	{
		float FrameX{ get; }
		float FrameY{ get; }
	}
}
