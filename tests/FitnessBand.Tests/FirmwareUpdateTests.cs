// Firmware update tests: the app updates the simulated band from the firmware list, and a band that stops answering fails the upload.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Bluetooth;
using BleConnectionManager;
using bellalio;
using FitnessBandCore;
using Xunit;

namespace FitnessBand.Tests
{
	/// <summary>Firmware updates (Nordic DFU) of the simulated band: from the firmware list to the new version, and a band that stops answering.</summary>
	public class FirmwareUpdateTests
	{
		/// <summary>
		/// Keeps only the upload errors, in a blocking queue, so a test can wait for the first one
		/// with a timeout; update events and progress are dropped.
		/// </summary>
		sealed class UploadRecorder : IFirmwareUpdateListener
		{
			public readonly BlockingCollection<FirmwareUploader.UpdateError> Errors = new BlockingCollection<FirmwareUploader.UpdateError> ();
			public void OnUpdateEvent (FirmwareUploader.UpdateEvent updateEvent) { }
			public void OnUploadProgress (float progress) { }
			public void OnError (FirmwareUploader.UpdateError updateError) { Errors.Add (updateError); }
		}

		/// <summary>The image as Intel HEX records of 16 bytes from address 0x1000 (below it lies the bootloader, which HexToBin skips).</summary>
		static string Hex (byte[] image)
		{
			var hex = new StringBuilder ();
			for (int at = 0; at < image.Length; at += 16) {
				// Each record starts with its byte count (16, or fewer for the last chunk), the
				// address's high and low bytes, and record type 0 for data; for a 250-byte image,
				// at = 240 gives count 10 and address 0x10F0.
				var record = new List<byte> { (byte)Math.Min (16, image.Length - at), (byte)((0x1000 + at) >> 8), (byte)at, 0 };
				record.AddRange (image.Skip (at).Take (16));
				// The checksum is the two's complement of the byte sum, so all bytes of a record
				// add up to zero modulo 256.
				record.Add ((byte)-record.Sum (b => b));
				hex.Append (":" + string.Concat (record.Select (b => b.ToString ("X2"))) + "\r\n");
			}
			// The image ends with the Intel HEX end-of-file record.
			return hex.Append (":00000001FF\r\n").ToString ();
		}

