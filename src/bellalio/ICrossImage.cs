/*
 * Image contract that reports its size through GetWidth, GetHeight and GetImageHeight.
 */
namespace bellalio
{
    public interface ICrossImage
    {
        float GetWidth();
        float GetHeight();
        float GetImageHeight();
    }
}
