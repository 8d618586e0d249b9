/*
 * One segment of a label whose parts differ in font: the text, the font name, the size, the
 * colour (0xRRGGBB) with its alpha, and whether a space follows it. CrossAttributedString joins
 * a list of them into one styled string.
 */
namespace bellalio
{
	public class StringWithDifferentFonts
	{
		public string stringSegment;
		public string stringSegmentFont;
		public float stringSegmentSize;
		public bool spaceInfrontOfStringSegment;
		public int stringSegmentColor;
		public int alpha;

		public StringWithDifferentFonts(string text, string font, float textSize, bool spaceAfter, int color, int alpha)
		{
			this.stringSegment = text;
			this.stringSegmentFont = font;
			this.stringSegmentSize = textSize;
			this.spaceInfrontOfStringSegment = spaceAfter;
			this.stringSegmentColor = color;
			this.alpha = alpha;
		}
	}
}
