#if __ANDROID__
using System.Threading;

namespace BleConnectionManager
{
	public class TimeStressTest : BleTests
	{
		const int NUM_ITERATIONS = 100;
		BleConnectionWearable Connection;
		int NumberOfGetTimes = 0;
		double TotalDelay = 0.0d;
		int TotalYear = 0;
		int TotalMonth = 0;
		int TotalDay = 0;
		Thread Timeout = null;
		CancellationTokenSource TimeoutCancel = null;
		bool IsTimedOut = false;
		TimeStressTestResults Results;

		public TimeStressTest (BleConnectionWearable connection, IBleTestListener listener)
		{
			Connection = connection;
			Connection.AddListener (this);
			testListener = listener;
			Results = new TimeStressTestResults ();
		}

		void StartTimeout()
		{
			if (TimeoutCancel != null) {
				TimeoutCancel.Cancel ();
			}
			// .NET cannot abort a thread: a stopped timeout is cancelled instead.
			CancellationTokenSource cancel = TimeoutCancel = new CancellationTokenSource ();
			Timeout = new Thread (delegate() {
				if (!cancel.Token.WaitHandle.WaitOne(5000)) {
					IsTimedOut = true;
					DoTest();
				}
			});
			Timeout.Start ();
		}

		public void DoTest ()
		{
			if (Connection.IsConnected && NumberOfGetTimes < NUM_ITERATIONS && !IsTimedOut) {
				Connection.GetTime ();
				StartTimeout ();
			} else {
				Results.AvgDelay = TotalDelay / NumberOfGetTimes;
				Results.AvgDay = (double)TotalDay / (double)NumberOfGetTimes;
				Results.AvgMonth = (double)TotalMonth / (double)NumberOfGetTimes;
				Results.AvgYear = (double)TotalYear / (double)NumberOfGetTimes;
				Results.NumberOfGetTimes = NumberOfGetTimes;
				if (IsTimedOut) {
					Results.Notes.Add ("Communication timed out\n");
				} else if (NumberOfGetTimes < NUM_ITERATIONS) {
					Results.Notes.Add ("Band disconnected early\n");
				}
				testListener.HandleResponse (string.Empty, Results.AvgDelay, Results.NumPacketsSent, Results.NumPacketsReturned, Results);
				new Thread(delegate() {
					Thread.Sleep(50);
					Connection.RemoveListener(this);
				}).Start();
			}
		}

		public override void OnTimeReceived (WearableTime time)
		{
			if (IsTimedOut) {
				return;
			}
			NumberOfGetTimes++;
			TimeoutCancel.Cancel ();
			Results.Times.Add (time);
			Results.MinDelay = time.delay < Results.MinDelay ? time.delay : Results.MinDelay;
			Results.MaxDelay = time.delay > Results.MaxDelay ? time.delay : Results.MaxDelay;
			TotalDelay += (double)time.delay;
			Results.MinYear = time.year < Results.MinYear ? time.year : Results.MinYear;
			Results.MaxYear = time.year > Results.MaxYear ? time.year : Results.MaxYear;
			TotalYear += (int)time.year;
			Results.MinMonth = time.month < Results.MinMonth ? time.month : Results.MinMonth;
			Results.MaxMonth = time.month > Results.MaxMonth ? time.month : Results.MaxMonth;
			TotalMonth += (int) time.month;
			Results.MinDay = time.day < Results.MinDay ? time.day : Results.MinDay;
			Results.MaxDay = time.day > Results.MaxDay ? time.day : Results.MaxDay;
			TotalDay += (int) time.day;
			Results.NumPacketsReturned += time.numPacketsReturned;
			Results.NumPacketsSent += time.numPacketsSent;
			if (time.year == 2000 && time.month == 0 && time.day == 0) {
				Results.NumDateAllZero++;
			}
			new Thread (delegate () {
				Thread.Sleep(50);
				DoTest ();
			}).Start ();
		}
	}
}
#endif
