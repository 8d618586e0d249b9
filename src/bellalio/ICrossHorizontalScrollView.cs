/*
 * Horizontal scroll view contract: add views, read content and frame sizes, and move the content
 * offset, which is animated unless the caller passes false.
 */
using Android.Widget;

namespace bellalio
{
    public interface ICrossHorizontalScrollView
    {
        void AddView (ICrossView view);

        void SetContentOffset(float x, float y, bool animated = true);

        float ContentOffsetX { get; }

        float ContentOffsetY { get; }

        float ContentWidth { get; }

        float FrameWidth { get; }

        float FrameHeight { get; }
        
        void SetDelegate (object scrollDelegate);
    }
}
