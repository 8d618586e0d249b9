/*
 * Periodically inspects the head of a shared list of BluetoothCommunication objects and raises
 * OnQueueStuck when that head is null or stays unstarted across repeated timer ticks. Start stores
 * the list and creates a Timer whose callback QueueCheck runs once per interval on a thread-pool
 * thread; Stop clears _running and disposes the timer. The list is held by reference, so additions
 * and removals made by its owner are seen on the next tick. State kept between ticks is the last
 * unstarted head seen, a warning count for it, and the last time a started head was found.
 */
using bellalio;

using System;
using System.Collections.Generic;
using System.Threading;

namespace FitnessBandCore {
    public class BTQueueWatchDog
    {
        /// <summary>
        /// Both limits are compared with a strict greater-than: the Minor event first fires on the
        /// fourth consecutive tick that finds the same unstarted head, and the Major event fires on
        /// the fifth tick and every tick after it.
        /// </summary>
        private const int WarningCountMinorLimit = 2;
        private const int WarningCountMajorLimit = 3;

        private int WarningCount;
        private List<BluetoothCommunication> _queue;
        private Timer _watcher;
        private TimeSpan _timeoutInterval;
        private Boolean _running;

        public EventHandler<QueueStuckEventArgs> OnQueueStuck;

        private BluetoothCommunication _lastCheckedHeadCommunication;
        private DateTime _lastCheckedNormalQueue;

        public BTQueueWatchDog()
        {
            
        }

        public void Start(List<BluetoothCommunication> queue, TimeSpan timeoutInterval)
        {
            _running = true;
            _queue = queue;
            // The first check runs one interval after Start and then repeats at that interval,
            // e.g. 5 seconds gives checks at 5, 10 and 15 s.
            _watcher = new Timer(QueueCheck, null, timeoutInterval, timeoutInterval);
        }

        public void Stop()
        {
            _running = false;
            _watcher.Dispose();
        }

        private void QueueCheck(object data)
        {
            if (_running && _queue != null && _queue.Count > 0)
            {   
                var head = _queue[0];

                // Ensure head is not null
                if (head == null)
                {
                    QueueStuck(QueueStuckEventArgs.StuckType.Null, head, new TimeSpan(0));
                    Logger.L("FitnessBandService", "While checking the queue the head item was found to be null. Popping item out of CommunicationQueue.");
                    return;
                }

                if (!head.Started)
                {
                    // Measured from the last tick that found a started head; that time is not
                    // refreshed while the head waits, so the span grows on each tick.
                    TimeSpan timeSinceLastCheck = DateTime.Now - _lastCheckedNormalQueue;

                    // A new head resets the count; the increment below then leaves it at 1, so no
                    // event fires on the first sighting.
                    if (_lastCheckedHeadCommunication == null || _lastCheckedHeadCommunication != head)
                    {
                        _lastCheckedHeadCommunication = head;
                        WarningCount = 0;
                        Logger.L("FitnessBandService", "While checking the queue the head item was found not to be started. Marking this down so that a problem can be reported later if necessary.");
                    }
                    else if (WarningCount > WarningCountMajorLimit)
                    {
                        QueueStuck(QueueStuckEventArgs.StuckType.Major, head, timeSinceLastCheck);
                        Logger.L("FitnessBandService", "Found a major blockage in the queue.");
                    }
                    else if (WarningCount > WarningCountMinorLimit)
                    {
                        QueueStuck(QueueStuckEventArgs.StuckType.Minor, head, timeSinceLastCheck);
                        Logger.L("FitnessBandService", "Found a minor blockage in the queue.");
                    }

                    WarningCount++;
                }
                else
                {
                    _lastCheckedNormalQueue = DateTime.Now;
                }
            }
        }

        private void QueueStuck(QueueStuckEventArgs.StuckType stuckType, BluetoothCommunication communication, TimeSpan blockedDuration)
        {
            var args = new QueueStuckEventArgs(stuckType, communication, blockedDuration);

            // Copying the delegate before the null test means a handler removed on another thread
            // between the test and the call cannot cause a null invocation.
            var handler = OnQueueStuck;
            if (handler != null)
            {
                handler.Invoke(this, args);
            }
        }


        /// <summary>
        /// Public fields carry the stuck kind, the head communication (null for the Null kind) and
        /// the blocked span (zero for the Null kind).
        /// </summary>
        public class QueueStuckEventArgs : EventArgs
        {
            public enum StuckType { Null, Minor, Major }

            public StuckType type;
            public TimeSpan blockedDuration;

            public BluetoothCommunication communication;

            public QueueStuckEventArgs(StuckType type, BluetoothCommunication communication, TimeSpan blockedDuration)
            {
                this.communication = communication;
                this.blockedDuration = blockedDuration;
                this.type = type;
            }
        }
    }
}
