/*
 * View container contract that takes ICrossView children and exposes its position, child count and
 * integer size.
 */
namespace bellalio
{
    public interface ICrossContainer
    {
        void AddChild(ICrossView child);

		float PositionX { get; }
		
		float PositionY { get; }

        int ChildCount { get; }

        int Width { get; }

        int Height { get; }
    }
}
