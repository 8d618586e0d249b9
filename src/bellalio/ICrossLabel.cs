/*
 * Text label contract covering text, colour, alignment, font size, line count and visibility.
 */
namespace bellalio
{
	public interface ICrossLabel
	{
        /// <summary>
        /// Write-only, so callers cannot read the background colour back.
        /// </summary>
        CrossColor BackgroundColor { set; }

		CrossColor TextColor { get; set; }

		string Text { get; set; }

        CrossLabelAlignment TextAlignment { get; set; }

		float FontSize { get; set; }

		int Lines { get; set; }

        /// <summary>
        /// Also write-only; attributed text can be set but not read.
        /// </summary>
        CrossAttributedString AttributedText { set; }

        bool Hidden { get; set; }

		void MoveFrame(float x, float y);
	}
}
