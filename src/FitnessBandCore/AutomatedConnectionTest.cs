/*
 * Drives a connect/disconnect loop against the fitness band for benchmarking. StartTest sets a
 * flag and disconnects. The resulting disconnected message waits six seconds, logs a marker and
 * calls AutoConnect. A connected, aborted or failed message disconnects again and calls StartTest,
 * so the cycle repeats until EndTest removes the four listeners that the constructor registered.
 */
using bellalio;
using System.Threading;

using Android.Content;
using Android.Util;

namespace FitnessBandCore
{
  public class AutomatedConnectionTest 
  {
    /// <summary>
    /// Set by StartTest and cleared by the first disconnected message after it, so only one
    /// AutoConnect follows each StartTest.
    /// </summary>
    bool newTest = false;
    public AutomatedConnectionTest () 
    {
      bellalio.MessageManager.AddListener(this, OnDeviceConnected, "BLE_DEVICE_CONNECTED");
      bellalio.MessageManager.AddListener(this, OnDeviceConnectionAborted, "BLE_DEVICE_CONNECTION_ABORTED");
      bellalio.MessageManager.AddListener(this, OnDeviceConnectFailed, "BLE_DEVICE_CONNECT_FAILED");
      bellalio.MessageManager.AddListener(this, OnDeviceDisconnected, "BLE_DEVICE_DISCONNECTED");
    }

    public void StartTest()
    {
      newTest = true;
      BusinessLayer.Instance.FitnessBandConnection.DisconnectDevice ();
    }

    public void EndTest()
    {
      bellalio.MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECTED");
      bellalio.MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECTION_ABORTED");
      bellalio.MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECT_FAILED");
      bellalio.MessageManager.RemoveListener(this, "BLE_DEVICE_DISCONNECTED");
    }

    public void OnDeviceConnected(object obj)
    {
      TestFinished ();
    }

    public void OnDeviceConnectionAborted(object obj)
    {
      TestFinished ();
    }


    public void OnDeviceConnectFailed(object msg)
    {
      TestFinished ();
    }

    public void OnDeviceDisconnected(object obj)
    {
      if (newTest) 
      {
        newTest = false;
        // Blocks whichever thread delivered the disconnected message for six seconds before
        // reconnecting.
        Thread.Sleep (6000);
        bellalio.Logger.L ("BluetoothBenchmarks", "------- Starting Automated Test -------");
        BusinessLayer.Instance.FitnessBandConnection.AutoConnect ();
      }
    }

    /// <summary>
    /// Every outcome of a connection attempt ends here: the band is disconnected and StartTest
    /// disconnects it once more after setting the flag.
    /// </summary>
    void TestFinished() 
    {
      BusinessLayer.Instance.FitnessBandConnection.DisconnectDevice ();
      StartTest ();
    }
  }
}
