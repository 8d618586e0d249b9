/*
 * Drives a request/response loop against a wearable connection and aggregates the equipment
 * replies. DoTest sends a basic-info request and arms a 5-second timeout thread. Each reply,
 * handled in OnEquipmentInfoReceived, cancels that timeout, folds the values into running totals
 * and min/max fields, then calls DoTest again 50 ms later. The loop ends when the connection
 * drops, 100 replies arrive or a timeout fires. DoTest then computes averages, adds a note,
 * reports to the shared test listener and unregisters itself. The counters, totals and the
 * IsTimedOut flag are shared between the timeout thread and the reply path.
 */
using System.Collections.Generic;
using System.Threading;
using Android.Views;
using Android.Content;
using Android.App;
using Android.Text.Method;
using static BleConnectionManager.BleTests;

namespace BleConnectionManager
{
    /// <summary>
    /// Calls GetEquipmentInfo() then waits for response, 100 times and 
    /// records the results.
    /// </summary>
    public class EquipmentBasicInfoStressTest : BleTests
    {
        private const int NUM_ITERATIONS = 100;

        /// <summary>
        /// Registered as a listener in the constructor and removed only once the test finishes.
        /// </summary>
        private BleConnectionWearable Connection;

        /// <summary>
        /// Counts replies accepted, and is the divisor for every average.
        /// </summary>
        int NumberOfGetTimes;
        double TotalDelay;
        double TotalSpeed;
        double TotalIncline;
        double TotalResistance;
        double TotalDistance;
        double TotalRunningTime;

        private Thread Timeout;
        /// <summary>
        /// Each armed timeout has its own token source; cancelling it wakes the waiting thread
        /// without marking a timeout.
        /// </summary>
        private CancellationTokenSource TimeoutCancel;
        /// <summary>
        /// Once set it stays set: later replies are ignored and DoTest goes straight to reporting.
        /// </summary>
        private bool IsTimedOut;

        EquipmentBasicInfoStressTestResults Results;

        public EquipmentBasicInfoStressTest(BleConnectionWearable connection, IBleTestListener listener)
        {
            Connection = connection;
            Connection.AddListener(this);
            // Stored in a static field of BleTests, so it is shared by every test instance.
            BleTests.testListener = listener;

            Results = new EquipmentBasicInfoStressTestResults();
        }

        void StartTimeout()
        {
            // Cancels any earlier timeout still waiting, so only the newest request can time out.
            if (TimeoutCancel != null)
            {
                TimeoutCancel.Cancel();
            }
            // .NET cannot abort a thread: a stopped timeout is cancelled instead.
            CancellationTokenSource cancel = TimeoutCancel = new CancellationTokenSource();
            Timeout = new Thread(() =>
            {
                // WaitOne returns false only when 5000 ms pass with no cancel, which counts as a
                // timeout.
                if (!cancel.Token.WaitHandle.WaitOne(5 * 1000))
                {
                    IsTimedOut = true;
                    // Re-entering DoTest with IsTimedOut set takes the reporting branch.
                    DoTest();
                }
            });
            Timeout.Start();         
        }

        public void DoTest()
        {
            // Any one of disconnection, 100 replies or a timeout ends the loop and falls into the
            // reporting branch.
            if (Connection.IsConnected && NumberOfGetTimes < NUM_ITERATIONS && !IsTimedOut)
            {
                Connection.GetBasicInfo();                
                StartTimeout();
            }
            else
            {
                // Averages are total over reply count; e.g. 100 replies whose delays sum to 2500
                // give AvgDelay 25. With zero replies the double division yields NaN.
                Results.AvgDelay = TotalDelay / NumberOfGetTimes;
                Results.AvgSpeed = TotalSpeed / NumberOfGetTimes;
                Results.AvgDistance = TotalDistance / NumberOfGetTimes;
                Results.AvgRunningTime = TotalRunningTime / NumberOfGetTimes;
                Results.AvgIncline = TotalIncline / NumberOfGetTimes;
                Results.AvgResistance = TotalResistance / NumberOfGetTimes;
                Results.NumberOfGetTimes = NumberOfGetTimes;

                if (IsTimedOut)
                {
                    Results.Notes.Add("Communication timed out\n");
                }
                else if (NumberOfGetTimes < NUM_ITERATIONS)
                {
                    Results.Notes.Add("Band disconnected early\n");
                }

                // The delay and packet counts also travel inside Results.
                testListener.HandleResponse(string.Empty, Results.AvgDelay, Results.NumPacketsSent, Results.NumPacketsReturned, Results);

                // Unregistering happens on a separate thread after 50 ms rather than inside this
                // call.
                new Thread(() =>
                {
                    Thread.Sleep(50);
                    Connection.RemoveListener(this);
                }).Start();               
            }
        }

