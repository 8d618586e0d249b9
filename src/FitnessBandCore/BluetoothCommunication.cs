/*
 * Base class for one request and response exchange with the band: a subclass sends its command in
 * StartCommunication, inspects replies in CommunicationReceived or the listener callbacks, and
 * calls Finish when done. StartCommunication also starts a watcher thread that waits until no
 * packet has arrived for TimeoutAfterSeconds and then calls Timeout. Timeout either restarts the
 * exchange, up to NumberOfTimesToRetry times, or ends it through OnError. Finish marks the
 * exchange finished, detaches it from the wearable connection and reports it to
 * BluetoothCommManager.FinishedCommunication; Cancel and OnError first tell the optional Syncer
 * that the exchange failed.
 */
using bellalio;

using System;
using System.Threading;

namespace FitnessBandCore {
    public abstract class BluetoothCommunication : BleConnectionManager.IWearableListener
    {
        public const int TIMEOUT_AFTER_SECONDS = 30;

        private int numberOfTimesTried = 0;

        public BluetoothCommunication(BluetoothCommManager commManager, BleConnectionManager.BleConnectionWearable bleConnectionWearable = null)
        {
            this.BluetoothCommManager = commManager;
            
            this.BleConnectionWearable = bleConnectionWearable;

            if (this.BluetoothCommManager == null)
            {
                String msg = "BluetoothCommManager cannot be null";
                // Because of this throw, every instance has a manager, which Finish relies on when
                // it calls FinishedCommunication.
                throw new NullReferenceException(msg);
            }

            numberOfTimesTried = 0;
        }

        /// <summary>
        /// Held weakly so this communication does not keep the syncer alive; once the syncer is
        /// collected, Syncer reads as null and the Notify methods do nothing.
        /// </summary>
        private WeakReference fitnessBandSyncerRef;

        protected BluetoothCommManager BluetoothCommManager { get; set; }
        protected BleConnectionManager.BleConnectionWearable BleConnectionWearable { get; set; }
        protected DateTime LastPacketTime { get; set; }
        protected bool Finished { get; set; }
        public bool Errored { get; set; }
        public bool CanHaveDuplicates = false;
        public bool Started { get; private set; }
        public ISyncCommGrouper Syncer
        {
            get
            {
                // Returns null when the syncer was never set, has been collected, or is not an
                // ISyncCommGrouper.
                return fitnessBandSyncerRef != null ? fitnessBandSyncerRef.Target as ISyncCommGrouper : null;
            }
            set
            {
                fitnessBandSyncerRef = new WeakReference(value);
            }
        }

        public virtual void StartCommunication()
        {
            Logger.L("Bluetooth", ("StartCommunication " + GetType()));

            LastPacketTime = DateTime.Now;

            // Notify syncer communication has started
            NotifySyncerOfStartedComm();

            // The watcher polls every 100 ms instead of waiting once because CommunicationReceived
            // keeps moving LastPacketTime forward: with a 30 second timeout and packets at 0 s and
            // 20 s, the loop ends at about 50 s. The thread runs to the deadline even after Finish
            // but then skips Timeout, and each call to StartCommunication starts another watcher.
            new Thread(() =>
            {
                DateTime now = DateTime.Now;
                int timeout = TimeoutAfterSeconds();

                while (LastPacketTime.AddSeconds(timeout) > now)
                {
                    Thread.Sleep(100); // Give it a play with this number to see what works best
                    now = DateTime.Now;
                }

                if (!Finished)
                {
                    Timeout();
                }
            }).Start();

            // Set only after the watcher starts; BTQueueWatchDog reads this flag to decide whether
            // the head of the queue has begun.
            Started = true;

            if (BleConnectionWearable != null)
            {
                BleConnectionWearable.AddListener(this);
            }
        }

        public virtual void CommunicationReceived(byte[] bytes){
            Logger.L("Bluetooth", ("CommunicationReceived " + GetType() +
                "\nbytes: " + BitConverter.ToString(bytes)));

            LastPacketTime = DateTime.Now; // Reset the clock so we do not timeout
            // If Finish had already run, the watcher still running from StartCommunication will
            // call Timeout after the deadline unless Finish is called again.
            Finished = false; // We have to go back to unfinished (if we are finished) because we are receiving data that is part of THIS communication, so we are NOT done
        }         

        public virtual int TimeoutAfterSeconds()
        {
            return TIMEOUT_AFTER_SECONDS;
        }

        public virtual int NumberOfTimesToRetry()
        {
            // Zero by default, so the first timeout goes straight to OnError; subclasses return a
            // larger count to allow restarts.
            return 0;
        }

        protected void Finish()
        {
            // The guard limits listener removal and the manager report to one per finished state;
            // a later packet clears Finished and allows another Finish.
            if (Finished){
                Logger.L("Bluetooth", "Called Finish " + GetType() + ", but the communication was already finished. Doing nothing.");
                return;
            }

            Logger.L("Bluetooth", ("Finish " + GetType()));
            Finished = true;

            if (BleConnectionWearable != null)
            {
                BleConnectionWearable.RemoveListener(this);
            }

            BluetoothCommManager.FinishedCommunication(this);
        }

