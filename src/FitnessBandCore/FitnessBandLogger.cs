/*
 * Adapts the BLE connection manager's logger contract to the app. Plain messages go to
 * bellalio.Logger, three connection error codes map to numeric ErrorHelper codes, any other code
 * is ignored, and the tag is fixed.
 */
namespace FitnessBandCore
{
  public class FitnessBandLogger : BleConnectionManager.BleLogger
  {
    public FitnessBandLogger()
    {
    }

    public void L(string tag, string message)
    {
      bellalio.Logger.L(tag, message);
    }

    public void LogError(BleConnectionManager.ErrorCode error)
    {
      switch (error)
      {
        case BleConnectionManager.ErrorCode.ConnectionFailure:
          ErrorHelper.LogError(201);
          break;

        case BleConnectionManager.ErrorCode.GattError:
          ErrorHelper.LogError(204);
          break;

        case BleConnectionManager.ErrorCode.BondRemovedFailure:
          ErrorHelper.LogError(601);
          break;
      }
    }
    
    public string Tag
    {
      get { return "Bluetooth"; }
    }
  }
}