		[Fact]
		public void AnUpdateFromTheFirmwareListLeavesTheBandRunningTheNewVersion ()
		{
			var band = new BandSyncTests ().SignedInWithSavedBand ();
			var layer = SyncingLayer.Instance;
			// The sync is started inside both waits: the band's FINISHED_SYNC and the web's
			// FINISHED_WEB_SYNC.
			BandSyncTests.WaitFor ("FINISHED_WEB_SYNC", () => BandSyncTests.WaitFor ("FINISHED_SYNC", () => layer.SyncDeviceData ()));
			// The app refuses a new sync until the state is None again, and the updater syncs
			// again after the update.
			Assert.True (SpinWait.SpinUntil (() => layer.SyncStateManager.SyncState == SyncState.None, 30000), "the sync did not end");
			var service = (FitnessBandService)layer.FitnessBandConnection;
			Assert.Equal ("2.3.1", service.GetBandVersion ());

			// 250 bytes: 13 packets, a receipt after 10; the band runs the version the image opens with.
			var image = Encoding.ASCII.GetBytes ("2.4.0\0").Concat (Enumerable.Range (0, 244).Select (i => (byte)i)).ToArray ();
			// Declared outside the server's block because the reconnect below still needs the
			// updater after the server is disposed.
			FirmwareUpdater updater;
			using (var server = new LoopbackServer ()) {
				// The firmware list points at this server's hex and metadata files, and any other
				// path gets a 404.
				server.Answer = r => r.Url.AbsolutePath switch {
					"/wearable/versions.json" => (200, "{\"linkLatest\":{\"name\":\"Link_v2.4.0\",\"version\":\"2.4.0\",\"type\":\"application\",\"url\":\"" + server.Url + "link.hex\",\"metadataUrl\":\"" + server.Url + "link.dat\"}}"),
					"/wearable/latest_app_versions.json" => (200, "{\"track\":\"1.0\",\"core\":\"1.0\"}"),
					"/link.hex" => (200, Hex (image)),
					"/link.dat" => (200, "1"),
					_ => (404, "")
				};
				// The firmware list is fetched from this base URL.
				CrossPrefs.putString ("firmware:baseUrl", server.Url);
				updater = new FirmwareUpdater (service.GetBleConnectionWearable (), service.GetBleScanner (), service.GetBandVersion ());
				// The list offers 2.4.0 to a band on 2.3.1, so an update is announced.
				BandSyncTests.WaitFor ("FIRMWARE_UPDATE_AVAILABLE", () => new FirmwareDownloader ().GetFirmwareList (updater));
				using (var finished = new ManualResetEventSlim ()) {
					// Subscribed before the download starts, so that the finish cannot be missed.
					updater.OnFinishedUpdate += finished.Set;
					updater.DownloadLatest ();
					Assert.True (finished.Wait (90000), "the update did not finish");
				}
			}
			Assert.Equal ("2.4.0", band.Firmware);

			using (var synced = new ManualResetEventSlim ()) {
				updater.OnSyncFinished += synced.Set;
				updater.OnFailedUpdate += state => Console.WriteLine ("firmware test: update failed " + state);
				// Reconnects to the updated band. A failed update is only logged, so it shows up
				// as the timeout below.
				updater.StartReconnect ();
				Assert.True (synced.Wait (60000), "no sync after the update");
			}
			Assert.Equal ("2.4.0", layer.GetDeviceVersionNum ());
			// Removes the updater's message listeners, which would otherwise stay registered after
			// this test.
			MessageManager.RemoveListener (updater, "SYNC_STATE_CHANGED");
			MessageManager.RemoveListener (updater, "SYNC_SUCCESSFUL");
		}

		[Fact]
		public void ABandThatStopsAnsweringTheControlPointFailsTheUploadWithItsUpdateError ()
		{
			var band = TestApp.LoadBand ();
			var recorder = new BandRecorder ();
			var connection = BandLinkTests.Connect (recorder);
			connection.SendBytesToDevice (new byte[] { 0x01, 0x04 }, connection.dfuControlPointCharacteristic);    // into DFU mode, as EnableDfuMode does
			// The band drops the link when it goes into DFU mode.
			Assert.Equal ("disconnected", recorder.Next<string> ());
			var scanner = new BleScanner ();
			scanner.Whitelist_Add_UUID (BleScanner.FIT_PRO_UUID);
			Assert.True (scanner.Scan (5, recorder));
			var device = recorder.Next<BleDevice> ();
			scanner.StopScan ();
			// In DFU mode the band is found again under a name containing "UD".
			Assert.Contains ("UD", device.Name);
			var dfu = new BleConnectionWearable (device, recorder, null, null);
			dfu.Connect ();
			// The new connection to the DFU-mode device reports "ready" to the recorder.
			Assert.Equal ("ready", recorder.Next<string> ());

			// From here on the band answers nothing, so the upload's first step gets no reply.
			band.Silent = true;
			var uploads = new UploadRecorder ();
			// Uploads a 100-byte zeroed image with a one-byte init packet as an application file.
			FirmwareUploader.UploadToWearable (new FirmwareDownloader.File { type = FirmwareDownloader.APPLICATION }, dfu, new byte[100], new byte[] { 1 }, null, uploads);
			Assert.True (uploads.Errors.TryTake (out var error, 30000), "no UpdateError");
			// The silence fails the upload while it is initializing, and the DFU link is then
			// dropped.
			Assert.Equal (FirmwareUploader.UpdateError.ErrorWhileInitializing, error);
			Assert.Equal ("disconnected", recorder.Next<string> ());
		}
	}
}
