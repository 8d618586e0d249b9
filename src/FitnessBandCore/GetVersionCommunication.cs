/*
 * Obtains the band's firmware version and reports it to the service. A wearable is asked for its
 * version, and OnVersionReceived forwards the release version and pair key before finishing.
 * Without a wearable, the version comes from the syncing layer's band connection and is reported
 * only for the "classic" type or when IsFenrevioDuo holds; then it finishes at once.
 */
using System;

using Android.Bluetooth;
using Android.Content;
using Android.Util;
using Android.OS;
using System.Timers;
using Android.Runtime;
using Android.Widget;
using bellalio;

namespace FitnessBandCore
{
	/// <summary>
	/// Gets the Version of the band.
	/// </summary>
	public class GetVersionCommunication : BluetoothCommunication
	{
		public GetVersionCommunication (BluetoothCommManager manager, BleConnectionManager.BleConnectionWearable connection) : base (manager, connection)
		{
		}

		public override void StartCommunication ()
		{
			base.StartCommunication();

			if (BleConnectionWearable != null)
			{
				Logger.L ("Bluetooth", "SendGetVersionCommunication");
				BleConnectionWearable.GetVersion ();
			}
			else
			{
				string band = CrossPrefs.getString (PrefConsts.CONNECTED_DEVICE_TYPE);
				VersionData v;

				// Other non-wearable device types report no version, but they still finish.
				if ("classic".Equals (band) || FitnessBandService.IsFenrevioDuo ()) {
					v = new VersionData {
						Version = SyncingLayer.Instance.FitnessBandConnection.GetBandVersion ()
					};

					((FitnessBandService)(SyncingLayer.Instance.FitnessBandConnection)).NotifyFirmwareRevision(v);
				}
				Logger.L ("Bluetooth", "NO GETVERSIONCOMMUNICATION ON NON-IFIT PRO DEVICES");
				Finish ();
			}
		}

		public override void OnVersionReceived (BleConnectionManager.WearableVersion version)
		{
			// The pair key is carried only on the wearable path; the non-wearable VersionData sets
			// just Version.
			var v = new VersionData {
				Version = version.act2ReleaseVersion,
				PairKey = version.iconCreatedPairKey
			};
			((FitnessBandService) BluetoothCommManager).NotifyFirmwareRevision (v);

			Logger.L ("Bluetooth", string.Format ("ReturnGetVersionCommmunication. Version: {0}, PairKey: {1}", version.act2ReleaseVersion, version.iconCreatedPairKey));
			// This relies on at least one comm being present to index the last one.
			int lastCommToMatch = version.comms.Count - 1;
			base.CommunicationReceived (version.comms[lastCommToMatch].bytes);

			Finish ();
		}
	}
}
