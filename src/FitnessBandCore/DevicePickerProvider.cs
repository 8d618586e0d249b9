/*
 * Shows a caller-supplied list of device name strings as one picker column, using each string as
 * its own title, and starts every time on the first row.
 */
using System;
using System.Collections.Generic;

namespace FitnessBandCore
{
    public class DevicePickerProvider : PickerProvider
    {
        List<String> Devices;

        public DevicePickerProvider(List<String> devices)
        {
            Devices = devices;
        }

        public override int GetComponentCount()
        {
            return 1;
        }

        public override int GetRowCount(int component)
        {
            return Devices.Count;
        }

        public override String GetTitleForRow(int component, int row)
        {
            return Devices[row];
        }

        public override int GetStartingIndexForComponent(int component)
        {
            // Fixed at row 0 whatever the list holds.
            return 0;
        }

        public override string GetFormatForComponent (int component)
        {
            return null;
        }
    }
}
