using bellalio;

namespace FitnessBandCore
{
	internal class StringDifferentFonts
	{
		internal string text;
		internal string font;
		internal CrossColor color;

		public StringDifferentFonts(string text, string font, float textSize, int color)
		{
			this.text = text;
			this.font = font;
			this.color = (CrossColor)color;
		}
	}
}
