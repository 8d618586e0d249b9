/*
 * Two-column duration picker in hours and minutes, where each row index is the value shown. It
 * starts at InitialHour and InitialMinute. Hours run 0–10 and minutes 0–59, and titles come from
 * localized format strings that carry the {0} placeholder themselves.
 */
using System;
using Android.Graphics;
using FitnessBandCore;

namespace FitnessBandCore
{
    public class MoveTimePickerProvider : PickerProvider
    {
        public MoveTimePickerProvider() : base() { }

        public int InitialHour { get; set; }
        public int InitialMinute { get; set; }

        public override int GetComponentCount()
        {
            return 2;
        }

        public override int GetRowCount(int component) 
        {
            switch (component) {
                case 0: // hours
                    return(11);
                case 1: // minutes
                    return(60);
                default:
                    return(0);
            }
        }

        public override String GetTitleForRow(int component, int row) 
        {
            return(String.Format(GetFormatForComponent(component), row));
        }

        public override int GetStartingIndexForComponent(int component) 
        {
            switch (component) {
                case 0:
                    // Both initial values are used directly as row indexes, so they need to lie
                    // within 0–10 and 0–59.
                    return(InitialHour);
                case 1:
                    return(InitialMinute);
                default:
                    return(0);
            }
        }

        public override String GetFormatForComponent(int component) 
        {
            switch (component) {
                case 0:
                    // The whole format, placeholder included, is the catalog key. A translation
                    // must keep {0} for the number to appear in the title.
                    return(FitnessBandCore.Vernacular.Catalog.GetString("{0} hrs", null));
                case 1:
                    return(FitnessBandCore.Vernacular.Catalog.GetString("{0} mins", null));
                default:
                    return(String.Empty);
            }
        }
    }
}