        public override void OnEquipmentInfoReceived(EquipmentInfo info)
        {
            // A reply arriving after a timeout is neither counted nor allowed to restart the loop.
            if (IsTimedOut)
            {
                return;
            }
            NumberOfGetTimes++;
            // Stops the pending timeout thread before the next request arms a new one.
            TimeoutCancel.Cancel();
            Results.Infos.Add(info);
            // Each min/max pair is updated per reply; mins start at double.MaxValue, so the first
            // reply always sets them.
            Results.MinDelay = info.delay < Results.MinDelay ? info.delay : Results.MinDelay;
            Results.MaxDelay = info.delay > Results.MaxDelay ? info.delay : Results.MaxDelay;
            TotalDelay += info.delay;

            Results.MinSpeed = info.kph < Results.MinSpeed ? info.kph : Results.MinSpeed;
            Results.MaxSpeed = info.kph > Results.MaxSpeed ? info.kph : Results.MaxSpeed;
            TotalSpeed += info.kph;

            Results.MinIncline = info.incline < Results.MinIncline ? info.incline : Results.MinIncline;
            Results.MaxIncline = info.incline > Results.MaxIncline ? info.incline : Results.MaxIncline;
            TotalIncline += info.incline;

            Results.MinResistance = info.resistance < Results.MinResistance ? info.resistance : Results.MinResistance;
            Results.MaxResistance = info.resistance > Results.MaxResistance ? info.resistance : Results.MaxResistance;
            TotalResistance += info.resistance;

            Results.MinRunningTime = info.runningTime < Results.MinRunningTime ? info.runningTime : Results.MinRunningTime;
            Results.MaxRunningTime = info.runningTime > Results.MaxRunningTime ? info.runningTime : Results.MaxRunningTime;
            TotalRunningTime += info.runningTime;

            Results.MinDistance = info.distance < Results.MinDistance ? info.distance : Results.MinDistance;
            Results.MaxDistance = info.distance > Results.MaxDistance ? info.distance : Results.MaxDistance;
            TotalDistance += info.distance;

            // Packet counts are summed as reported by each reply.
            Results.NumPacketsReturned += info.numPacketsReturned;
            Results.NumPacketsSent += info.numPacketsSent;
            
            // The next request is issued 50 ms later on a new thread instead of from within this
            // handler.
            new Thread(() =>
            {
                Thread.Sleep(50);
                DoTest();
            }).Start();
        }
    }

    /// <summary>
    /// Results container filled by the stress test and rendered to Markdown.
    /// </summary>
    public class EquipmentBasicInfoStressTestResults : WearableBaseData
    {
        public int NumberOfGetTimes;

        public double MinWriteDelay;
        public double MaxWriteDelay;
        public double AvgWriteDelay;

        public double MinDelay;
        public double MaxDelay;
        public double AvgDelay;

        public double AvgDistance;
        public double AvgIncline;
        public double AvgResistance;
        public double AvgSpeed;
        public double AvgRunningTime;

        public double MinDistance;
        public double MinIncline;
        public double MinResistance;
        public double MinSpeed;
        public double MinRunningTime;

        public double MaxDistance;
        public double MaxIncline;
        public double MaxResistance;
        public double MaxSpeed;
        public double MaxRunningTime;

        public int NumPacketsSent;
        public int NumPacketsReturned;

        public List<string> Notes = new List<string>();
        public List<EquipmentInfo> Infos = new List<EquipmentInfo>();

        public EquipmentBasicInfoStressTestResults()
        {
            // Min fields start at double.MaxValue so any sample replaces them; Max fields keep the
            // default 0, so only values above 0 raise them.
            MinDelay = double.MaxValue;
            MinWriteDelay = double.MaxValue;

            MinDistance = double.MaxValue;
            MinIncline = double.MaxValue;
            MinResistance = double.MaxValue;
            MinSpeed = double.MaxValue;
            MinRunningTime = double.MaxValue;
        }

        /// <summary>
        /// Lists notes, then min/avg/max lines to two decimals, the reply count and each reply's
        /// own Markdown.
        /// </summary>
        public override string Markdown()
        {
            string result = "### Equipment Stress Test Results:\n";
            foreach (string note in Notes)
            {
                result += "\n* " + note;
            }

            result += "\n\n**Stats min/avg/max:**\n";
            result += string.Format("\n* {0:0.00}/{1:0.00}/{2:0.00} Delay", MinDelay, AvgDelay, MaxDelay);
            result += string.Format("\n* {0:0.00}/{1:0.00}/{2:0.00} Speed", MinSpeed, AvgSpeed, MaxSpeed);
            result += string.Format("\n* {0:0.00}/{1:0.00}/{2:0.00} Incline", MinIncline, AvgIncline, MaxIncline);
            result += string.Format("\n* {0:0.00}/{1:0.00}/{2:0.00} Resistance", MinResistance, AvgResistance, MaxResistance);
            result += string.Format("\n* {0:0.00}/{1:0.00}/{2:0.00} Distance", MinDistance, AvgDistance, MaxDistance);
            result += string.Format("\n* {0:0.00}/{1:0.00}/{2:0.00} RunningTime", MinRunningTime, AvgRunningTime, MaxRunningTime);
            result += string.Format("\n* {0} Basic info calls", NumberOfGetTimes);

            result += "\n\n### Data:\n";
            foreach (EquipmentInfo info in Infos)
            {
                result += "\n" + info.Markdown();
            }

            return result;
        }
    }
}
