/*
 * Runs a wearable firmware update from start to finish. It picks the newest firmware entry for the
 * device type from a version file, decides whether an update is needed, checks battery and app
 * version, and then announces the update through MessageManager. When DownloadLatest is called, it
 * fetches the file, switches the device into DFU mode, scans for the DFU device with the matching
 * pair key, connects, resets if needed and uploads, with bounded retries. Callbacks from the
 * downloader, uploader, scanner, connection and PulseOn monitor all return to the same object and
 * share its fields and the persisted UserPrefs flags. Axis devices may run a PulseOn stage before
 * the main firmware, and a successful update ends with a reconnect and a sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using System.Threading.Tasks;

using bellalio;
using BleConnectionManager;
using static BleConnectionManager.FirmwareDownloader;
using static BleConnectionManager.FirmwareUploader;
using Vernacular;
using System.Runtime.CompilerServices;

namespace FitnessBandCore
{
  /// <summary>
  /// Every listener interface is implemented by this one object, so the downloader, uploader,
  /// scanner, connection and PulseOn monitor all read and write the same fields below; the stage
  /// the update is in is carried by those fields plus persisted UserPrefs flags rather than by
  /// separate objects.
  /// </summary>
  public class FirmwareUpdater : IFirmwareDownloadListener, IFirmwareUpdateListener, IPulseOnStatusListener, DeviceDiscoveryCallback, DeviceConnectionCallback, IAppVersionDownloadListener, IDisposable
  {
    public delegate void DeviceUpToDateEvent();
    public delegate void FailedUpdateEvent(FinishedState state);
    public delegate void FinishedUpdateEvent();
    public delegate void UpdateProgressText(string text);
    public delegate void UpdateProgressPercent(float percent, string state);
    public delegate void OnSyncFinishedEevnt();
    public delegate void DeviceBatteryLevelTooLowEvent();
    public delegate void NoDeviceInDFUMode();

    /// <summary>
    /// Each of these delegate fields is checked for null before it is invoked, so a caller can
    /// subscribe only to the outcomes it cares about and the rest are skipped silently.
    /// </summary>
    public DeviceUpToDateEvent OnDeviceUpToDate;
    public UpdateProgressText OnUpdateProgressText;
    public UpdateProgressPercent OnUpdateProgressPercent;
    public FailedUpdateEvent OnFailedUpdate;
    public FinishedUpdateEvent OnFinishedUpdate;
    public OnSyncFinishedEevnt OnSyncFinished;
    public DeviceBatteryLevelTooLowEvent OnDeviceBatteryLevelTooLow;
    public NoDeviceInDFUMode OnNoDeviceInDFUModeFound;

    /// <summary>
    /// Static, so shared by every instance; InProgress is set by DownloadLatest and cleared by
    /// StartReconnect and by the no-update and low-battery paths, and while it is set
    /// OnFirmwareListRetrieved stops before checking for updates.
    /// </summary>
    public static bool ForceUpdate { get; set; }
    public static bool ForcePulseOnUpdate { get; set; }
    public static bool InProgress { get; set; }
    public static bool UpdatePopupShowing { get; set; }
    /// <summary>
    /// Set in OnFirmwareListRetrieved: true only when the device is not flagged as stuck in DFU
    /// mode and no device type was given at construction.
    /// </summary>
    public bool ShouldAskToUpdate { get; set; }
    /// <summary>
    /// Pseudo device type used only as a lookup key into the version file for the PulseOn firmware
    /// entry of axis devices.
    /// </summary>
    private const string AXIS_PULSEON = "AXIS_PULSEON";

    /// <summary>
    /// Passed to OnFailedUpdate and then back into GetMessage, GetTitle and Retry; Retry maps each
    /// failure to the stage to rerun, while Successful and PulseOnFinished have no Retry case and
    /// do nothing there.
    /// </summary>
    public enum FinishedState
    {
        Successful,
        DownloadFailed,
        ConnectFailed,
        UpdateFailed,
        NoDevicesFound,
        ReconnectFailed,
        ConnectForPulseOnFailed,
        PulseOnFinished
    }

    /// <summary>
    /// Only the scanner-only constructor can make this false; when false, GetMessage prefixes
    /// failure text with the note that a product stuck in update mode was found.
    /// </summary>
    private readonly bool isUserRequestedUpdate;
    /// <summary>
    /// Matched exactly against Build.Model; listed phones get a 4500 ms instead of 2000 ms scan
    /// delay and a 12500 ms instead of 5000 ms wait before reset.
    /// </summary>
    private static readonly string[] KnownProblematicModels = new[] { "SM-N910V", "Nexus 5" };
    /// <summary>
    /// Sentinel firmware version used by the scanner-only constructor; it skips the battery check,
    /// and UpdateAvailable reports an update whenever the latest version string differs from it.
    /// </summary>
    private const string MANUAL_UPDATE = "MANUAL_UPDATE";

    private string deviceFirmwareVersion;
    /// <summary>
    /// Entry for the main firmware chosen by GetLatestFirmware; null when the device type has no
    /// entry, which makes DownloadLatest report DownloadFailed.
    /// </summary>
    private File latestFirmware;
    /// <summary>
    /// Only set for axis devices; when null the PulseOn branch of UpdateAvailable is skipped.
    /// </summary>
    private File pulseOnFirmware;

    /// <summary>
    /// Each counter is compared with &lt; 2, so every failure path allows two extra attempts (three
    /// in total) before giving up; only scanRetries is reset, when a matching device is found.
    /// </summary>
    private int retries;
    private int scanRetries;
    private int pulseOnConnectRetries;
    /// <summary>
    /// Chosen in CheckPhoneModelForMagicNumberDelay before the first DFU scan; StartDfuScan waits
    /// it twice, so scanning begins about 4000 ms after the call by default or 9000 ms on listed
    /// phones.
    /// </summary>
    private int magicNumberTimeDelay = 2000; // Some phones require a longer magic number time delay, see CheckPhoneModelForMagicNumberDelay

    /// <summary>
    /// When true, the next non-PDU connection resets the device and rescans instead of uploading;
    /// it is cleared on that connection, so the following connection uploads. The wearable and
    /// service constructors leave it false.
    /// </summary>
    private bool resetDevice;
    /// <summary>
    /// Set by the UpdateComplete event and read in OnDeviceDisconnected to choose between retry,
    /// the PulseOn follow-up or success; HandlePulseOnFinished clears it so the next stage is
    /// judged on its own.
    /// </summary>
    private bool success;
    /// <summary>
    /// Together with listeningForPulseOnStatus and the UPDATING_PULSE_ON pref, this picks the
    /// (1/3), (2/3) or (3/3) suffix in GetTextToAppendToProgress.
    /// </summary>
    private bool needsPulseOn;
    private bool listeningForPulseOnStatus;

    /// <summary>
    /// Compared against each discovered device's pair key to find the band after it has restarted
    /// into DFU mode; GetPairKey guarantees it is non-empty.
    /// </summary>
    private string pairKey;
    private string deviceType;

    /// <summary>
    /// Replaced on every Connect and on each retry, so reset, upload and PulseOn monitoring always
    /// use the most recent connection.
    /// </summary>
    private BleConnectionWearable bleConnectionWearable;
    private BleScanner bleScanner;
    /// <summary>
    /// Replaced with an empty list before every scan, so onScanEnded and Connect(int) only see
    /// devices from the current scan.
    /// </summary>
    private List<BleDevice> discoveredDfuDevices;

    /// <summary>
    /// Completed by SyncStateChanged on the first non-None sync state, which ends the wait in
    /// SyncDataAsync.
    /// </summary>
    private TaskCompletionSource<bool> syncStateTcs;
    /// <summary>
    /// Created by DownloadLatest and completed by the downloader callbacks: true when the file
    /// arrived, false on error.
    /// </summary>
    private TaskCompletionSource<bool> downloadFileTcs;

    /// <summary>
    /// Only set by the service constructor; HandleFirmwareFileDownloaded uses it to switch a
    /// connected classic-style device into DFU mode.
    /// </summary>
    private FitnessBandService connection;

    // Message that we got from downloading the firmware file, converted to a non hex string depending on device type
    private byte[] dataBinary;
    // Message that we got from downloading the firmware meta file, never needs to be converted because it is always an int
    private byte[] metaDataBinary;
    // Message that we got from downloading the bootloader file, if there is one.
    private byte[] bootLoaderDataBinary;
    /// <summary>
    /// Descriptor of the downloaded file; passed to the uploader and used for the version line of
    /// the success message.
    /// </summary>
    private File downloadFile;

    /// <summary>
    /// Used when no connected wearable is available, for example to recover a band left in update
    /// mode. The pair key therefore comes from stored prefs, and a pending PulseOn stage from an
    /// earlier run keeps its progress suffixes.
    /// </summary>
    public FirmwareUpdater (BleScanner bleScanner, bool isUserRequestedUpdate, string manualUpdateDeviceType = "")
    {
      this.deviceFirmwareVersion = FirmwareUpdater.MANUAL_UPDATE;
      this.bleConnectionWearable = null;
      this.connection = null;

      this.bleScanner = bleScanner;
      this.discoveredDfuDevices = new List<BleDevice>();

      // bleConnectionWearable was set to null above, so GetPairKey falls back to the stored
      // PAIR_KEY or its placeholder.
      this.pairKey = FirmwareUpdater.GetPairKey(bleConnectionWearable);
      this.deviceType = manualUpdateDeviceType;
      this.isUserRequestedUpdate = isUserRequestedUpdate;
      this.resetDevice = true;
      if (UserPrefs.GetBool(PrefConsts.UPDATING_PULSE_ON)) {
        this.needsPulseOn = true;
      }
    }

    /// <summary>
    /// Used for a band that is connected over BLE; deviceType stays empty so
    /// OnFirmwareListRetrieved reads CONNECTED_DEVICE_TYPE and may set ShouldAskToUpdate.
    /// </summary>
    public FirmwareUpdater (BleConnectionWearable bleConnectionWearable, BleScanner bleScanner, string deviceFirmwareVersion = "")
    {
      this.deviceFirmwareVersion = deviceFirmwareVersion;
      this.bleConnectionWearable = bleConnectionWearable;
      this.connection = null;

      this.bleScanner = bleScanner;
      this.discoveredDfuDevices = new List<BleDevice>();

      // When using a bleConnectionWearable, that wearable is still connected and subscribed for notifications,
      // return that wearable's pair key to be compared against discovered devices during update. Discovered devices are not connected and thus not subscribed for notifications.
      this.pairKey = FirmwareUpdater.GetPairKey(bleConnectionWearable);
      this.deviceType = String.Empty;
      this.isUserRequestedUpdate = true;
    }

    /// <summary>
    /// Used for a band reached through FitnessBandService; HandleFirmwareFileDownloaded then sends
    /// the classic DFU-mode command over that connection.
    /// </summary>
    public FirmwareUpdater (FitnessBandService connection, BleScanner bleScanner, string deviceFirmwareVersion = "")
    {
      this.deviceFirmwareVersion = deviceFirmwareVersion;
      this.bleConnectionWearable = null;
      this.connection = connection;

      this.bleScanner = bleScanner;
      this.discoveredDfuDevices = new List<BleDevice>();

      this.pairKey = FirmwareUpdater.GetPairKey(bleConnectionWearable);
      this.deviceType = String.Empty;
      this.isUserRequestedUpdate = true;
    }

    /// <summary>
    /// Entry point once the version file arrives. It resolves the device type and firmware entries,
    /// stops if an update is already running, if nothing is newer or if the battery is low, and
    /// otherwise asks for the store app version, which continues in OnAppVersionDownloaded.
    /// </summary>
    public void OnFirmwareListRetrieved (VersionFile versionFile)
    {
      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - OnFirmwareListRetrieved");

      // Must run before deviceType is filled in below, because it tests whether a type was
      // supplied at construction.
      this.ShouldAskToUpdate = !UserPrefs.GetBool(PrefConsts.DEVICE_IN_DFU_MODE) && String.IsNullOrEmpty(this.deviceType);
      if (String.IsNullOrEmpty(this.deviceType)) {
        this.deviceType = CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE);
      }

      // Assigned before the InProgress check, so even an instance that returns early holds the
      // current firmware entry.
      latestFirmware = this.GetLatestFirmware(versionFile, deviceType);

      if (FirmwareUpdater.InProgress) {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Update in progress. Returning.");
        return;
      }
     
      // Only axis devices look up PulseOn firmware; for all other types pulseOnFirmware stays
      // null.
      if ("axis".Equals(deviceType)) {
        this.pulseOnFirmware = this.GetLatestFirmware(versionFile, FirmwareUpdater.AXIS_PULSEON);
      }

      // UpdateAvailable can persist UPDATING_PULSE_ON as a side effect, which later makes
      // DownloadLatest fetch the PulseOn file first.
      if (!UpdateAvailable()) {
        Logger.L(FitnessBandService.TAG, String.Format("FirmwareUpdater - No update available. Latest Version: {0}. Device Version: {1}", latestFirmware?.name ?? "null", this.deviceFirmwareVersion));
        FirmwareUpdater.InProgress = false;
        if (this.OnDeviceUpToDate != null) {
          this.OnDeviceUpToDate();
        }
        return;
      }

      //check battery
      var level = (SyncingLayer.Instance.FitnessBandConnection as FitnessBandService).GetBatteryLevel();

      // Threshold example: a level of 19 stops here and 20 continues; manual-update instances skip
      // the check.
      if ((level < 20) && (!this.deviceFirmwareVersion.Equals(FirmwareUpdater.MANUAL_UPDATE)))
      {
        Logger.L(FitnessBandService.TAG, string.Format("FirmwareUpdater - Device battery level was too low. Battery Level: {0}", level));
        FirmwareUpdater.InProgress = false;
        if (this.OnDeviceBatteryLevelTooLow != null)
          this.OnDeviceBatteryLevelTooLow();
        return;
      }

      Logger.L(FitnessBandService.TAG, String.Format("FirmwareUpdater - Latest Version: {0}. Device Version: {1}. ForceUpdate: {2} ForcePulseOnUpdate: {3}", latestFirmware.name, this.deviceFirmwareVersion, ForceUpdate, ForcePulseOnUpdate));
      // The result comes back through OnAppVersionDownloaded or OnErrorDownloadingVersion on this
      // object.
      new AppVersionDownloader().GetLatestAppVersion(this);
    }

    /// <summary>
    /// Checks PulseOn first, and that check needs a connected wearable to read its CSEMVersion.
    /// Main firmware is compared by string equality, not by ordering, so any difference in either
    /// direction counts; an empty device version or a latest entry without a version never counts.
    /// The force flags bypass the comparisons.
    /// </summary>
    private bool UpdateAvailable()
    {
      if (this.pulseOnFirmware != null && this.bleConnectionWearable != null) {
        if (!this.bleConnectionWearable.CSEMVersion.Equals(this.pulseOnFirmware.version) || ForcePulseOnUpdate) {
          UserPrefs.PutBool(PrefConsts.UPDATING_PULSE_ON, true);
          this.needsPulseOn = true;
          Logger.L(FitnessBandService.TAG, String.Format("FirmwareUpdater - PulseOn Update available version {0}. Current device version {1} Force Pulse On Update {2}", this.pulseOnFirmware.version, this.bleConnectionWearable.CSEMVersion, ForcePulseOnUpdate));
          return true;
        }
      }

      if (this.latestFirmware != null && !String.IsNullOrEmpty(this.latestFirmware.version) && !String.IsNullOrEmpty(this.deviceFirmwareVersion)) {
        if (!this.deviceFirmwareVersion.Equals(this.latestFirmware.version) || ForceUpdate) {
          Logger.L(FitnessBandService.TAG, String.Format("FirmwareUpdater - Firmware Update available version {0}. Current device version {1} Force Update {2}", this.latestFirmware.version, this.deviceFirmwareVersion, ForceUpdate));
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Maps the device type to its entry in the version file; the TEST_NEW_FIRMWARE pref switches
    /// to the test entries, and an unknown type returns null.
    /// </summary>
    private File GetLatestFirmware (VersionFile versionFile, string deviceType)
    {
      if (CrossPrefs.getBool(PrefConsts.TEST_NEW_FIRMWARE)) {
        return this.GetLatestTestFirmware(versionFile, deviceType);
      }

      if ("vue".Equals(deviceType)) {
        return versionFile.vueLatest;
      } else if ("link".Equals(deviceType)) {
        return versionFile.linkLatest;
      } else if ("classic".Equals(deviceType)) {
        return versionFile.classicLatest;
      } else if ("duo_round".Equals(deviceType)) {
        return versionFile.duoLatestRound;
      } else if ("duo_square".Equals(deviceType)) {
        return versionFile.duoLatestSquare;
      } else if ("axis".Equals(deviceType)) {
        return versionFile.axisLatest;
      } else if (AXIS_PULSEON.Equals(deviceType)) {
        return versionFile.axisPulseOnLatest;
      }

      return null;
    }

    /// <summary>
    /// Same mapping as GetLatestFirmware, but to the test entries of the version file.
    /// </summary>
    private File GetLatestTestFirmware (VersionFile versionFile, string deviceType)
    {
      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Testing New Firmware Enabled");

      if ("vue".Equals(deviceType)) {
        return versionFile.testVueLatest;
      } else if ("link".Equals(deviceType)) {
        return versionFile.testLinkLatest;
      } else if ("classic".Equals(deviceType)) {
        return versionFile.testClassicLatest;
      } else if ("duo_round".Equals(deviceType)) {
        return versionFile.testDuoLatestRound;
      } else if ("duo_square".Equals(deviceType)) {
        return versionFile.testDuoLatestSquare;
      } else if ("axis".Equals(deviceType)) {
        return versionFile.testAxisLatest;
      } else if (AXIS_PULSEON.Equals(deviceType)) {
        return versionFile.testAxisPulseOnLatest;
      }

      return null;
    }

    /// <summary>
    /// Classic and duo payloads are used as delivered, while every other type is converted from
    /// hex. The meta data is kept unchanged, and the bootloader is converted only when present,
    /// otherwise the earlier value stays. Completing downloadFileTcs resumes DownloadLatest, which
    /// created it before starting the download.
    /// </summary>
    public async void OnFirmwareFileDownloaded (File file, byte[] data, byte[] metaData, byte[] bootloaderData)
    {
      this.downloadFile = file;

      if ("classic".Equals(deviceType) || "duo_round".Equals(deviceType) || "duo_square".Equals(deviceType)) {
        dataBinary = data;
      } else {
        dataBinary = BinaryConverter.HexToBin(data);
      }

      metaDataBinary = metaData;

      if (bootloaderData != null) {
        bootLoaderDataBinary = BinaryConverter.HexToBin(bootloaderData);
      }

      downloadFileTcs.TrySetResult(true);
    }

    public void OnErrorDownloadingFile (string error)
    {
      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - OnErrorDownloadingFile: " + error);

      // The null check covers an error that arrives before DownloadLatest has created the
      // completion source; a false result makes DownloadLatest report DownloadFailed.
      if (downloadFileTcs != null) {
        downloadFileTcs.TrySetResult(false);
      }
    }

    /// <summary>
    /// Turns uploader stage events into localized progress text. Events not listed still send an
    /// empty text, which carries only the stage suffix.
    /// </summary>
    public void OnUpdateEvent (UpdateEvent updateEvent)
    {
      var text = String.Empty;
      switch (updateEvent) {
        case UpdateEvent.Enabling:
          Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Event: Enabling update");
          text = Catalog.GetString("Enabling update");
          break;
        case UpdateEvent.Initializing:
          Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Event: Initializing update");
          text = Catalog.GetString("Initializing update");
          break;
        case UpdateEvent.StartingTransfer:
          Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Event: Starting transfer");
          text = Catalog.GetString("Starting transfer");
          break;
        case UpdateEvent.TransferComplete:
          Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Event: Transfer complete");
          text = Catalog.GetString("Transfer complete");
          break;
        case UpdateEvent.UpdateComplete:
          // During the PulseOn stage the text says only that the transfer is complete, since more
          // stages follow; the DFU flag is cleared only when the main firmware finishes.
          string msg = UserPrefs.GetBool(PrefConsts.UPDATING_PULSE_ON) ? Catalog.GetString("Transfer complete.") : Catalog.GetString("Update complete.");
          Logger.L(FitnessBandService.TAG, String.Format("FirmwareUpdater - Event: {0}", msg));
          if (!UserPrefs.GetBool(PrefConsts.UPDATING_PULSE_ON)) {
            UserPrefs.PutBool(PrefConsts.DEVICE_IN_DFU_MODE, false);
          }
          // Marks the upload as succeeded so the disconnect that follows is treated as success
          // rather than retried.
          this.success = true;
          text = Catalog.GetString(msg);
          break;
      }

      UpdateProgress(text);
    }

    public void OnUploadProgress (float progress)
    {
      UpdateProgress(progress, Vernacular.Catalog.GetString("Transferring"));
    }

    /// <summary>
    /// Only logs the error; it sets no state and notifies no listener, so any retry or failure
    /// report comes from OnDeviceDisconnected, which still sees success as false.
    /// </summary>
    public void OnError (UpdateError updateError)
    {
      var error = String.Empty;
      switch (updateError) {
        case UpdateError.NullControlPointCharacteristic:
          error = "Either your product was not connected or dfuControlPointCharacteristic was null.";
          break;
        case UpdateError.ErrorWhileInitializing:
          error = "An error occurred while initializing the update";
          break;
        case UpdateError.ErrorWhileTransferring:
          error = "An error occurred while transferring the update file";
          break;
        case UpdateError.ErrorWhileValidating:
          error = "An error occurred while validating the transfer";
          break;
      }

      Logger.L(FitnessBandService.TAG, "FirmwareUpdater UPDATE ERROR - " + error);
    }

    /// <summary>
    /// Called when the status monitor reports that PulseOn is done. UPDATING_AFTER_PULSE_ON lets
    /// HandleFirmwareFileDownloaded enter DFU mode even if the band is not reported as connected.
    /// Clearing listeningForPulseOnStatus moves the suffix to (3/3), and DownloadLatest now fetches
    /// the main firmware because UPDATING_PULSE_ON was cleared on disconnect.
    /// </summary>
    public void OnPulseOnComplete ()
    {
      Logger.L(FitnessBandService.TAG, "FirmwareUpdater Pulse On Complete");

      UserPrefs.PutBool(PrefConsts.UPDATING_AFTER_PULSE_ON, true);
      this.listeningForPulseOnStatus = false;
      this.UpdateProgress(0, Vernacular.Catalog.GetString("Almost done"));

      //download latest
      DownloadLatest();
    }

    public void OnPulseOnProgress (int percent)
    {
      // Converts a 0-100 percent into the 0-1 fraction used elsewhere; 45 becomes 0.45.
      this.UpdateProgress((float)percent / (float)100, Vernacular.Catalog.GetString("Installing data"));
    }

    /// <summary>
    /// A failed connection is retried through a new scan while pulseOnConnectRetries is 0 or 1; the
    /// third failure, or any other error type, reports ConnectForPulseOnFailed, and Retry for that
    /// state runs HandlePulseOnFinished again.
    /// </summary>
    public void OnPulseOnError (PulseOnError errorType)
    {
      if (errorType == PulseOnError.FailedToConnect && pulseOnConnectRetries < 2) {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater pulse on error - failed to connect");
        string retryMessage = "Number of retries already: " + this.pulseOnConnectRetries + ". Retrying.";
        Logger.L(FitnessBandService.TAG, retryMessage);

        pulseOnConnectRetries++;

        HandlePulseOnFinished();
      } else {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater pulse on error - error bytes received");
        listeningForPulseOnStatus = false;
        if (this.OnFailedUpdate != null) {
          this.OnFailedUpdate(FinishedState.ConnectForPulseOnFailed);
        }
      }
    }

    /// <summary>
    /// A device with the matching pair key stops the scan early so onScanEnded can connect at once.
    /// Other devices are recorded once each, by BleDevice equality, so Connect(int) can offer them.
    /// </summary>
    public void onDeviceDiscovered (BleDevice device)
    {
      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - OnDeviceDiscovered");

      if (this.pairKey.Equals(device.pairKey)) {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Found dfu device with matching pair key");
        this.discoveredDfuDevices.Add(device);
        this.bleScanner.StopScan();
      } else if (!this.discoveredDfuDevices.Contains(device)) {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Discovered new device.");
        this.discoveredDfuDevices.Add(device);
      }
    }

    /// <summary>
    /// Connects to the first device whose key matches. Otherwise it rescans while scanRetries is 0
    /// or 1, so three empty scans in a row end with OnNoDeviceInDFUModeFound.
    /// </summary>
    public void onScanEnded ()
    {
      Logger.L(FitnessBandService.TAG, "DfuScanner - OnScanEnded");

      var device = this.discoveredDfuDevices.FirstOrDefault(d => this.pairKey.Equals(d.pairKey));
      if (device != null) {
        this.scanRetries = 0;
        Connect(device);
      } else if (scanRetries < 2) {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Found no Device in DFU Retrying scan.");
        scanRetries++;
        StartDfuScan();
      } else if (this.OnNoDeviceInDFUModeFound != null) {
        this.OnNoDeviceInDFUModeFound();
      }
    }

    /// <summary>
    /// The branch depends on the advertised name and on resetDevice. A name containing "PDU" also
    /// contains "UD", so that test has to come first, or a PulseOn device would be sent the
    /// firmware upload.
    /// </summary>
    public async void OnDeviceConnected (BleDevice device)
    {
      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - OnDeviceConnected");

      if (device.Name.ToUpper().Contains("PDU")) {
        this.listeningForPulseOnStatus = true;
        this.needsPulseOn = true;
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Start listening for Pulse On status");

        // Cleared so a later connection during this PulseOn stage does not reset the device.
        this.resetDevice = false;
        this.bleConnectionWearable.DiscoverServices();

        // Wait for discovery of services to finish or onDesriptorWrite will never be called.
        await Task.Delay(5000).ConfigureAwait(false);

        PulseOnStatusMonitor.StartListening(this.bleConnectionWearable, this);
      } else if (this.resetDevice) {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Resetting device");
        this.resetDevice = false;
        // 500 * 25 = 12500 ms on the listed phones and 5000 ms otherwise, before the reset
        // command; after the reset the device is found again by a new scan.
        var NodeResetBrake = DeviceIsKnownProblematicModel() ? 500 * 25 : 5000;
        await Task.Delay(NodeResetBrake);
        await FirmwareUploader.ResetDevice(this.bleConnectionWearable);
        StartDfuScan();
      } else if (device.Name.ToUpper().Contains("UD")) {
        await Task.Delay(3000).ConfigureAwait(false);
        // This object is passed as the uploader's listener, so OnUpdateEvent, OnUploadProgress and
        // OnError receive its events.
        FirmwareUploader.UploadToWearable(this.downloadFile, this.bleConnectionWearable, this.dataBinary, this.metaDataBinary, this.bootLoaderDataBinary, this);
      } else {
        // Reached when the name is neither a DFU nor a PulseOn name and no reset is pending, so
        // the device is not in update mode and the persisted flag is cleared.
        UserPrefs.PutBool(PrefConsts.DEVICE_IN_DFU_MODE, false);
        if (this.OnNoDeviceInDFUModeFound != null) {
          this.OnNoDeviceInDFUModeFound();
        }
      }
    }

    public void OnDeviceReadyToCommunicate (BleDevice device)
    {
    }

    /// <summary>
    /// Three outcomes. Without success, up to two retries reset the device and rescan, and then
    /// UpdateFailed is reported. After a successful PulseOn transfer the flags move to the next
    /// stage and a status scan starts. Otherwise the update is reported as finished.
    /// </summary>
    public void OnDeviceDisconnected (BleDevice device)
    {
      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - OnDeviceDisconnected");

      if (!this.success) {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Update failed, num retries so far: " + this.retries);
        if (this.retries < 2) {
          Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Retrying.");
          this.resetDevice = true;
          this.retries++;

          // A new wearable object wraps the same device with this object as its callback, and
          // resetDevice is set so the next connection resets before uploading again.
          this.bleConnectionWearable = new BleConnectionWearable(this.bleConnectionWearable.device, this, new FitnessBandLogger(), null);
          StartDfuScan();
        } else {
          Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Not retrying.");
          if (this.OnFailedUpdate != null) {
            this.OnFailedUpdate(FinishedState.UpdateFailed);
          }
        }
      } else if (UserPrefs.GetBool(PrefConsts.UPDATING_PULSE_ON)) {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Pulse on Finished");
        UserPrefs.PutBool(PrefConsts.UPDATING_PULSE_ON, false);
        UserPrefs.PutBool(PrefConsts.UPDATING_AFTER_PULSE_ON, true);

        HandlePulseOnFinished();
      } else {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Update succeeded");
        if (this.OnFinishedUpdate != null) {
          this.OnFinishedUpdate();
        }
      }
    }

    /// <summary>
    /// Any connection failure reports ConnectFailed; Retry for that state starts a new DFU scan.
    /// </summary>
    public void OnConnectionFailed (ErrorCode errorCode, string errorMessage)
    {
      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - OnConnectionFailed");
      if (this.OnFailedUpdate != null) {
        this.OnFailedUpdate(FinishedState.ConnectFailed);
      }
    }

    /// <summary>
    /// Registered by OnAppVersionDownloaded when a sync was running; both listeners are removed
    /// first so the update is announced only once.
    /// </summary>
    private void UpdateAfterSuccessfulSync (Object obj)
    {
      MessageManager.RemoveListener(this, "SYNC_SUCCESSFUL");
      MessageManager.RemoveListener(this, "SYNC_STATE_CHANGED");

      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Sync successful, start update");
      MessageManager.SendMessage("FIRMWARE_UPDATE_AVAILABLE", this);
    }

    /// <summary>
    /// A return to SyncState.None before SYNC_SUCCESSFUL means the sync ended without success, so
    /// both listeners are dropped and no update is announced; other states are ignored.
    /// </summary>
    private void CancelUpdateIfSyncFails (Object obj)
    {
      if ((SyncState)obj == SyncState.None) {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Sync finished before successful sync message. Cancel update.");
        MessageManager.RemoveListener(this, "SYNC_SUCCESSFUL");
        MessageManager.RemoveListener(this, "SYNC_STATE_CHANGED");
      }
    }

    /// <summary>
    /// Flags that the app must reconnect after the update and picks the scan delay for this phone.
    /// It then switches the device into DFU mode over BLE or over the service connection. If
    /// neither is available, as with the scanner-only constructor, no command is sent and the scan
    /// starts directly.
    /// </summary>
    private async void HandleFirmwareFileDownloaded()
    {
      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - OnFirmwareFileDownloaded");

      UserPrefs.PutBool(PrefConsts.NEEDS_TO_CONNECT_AFTER_UPDATE, true);

      CheckPhoneModelForMagicNumberDelay();

      if ((bleConnectionWearable != null) && (SyncingLayer.Instance.IsFitnessBandConnected() || UserPrefs.GetBool(PrefConsts.UPDATING_AFTER_PULSE_ON))) {
        // Cleared here so the PulseOn bypass of the connection check applies only once.
        UserPrefs.PutBool(PrefConsts.UPDATING_AFTER_PULSE_ON, false);
        UserPrefs.PutBool(PrefConsts.DEVICE_IN_DFU_MODE, true);
        UpdateProgress(Vernacular.Catalog.GetString("Putting device into update mode"));
        await BleConnectionManager.FirmwareUploader.EnableDfuMode(bleConnectionWearable).ConfigureAwait(false);
      } else if ((connection != null) && connection.IsConnected()) {
        UserPrefs.PutBool(PrefConsts.DEVICE_IN_DFU_MODE, true);
        UpdateProgress(Vernacular.Catalog.GetString("Putting device into update mode"));
        await ClassicFirmwareUploader.EnableDfuMode(connection).ConfigureAwait(false);
      }

      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Dfu mode enabled");
      StartDfuScan();
    }

    /// <summary>
    /// Reports DownloadFailed; Retry for that state calls DownloadLatest again.
    /// </summary>
    private void HandleFirmwareFileDownloadError()
    {
      if (this.OnFailedUpdate != null) {
        this.OnFailedUpdate(FinishedState.DownloadFailed);
      }
    }

    /// <summary>
    /// Marks the update as running, then downloads the PulseOn file if that stage is pending,
    /// otherwise the main firmware. It waits up to 30000 ms for the downloader callbacks and treats
    /// a timeout like a download error.
    /// </summary>
    public async void DownloadLatest ()
    {
      // Disable global updates
      FirmwareUpdater.InProgress = true;

      if (this.deviceType == "axis") {
        CrossPrefs.clearPrefForKey(FitnessBandService.BLUETOOTH_IDENTIFIER);
      }

      // Fail cleanly instead of crashing when no firmware file is available
      if (this.latestFirmware == null || (UserPrefs.GetBool(PrefConsts.UPDATING_PULSE_ON) && this.pulseOnFirmware == null)) {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Latest firmware file is null");

        if (this.OnFailedUpdate != null) {
          this.OnFailedUpdate(FinishedState.DownloadFailed);
        }
        return;
      }

      // Created before DownloadFile so the callbacks always find a fresh completion source, even
      // if one fires before the await.
      this.downloadFileTcs = new TaskCompletionSource<bool>();

      var downloadingPulseOnFile = UserPrefs.GetBool(PrefConsts.UPDATING_PULSE_ON);
      if (downloadingPulseOnFile) {
        Logger.L(FitnessBandService.TAG, "Downloading PulseOn");
        new FirmwareDownloader().DownloadFile(this.pulseOnFirmware, this);
      } else {
        Logger.L(FitnessBandService.TAG, "Downloading Firmware");
        new FirmwareDownloader().DownloadFile(this.latestFirmware, this);
      }
      try {
        var fileSuccess = await this.downloadFileTcs.Task.TimeoutAfter(30000);
        if (fileSuccess) {
          HandleFirmwareFileDownloaded();
        } else {
          HandleFirmwareFileDownloadError();
        }
      } catch (TimeoutException ex) {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Downloading file timed out!");
        HandleFirmwareFileDownloadError();
      }
      
    }

    /// <summary>
    /// Detaches the old wearable's callbacks so its events stop reaching this object, waits, drops
    /// the service connection and clears the device list. It then scans 10 s for DFU services. The
    /// forced StopScan after 10 s applies to runs where onScanEnded never arrives.
    /// </summary>
    public async void StartDfuScan ()
    {
      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - StartDfuScan");
      if (bleConnectionWearable != null) {
        bleConnectionWearable.RemoveDeviceConnectionCallback(this);
      }
      await Task.Delay(this.magicNumberTimeDelay).ConfigureAwait(false);

      // Disconnect from fitness service, knowing this will stop sync when this is called in Sync
      SyncingLayer.Instance.FitnessBandConnection.DisconnectDevice();

      // Replaced so onScanEnded and Connect(int) only consider devices seen in this scan.
      this.discoveredDfuDevices = new List<BleDevice>();
      await Task.Delay(this.magicNumberTimeDelay).ConfigureAwait(false);

      UpdateProgress(Catalog.GetString("Scanning"));
      bleScanner.Whitelist_Clear();
      bleScanner.Whitelist_Add_UUID("00001533-1412-efde-1523-785feabcd123"); // DFU_SERVICE_UUID_COMO
      bleScanner.Whitelist_Add_UUID("00001530-1212-efde-1523-785feabcd123"); // DFU_SERVICE_UUID_AXIS

      // Results arrive in onDeviceDiscovered and onScanEnded on this object.
      bleScanner.Scan(10 /*s*/, this);
      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - ScanStarted");

      await Task.Delay(10000).ConfigureAwait(false);

      // Sometimes the DFU device will never be discovered, in that case the delay above will exceed the maximum scanning time and onScanEnded will never
      // be called. This makes sure that we stop the scan in that case.
      bleScanner.StopScan();
    }

    /// <summary>
    /// The index refers to the current scan's list, which is replaced at every scan; an index out
    /// of range throws.
    /// </summary>
    public void Connect (int deviceIndex)
    {
      Connect(discoveredDfuDevices[deviceIndex]);
    }

    /// <summary>
    /// A new wearable object with this as callback replaces the previous one, so OnDeviceConnected
    /// and later uploads use this connection.
    /// </summary>
    public void Connect (BleDevice device)
    {
      UpdateProgress(Catalog.GetString("Connecting"));

      bleConnectionWearable = new BleConnectionWearable(device, this, new FitnessBandLogger(), null);
      bleConnectionWearable.Connect();
    }

    /// <summary>
    /// Order of preference: the wearable's own device key, then the stored PAIR_KEY, then a fixed
    /// non-empty text. The result is never null or empty, so the Equals calls during scanning
    /// always have a value to compare.
    /// </summary>
    private static string GetPairKey (BleConnectionWearable wearable)
    {
      var key = string.Empty;
      if (wearable != null) {
        key = wearable.device.pairKey;
      } 
      if (string.IsNullOrEmpty(key)) {
        key = CrossPrefs.getString(PrefConsts.PAIR_KEY);
      }
      if (string.IsNullOrEmpty(key)) {
        key = "anything it doesnt really matter we just don't want it to match null/empty pair keys on discovered devices";
      }

      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Pair key: " + key);
      return key;
    }

    /// <summary>
    /// Successful returns GetSuccessfulMessage with no prefix or footer. Other states get the
    /// optional stuck-device prefix, their reason and the Advanced Settings footer; PulseOnFinished
    /// has no case and gets only prefix and footer. Example: a user-requested DownloadFailed yields
    /// the download sentence followed by the footer.
    /// </summary>
    public string GetMessage (FinishedState state)
    {
      var message = this.isUserRequestedUpdate ? string.Empty : Catalog.GetString("We detected that you have a product stuck in update mode and attempted to update it.\n\n");

      switch (state) {
        case FinishedState.Successful:
          return this.GetSuccessfulMessage();
        case FinishedState.DownloadFailed:
          message += Catalog.GetString("Failed to download new version.");
          break;
        case FinishedState.ConnectFailed:
          message += Catalog.GetString("Failed to connect to product.");
          break;
        case FinishedState.ConnectForPulseOnFailed:
          message += Catalog.GetString("Failed to connect to product.");
          break;
        case FinishedState.UpdateFailed:
          message += Catalog.GetString("Failed to update. Please wait 5 minutes and try again. Do not uninstall your app.");
          break;
        case FinishedState.NoDevicesFound:
          message += Catalog.GetString("Found no product in update mode. Please return to the Dashboard and sync your product.");
          break;
        case FinishedState.ReconnectFailed:
          message += Catalog.GetString("Your product was succesfully updated, but we could not connect to your product. Try again or go to the Dashboard to sync your product.");
          break;
      }

      message += Catalog.GetString("\n\nYou can go into Advanced Settings at any time to update or scan for your product in update mode.");
      return message;
    }

    /// <summary>
    /// Every declared state has a title, so the empty string is returned only for values outside
    /// the enum; axis success is titled as finishing because the band still needs time.
    /// </summary>
    public string GetTitle (FinishedState state)
    {
      switch (state) {
        case FinishedState.Successful:
          return "axis".Equals(deviceType) ? Catalog.GetString("Update Finishing") : Catalog.GetString("Update Successful");
        case FinishedState.DownloadFailed:
        case FinishedState.ConnectFailed:
        case FinishedState.UpdateFailed:
        case FinishedState.NoDevicesFound:
        case FinishedState.ConnectForPulseOnFailed:
          return Catalog.GetString("Update Failed");
        case FinishedState.ReconnectFailed:
          return Catalog.GetString("Reconnect Failed");
        case FinishedState.PulseOnFinished:
          return Catalog.GetString("Almost Finished");
      }

      return string.Empty;
    }

    /// <summary>
    /// Reruns the stage that failed: the download, the DFU scan, the reconnect or the PulseOn
    /// status scan; other states do nothing.
    /// </summary>
    public void Retry (FinishedState state)
    {
      switch (state) {
        case FinishedState.DownloadFailed:
          DownloadLatest();
          break;
        case FinishedState.ConnectFailed:
        case FinishedState.UpdateFailed:
        case FinishedState.NoDevicesFound:
          StartDfuScan();
          break;
        case FinishedState.ReconnectFailed:
          StartReconnect();
          break;
        case FinishedState.ConnectForPulseOnFailed:
          this.HandlePulseOnFinished();
          break;
      }
    }

    /// <summary>
    /// The version line appears only when a file was downloaded, followed by device-specific
    /// instructions; other types such as vue or link get only the version line.
    /// </summary>
    private string GetSuccessfulMessage ()
    {
      var message = string.Empty;
      if (downloadFile != null) {
        message += Catalog.Format("Updated to Version {0}.", downloadFile.version) + "\n\n";
      }

      switch (this.deviceType) {
        case "classic":
          message += Catalog.GetString("Please reset the time on your Classic and return to the Dashboard to sync your data.");
          break;
        case "duo_round":
        case "duo_square":
          message += Catalog.GetString("Please turn on Bluetooth® on your Duo, then return to the Dashboard to sync your data.");
          break;
        case "axis":
          message += Catalog.GetString("Pull down on the Dashboard to reconnect. It may take a few minutes for your Axis to be ready.");
          break;
      }
      return message;
    }

    /// <summary>
    /// Clears InProgress before reconnecting so later update checks are no longer blocked.
    /// </summary>
    public async void StartReconnect()
    {
      FirmwareUpdater.InProgress = false;

      await ReconnectAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Allows 10000 ms for auto-connect; on timeout it reports ReconnectFailed, which Retry maps
    /// back to StartReconnect, and it syncs only after a connection.
    /// </summary>
    private async Task ReconnectAsync()
    {
      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Reconnect");
      this.UpdateProgress(0, Catalog.GetString("Reconnecting to your product"));

      try {
        await AutoConnectAsync().TimeoutAfter(10000).ConfigureAwait(false);
      } catch (TimeoutException) {
        if (this.OnFailedUpdate != null) {
          this.OnFailedUpdate(FinishedState.ReconnectFailed);
        }
        return;
      }

      await SyncDataAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// The listener is registered before the sync starts so the first state change is not missed.
    /// The wait ends at the first non-None state, or after 10000 ms with ReconnectFailed. After
    /// success the listener stays, so later states keep updating progress until Dispose removes it.
    /// </summary>
    private async Task SyncDataAsync()
    {
      Logger.L(FitnessBandService.TAG, "FirmwareUpdate—Sync product data");

      this.UpdateProgress(0, Catalog.GetString("Syncing"));

      this.syncStateTcs = new TaskCompletionSource<bool>();
      MessageManager.AddListener(this, this.SyncStateChanged, "SYNC_STATE_CHANGED");
      SyncingLayer.Instance.SyncDeviceData();

      try {
        await this.syncStateTcs.Task.TimeoutAfter(10000).ConfigureAwait(false);
      } catch (TimeoutException) {
        if (this.OnFailedUpdate != null) {
          MessageManager.RemoveListener(this, "SYNC_STATE_CHANGED");
          this.OnFailedUpdate(FinishedState.ReconnectFailed);
        }
      }
    }

    /// <summary>
    /// The completion source is only ever set to true, so the caller's timeout is the only way this
    /// fails.
    /// </summary>
    private static async Task<bool> AutoConnectAsync()
    {
      bool connected = false;

      var tcs = new TaskCompletionSource<bool>();
      SyncingLayer.Instance.AutoConnectFitnessBand(() => { tcs.SetResult(true); });
      connected = await tcs.Task.ConfigureAwait(false);

      return connected;
    }

    /// <summary>
    /// Ignores null. Any other state updates the progress percent, and the first non-None state
    /// completes the wait in SyncDataAsync.
    /// </summary>
    public void SyncStateChanged (Object obj)
    {
      if (obj == null) {
        return;
      }

      var syncState = (SyncState)obj;
      float syncPercent = SyncStateManager.GetSyncPercent(syncState);
      this.UpdateProgress(syncPercent, Catalog.GetString("Syncing"));

      if (syncState != SyncState.None && !this.syncStateTcs.Task.IsCompleted) {
        this.syncStateTcs.TrySetResult(true);
      }

      // When the state changes to none, we know the sync had to have finished or failed.
      if ((syncState == SyncState.None) && (this.OnSyncFinished != null)) {
        this.OnSyncFinished();
      }
    }

    public string GetUpdatingDeviceType ()
    {
      return this.deviceType;
    }

    /// <summary>
    /// Sets the wait used twice in StartDfuScan and once in HandlePulseOnFinished: 4500 ms on
    /// listed phones, 2000 ms otherwise.
    /// </summary>
    private void CheckPhoneModelForMagicNumberDelay ()
    {
      if (this.DeviceIsKnownProblematicModel()) {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Using long magic number time delay");
        this.magicNumberTimeDelay = 4500;
      } else {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Using default magic number number time delay");
        this.magicNumberTimeDelay = 2000;
      }
    }

    private Boolean DeviceIsKnownProblematicModel ()
    {
      // Exact, case-sensitive match of the Android model string against the list.
      return KnownProblematicModels.Contains(Build.Model);
    }

    /// <summary>
    /// Starts the PulseOn status stage. It clears success so the next upload is judged on its own
    /// and sets the (2/3) suffix. After the delay it scans the same DFU whitelist for 10 s; a
    /// matching device leads through onScanEnded and Connect to OnDeviceConnected, where a "PDU"
    /// name starts the status monitor.
    /// </summary>
    public async void HandlePulseOnFinished ()
    {
      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - HandlePulseOnFinished");
      this.success = false;
      this.listeningForPulseOnStatus = true;

      this.UpdateProgress(0, Catalog.GetString("Preparing to install"));

      await Task.Delay(this.magicNumberTimeDelay).ConfigureAwait(false);
      if (this.bleConnectionWearable != null) {
        this.bleConnectionWearable.RemoveDeviceConnectionCallback(this);
      }
      this.discoveredDfuDevices = new List<BleDevice>();

      this.bleScanner.Whitelist_Clear();
      this.bleScanner.Whitelist_Add_UUID("00001533-1412-efde-1523-785feabcd123"); // DFU_SERVICE_UUID_COMO
      this.bleScanner.Whitelist_Add_UUID("00001530-1212-efde-1523-785feabcd123"); // DFU_SERVICE_UUID_AXIS

      this.bleScanner.Scan(10 /*s*/, this);
      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Scan after pulse on started");
      await Task.Delay(10000).ConfigureAwait(false);

      this.bleScanner.StopScan();
    }

    /// <summary>
    /// Requires the app to be at least the store track version unless an update is forced.
    /// Announces at once when no sync is running or the band is stuck in DFU mode; otherwise it
    /// waits for the sync result through the two listeners.
    /// </summary>
    public void OnAppVersionDownloaded(AppVersionDownloader.StoreVersion storeVersion)
    {
      if (this.AppVersionAllowsUpdating(storeVersion) || FirmwareUpdater.ForceUpdate || FirmwareUpdater.ForcePulseOnUpdate) {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - Firmware Update Available");

        if ((SyncingLayer.Instance.SyncStateManager.SyncState == SyncState.None) || UserPrefs.GetBool(PrefConsts.DEVICE_IN_DFU_MODE)) {
          MessageManager.SendMessage("FIRMWARE_UPDATE_AVAILABLE", this);
        } else {
          MessageManager.AddListener(this, this.CancelUpdateIfSyncFails, "SYNC_STATE_CHANGED");
          MessageManager.AddListener(this, this.UpdateAfterSuccessfulSync, "SYNC_SUCCESSFUL");
        }
      }
    }

    /// <summary>
    /// Only logs, so no update is announced when the store version cannot be fetched.
    /// </summary>
    public void OnErrorDownloadingVersion(string error)
    {
      Logger.L(FitnessBandService.TAG, "FirmwareUpdater - OnErrorDownloadingVersion: " + error);
    }

    /// <summary>
    /// Requires both track and core, though only track is compared. Example: app 2.4 with track 2.3
    /// allows updating, app 2.2 does not.
    /// </summary>
    private bool AppVersionAllowsUpdating(AppVersionDownloader.StoreVersion storeVersion)
    {
      if ((storeVersion == null) || (storeVersion.track == null) || (storeVersion.core == null)) {
        Logger.L(FitnessBandService.TAG, "FirmwareUpdater - storeVersion was null");
        return false;
      }
      var appVersion = FitnessBandService.AppVersion;
      Logger.L(FitnessBandService.TAG, String.Format("FirmwareUpdater - Checking App Version: {0} Track: {1} Core: {2}", appVersion, storeVersion.track, storeVersion.core));
      return (appVersion.CompareTo(new System.Version(storeVersion.track)) >= 0);
    }

    private void UpdateProgress(String text)
    {
      // The stage suffix is appended before the null check, so every progress text carries it.
      text += GetTextToAppendToProgress();

      if (this.OnUpdateProgressText == null) {
        return;
      }
      this.OnUpdateProgressText(text);
    }

    private void UpdateProgress(float percent, String text)
    {
      text += GetTextToAppendToProgress();

      if (this.OnUpdateProgressPercent == null) {
        return;
      }
      this.OnUpdateProgressPercent(percent, text);
    }

    private String GetTextToAppendToProgress()
    {
      // The suffix shows only for axis updates that involve PulseOn: (1/3) while its file is
      // pending or being transferred, (2/3) while waiting for its status, and (3/3) for the main
      // firmware.
      if ("axis".Equals(this.deviceType) && this.needsPulseOn) { // If Vue this will be false
        if (UserPrefs.GetBool(PrefConsts.UPDATING_PULSE_ON)) {
          return Vernacular.Catalog.GetString(" (1/3)");
        } else if (this.listeningForPulseOnStatus) {
          return Vernacular.Catalog.GetString(" (2/3)");
        } else {
          return Vernacular.Catalog.GetString(" (3/3)");
        }
      }

      return String.Empty;
    }

    /// <summary>
    /// Removes both message listeners, including the one SyncDataAsync leaves after a successful
    /// sync, so MessageManager stops calling this object.
    /// </summary>
    public void Dispose()
    {
      MessageManager.RemoveListener(this, "SYNC_SUCCESSFUL");
      MessageManager.RemoveListener(this, "SYNC_STATE_CHANGED");
    }
  }
}
