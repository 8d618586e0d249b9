/*
 * Platform-neutral button contract with text, colour, enabled state, a click event and one image
 * per CrossButtonState.
 */
using System;
namespace bellalio
{
    public interface ICrossButton
    {
        CrossColor BackgroundColor { get; set; }
        bool Enabled { get; set; }
        string Text { get; set; }
        event EventHandler OnClick;

        void SetImage(CrossImage img, CrossButtonState state);
    }
}
