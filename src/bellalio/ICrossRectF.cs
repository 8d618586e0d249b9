/*
 * Rectangle contract that is set through Init and read back through its position and size getters.
 */
namespace bellalio
{
	public interface ICrossRectF
	{
        void Init (float x, float y, float width, float height);

        float GetWidth();

        float GetHeight();

        float GetX();

        float GetY();
	}
}
