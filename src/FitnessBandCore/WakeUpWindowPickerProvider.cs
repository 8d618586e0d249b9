/*
 * One-column minutes picker with rows 0–59, each row's index being the minute count shown with the
 * "{0} mins" format, starting at InitialWakeWindow.
 */
using System;
using Android.Graphics;
using FitnessBandCore;

namespace FitnessBandCore
{
    public class WakeUpWindowPickerProvider : PickerProvider
    {
        public WakeUpWindowPickerProvider() : base() { }

        public int InitialWakeWindow { get; set; }

        public override int GetComponentCount()
        {
            return 1;
        }

        public override int GetRowCount(int component) 
        {
            return(60);
        }

        public override String GetTitleForRow(int component, int row) 
        {
            return(String.Format(GetFormatForComponent(component), row));
        }

        public override int GetStartingIndexForComponent(int component) 
        {
            // Used directly as the row index, so it needs to lie within 0–59.
            return(InitialWakeWindow);
        }

        public override String GetFormatForComponent(int component) 
        {
            // Unlike the move-time picker's formats, this string is not passed through the
            // translation catalog.
            return("{0} mins");
        }
    }
}
