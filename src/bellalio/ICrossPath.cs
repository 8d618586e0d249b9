/*
 * Path-building contract for moves, lines and arcs; AddArc is clockwise unless the caller passes
 * false.
 */
namespace bellalio
{
    public interface ICrossPath
    {
        void AddArc(float x, float y, float radius, float startAngle, float sweepAngle, bool clockwise = true);

        void AddLines(CrossPoint[] crossPoints);

        void AddLineToPoint(CrossPoint crossPoint);

        void MoveTo(float x, float y);
    }
}
