/*
 * Point contract whose coordinates are set through CreatePoint.
 */
namespace bellalio
{
    public interface ICrossPoint
    {
        void CreatePoint(float x, float y);
    }
}