        protected virtual void Timeout()
        {
            CheckPacketsReturned();
            
            // numberOfTimesTried is set to zero only in the constructor, so when
            // NumberOfTimesToRetry returns 2, the first two timeouts restart the exchange and the
            // third reports an error.
            if (numberOfTimesTried < NumberOfTimesToRetry())
            {
                Logger.L("Bluetooth", "Retry the communication, if applicable " + this.GetType());
                numberOfTimesTried++;

                // Without a wearable connection the restart runs on the watcher thread that called
                // Timeout; with one it runs on a new thread.
                if (BleConnectionWearable == null)
                {
                    StartCommunication();
                }
                else
                {
                    new Thread(()=>{
                        StartCommunication();
                    }).Start();
                    
                }
            }
            else
            {
                Logger.L("Bluetooth", ("Timeout " + GetType()));
                OnError("Communication timed out.");
            }
  
        }

        protected virtual void CheckPacketsReturned()
        {
            // Compares the exact runtime type, so a subclass of GetBatteryLevelCommunication is
            // still checked.
            if (BleConnectionWearable == null || this.GetType() == typeof(GetBatteryLevelCommunication))
            {
                // Don't do a check
                return;
            }

            int numPacketsReturned = BleConnectionWearable.NumPacketsReturned;

            // This only logs: a count from 1 to 5 is reported as partial against an expected 6,
            // while 0 or 6 and above log nothing.
            if (numPacketsReturned > 0 && numPacketsReturned < 6)
            {
                Logger.L("Bluetooth", String.Format("Got partial packets back. Received {0}/6", numPacketsReturned));
            }
        }

        public virtual void Cancel()
        {
            Logger.L("Bluetooth", ("Cancel " + GetType()));
            NotifySyncerOfFailedComm();
            Finish();
        }

        protected void NotifySyncerOfStartedComm()
        {
            if (Syncer != null)
            {
                Syncer.OnCommunicationStarted(this);
            }
        }

        protected void NotifySyncerOfFailedComm()
        {
            if (Syncer != null)
            {
                Syncer.OnCommunicationFailed(this);
            }
        }

        public bool IsPartOfCancelledSync
        {
            get
            {
                if (Syncer != null)
                {
                    return Syncer.IsSyncCancelled;
                }
                // With no syncer, or one already collected, the communication counts as not
                // cancelled.
                return false;
            }
        }

#region standard implementation of interface calls
        /// <summary>
        /// No-op defaults so each subclass overrides only the wearable callbacks it handles.
        /// </summary>
        public virtual void OnIndexReceived(BleConnectionManager.WearableIndex index){}
        public virtual void OnTimeReceived(BleConnectionManager.WearableTime time){}
        public virtual void OnUserReceived(BleConnectionManager.WearableUser user){}
        public virtual void OnGoalReceived(BleConnectionManager.WearableGoal goal){}
        public virtual void OnSystemReceived(BleConnectionManager.WearableSystem system){}
        public virtual void OnCurrentTotalsReceived(BleConnectionManager.WearableCurrentTotals currentTotals){}
        public virtual void OnOffsetTotalsReceived(BleConnectionManager.WearableOffsetTotals offsetTotals){}
        public virtual void OnVersionReceived(BleConnectionManager.WearableVersion version){}
        public virtual void OnDailyOneDayReceived(BleConnectionManager.WearableDay day){}
        public virtual void OnDailyAllReceived(BleConnectionManager.WearableDailyDays dailyDays){}
        public virtual void OnHoursReceived(BleConnectionManager.WearableHours hours){}
        public virtual void OnMessagesReceived(BleConnectionManager.WearableMessages messages){}
        public virtual void OnSleepsReceived(BleConnectionManager.WearableSleeps sleeps){}
        public virtual void OnWorkoutReceived(BleConnectionManager.WearableWorkout workout){}
        public virtual void OnPopupReceived(BleConnectionManager.WearablePopup popup){}
        public virtual void OnBatteryLevelReceived(BleConnectionManager.WearableBatteryLevel batteryLevel){}
        public virtual void OnProgressUpdate(int packetNumber, int RunningTotal){}
        public virtual void OnHeartRateReceived(BleConnectionManager.WearableHeartRate heartRate){}
        public virtual void OnWatchCalibrationReceived(BleConnectionManager.WearableWatchCalibrate calibration){}
        public virtual void OnError(String error)
        {
            Logger.L("Bluetooth", (GetType() + " error: " + error));
            NotifySyncerOfFailedComm();
            // Errored is set before Finish so it is already true when
            // BluetoothCommManager.FinishedCommunication receives this communication.
            Errored = true;
            Finish();
        }

        public virtual void OnEquipmentInfoReceived(BleConnectionManager.EquipmentInfo kph)
        {
        }

        public virtual void OnDebugDataReceived(BleConnectionManager.WearableDebugData data){}
        public virtual void OnAccelerometerStream(Byte[] bytes){}
#endregion

        }
}
