/*
 * Platform-neutral 2D drawing surface: callers size against GetWidth and GetHeight, wrap
 * translations and clips between Save and Restore, and add paths that are then drawn with a
 * PathDrawingMode.
 */
namespace bellalio
{
    public interface ICrossCanvas 
    {
        float GetWidth();
        float GetHeight();
        void Clear(object rect = null);
        void FlipImage (bool x, bool y);
        void Save();

        void Restore();

        void Translate(float x, float y);

        void ClipRect(float x, float y, float width, float height);

        void DrawImage(CrossImage image, float x, float y, float width, float height);

        /// <summary>
        /// shouldClose defaults to true, so a path is closed unless the caller passes false.
        /// </summary>
        void AddPath(CrossPath path, bool shouldClose = true);

        void SetLineWidth(float width);

        void DrawPath(PathDrawingMode pathDrawingMode);

        void DrawOval(CrossRectF rect);

        void SetDrawingMode(PathDrawingMode pathDrawingMode);

        void SetCrossFillColor(CrossColor color);

        void SetStrokeColor(CrossColor color);
    }

    /// <summary>
    /// Chooses whether a path is both filled and stroked, or only stroked.
    /// </summary>
    public enum PathDrawingMode
    {
        FILL_STROKE,
        STROKE,
    }
}
