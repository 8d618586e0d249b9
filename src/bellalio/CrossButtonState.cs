/*
 * Button states passed to ICrossButton.SetImage to choose which state's image is set.
 */
namespace bellalio
{
    public enum CrossButtonState
    {
        Normal, 
        Highlighted
    }
}
