/*
 * Presents a list of BLE devices to a picker as one column with one row per device, each titled
 * with its name and pair key, starting at the first row.
 */
using System.Collections.Generic;

namespace FitnessBandCore
{
  public class DfuDevicePickerProvider : PickerProvider
  {
    /// <summary>
    /// Stores the caller's list by reference, so later changes to that list change the rows shown.
    /// </summary>
    List<BleConnectionManager.BleDevice> Devices;

    public DfuDevicePickerProvider (List<BleConnectionManager.BleDevice> devices) {
      Devices = devices;
    }

    public override int GetComponentCount ()
    {
      return 1;
    }

    public override int GetRowCount (int component)
    {
      return Devices.Count;
    }

    public override string GetTitleForRow (int component, int row)
    {
      // The row must be between 0 and Devices.Count - 1.
      return string.Format ("Device:{0}, PairKey:{1}", Devices [row].Name, Devices [row].pairKey);
    }

    public override int GetStartingIndexForComponent (int component)
    {
      return 0;
    }

    public override string GetFormatForComponent (int component)
    {
      return null;
    }
  }
}
