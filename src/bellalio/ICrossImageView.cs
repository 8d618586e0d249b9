/*
 * Image view contract: set the image directly or from a file path, then place it by centre point
 * or frame, read its size, and show or hide it.
 */
using System.Drawing;

namespace bellalio
{
	public interface ICrossImageView
	{
        CrossImage Image { get; set; }

        void ImageFromFile(string path);

        float GetCenterX();

        float GetCenterY();

        PointF Center { get; set; }

        float GetWidth();

        float GetHeight();

        void SetFrame(CrossRectF rect);

        bool Visibility { get; set; }
	}
}
