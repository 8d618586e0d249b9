/*
 * Text alignment choices read and written through ICrossLabel.TextAlignment.
 */
namespace bellalio
{
    public enum CrossLabelAlignment
    {
        Left,
        Right,
        Center,
        Justified,
        Natural,
    }
}
