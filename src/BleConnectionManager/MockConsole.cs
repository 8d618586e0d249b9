/*
 * Simulates a treadmill console workout without hardware. Subclasses supply the IConsole
 * operations, while this base runs one-second timers for the warm-up, running and cool-down
 * phases, which add time, distance and calories into the shared Values dictionary. Starting a
 * phase disposes the previous phase's timer, pausing stops timers without discarding them, and
 * WorkoutResults tears them all down. Once their elapsed time passes the stored timeout, warm-up
 * and cool-down ticks change the system mode through SetValue, so a subclass's SetValue override
 * is what moves the workout on.
 */
using System;
using System.Collections.Generic;
using System.Timers;

namespace BleConnectionManager
{
	/// <summary>
	/// Mock console.
	/// </summary>
	public abstract class MockConsole : IConsole
	{
		protected List<IConsoleCallback> ConsoleCallbacks = new List<IConsoleCallback>();
		/// <summary>
		/// Values are stored boxed, so readers must unbox with the exact type the ticks write: int
		/// for times, double for distances, calories and speed.
		/// </summary>
		protected Dictionary<ConsoleField, object> Values = new Dictionary<ConsoleField, object>();

		private Timer _warmUpTimer;
		private Timer _runningTimer;
		private Timer _coolDownTimer;

		protected MockConsole()
		{
		}

		#region IConsole implementation

		/// <summary>
		/// This base version ignores the value and returns true; the phase ticks need an override
		/// to act on their SystemMode changes.
		/// </summary>
		virtual public bool SetValue(ConsoleFieldCommand cmd, object val)
		{
			return true;
		}

		virtual public bool SetValues(params Tuple<ConsoleFieldCommand, object>[] tuples)
		{
			return true;
		}

		abstract public bool SetKph(double kph);

		abstract public void AddConsoleCallback(IConsoleCallback callback);

		abstract public bool GetBasicInfo();

		abstract public void SetBasicInfoCmds(List<ConsoleFieldCommand> cmds);

		abstract public void SetBasicInfoCmds(params ConsoleFieldCommand[] cmds);

		abstract public bool GetValues(params ConsoleFieldCommand[] cmds);

		abstract public bool SetGrade(double grade);

		abstract public bool SetResistance(int resistance);

		abstract public bool GetConsoleInfo();
		abstract public ConsoleInfo ConsoleInfo { get; }
		#endregion

		/// <summary>
		/// The timer is built only on first use, so calling this after PauseWorkout restarts the
		/// existing one.
		/// </summary>
		protected void StartWarmUp()
		{
			if (_warmUpTimer == null)
			{
				_warmUpTimer = new Timer();
				_warmUpTimer.Elapsed += IncrementWarmUp;
				_warmUpTimer.Interval = 1000;
			}

			_warmUpTimer.Enabled = true;
			_warmUpTimer.Start();
		}

		/// <summary>
		/// Disposing the warm-up timer first keeps only one phase ticking at a time.
		/// </summary>
		protected void StartRunning()
		{
			DisposeOfWarmUpTimer();

			if (_runningTimer == null)
			{
				_runningTimer = new Timer();
				_runningTimer.Elapsed += IncrementRunning;
				_runningTimer.Interval = 1000;
			}

			_runningTimer.Enabled = true;
			_runningTimer.Start();
		}

		protected void StartCoolDown()
		{
			DisposeOfRunningTimer();

			if (_coolDownTimer == null)
			{
				_coolDownTimer = new Timer();
				_coolDownTimer.Elapsed += IncrementCoolDown;
				_coolDownTimer.Interval = 1000;
			}

			_coolDownTimer.Enabled = true;
			_coolDownTimer.Start();
		}

		/// <summary>
		/// Stops whichever timers exist but keeps them, so the matching Start method resumes them.
		/// </summary>
		protected void PauseWorkout()
		{
			if (_warmUpTimer != null)
			{
				_warmUpTimer.Stop();
			}

			if (_runningTimer != null)
			{
				_runningTimer.Stop();
			}

			if (_coolDownTimer != null)
			{
				_coolDownTimer.Stop();
			}
		}

		protected void WorkoutResults()
		{
			DisposeOfWarmUpTimer();
			DisposeOfRunningTimer();
			DisposeOfCoolDownTimer();
		}

		/// <summary>
		/// Missing counters are seeded with zeros of the right type first. Grade, WeightKg and
		/// WarmupTimeout are not seeded, so they must already be in Values or the lookup throws.
		/// </summary>
		private void IncrementWarmUp(object sender, ElapsedEventArgs e)
		{
			if (!Values.ContainsKey(ConsoleField.WarmupDistance))
			{
				Values[ConsoleField.WarmupDistance] = 0d;
			}

			if (!Values.ContainsKey(ConsoleField.WarmupTime))
			{
				Values[ConsoleField.WarmupTime] = 0;
			}

			if (!Values.ContainsKey(ConsoleField.WarmupCalories))
			{
				Values[ConsoleField.WarmupCalories] = 0d;
			}

			if (!Values.ContainsKey(ConsoleField.Kph))
			{
				Values[ConsoleField.Kph] = 0d;
			}

			// Each tick lasts one second, so adding the speed in m/s adds metres: 10.8 kph becomes
			// 3 m/s, which adds 3 m.
			double mps = KphToMps((double)Values[ConsoleField.Kph]);
			Values[ConsoleField.WarmupTime] = (int)Values[ConsoleField.WarmupTime] + 1;
			Values[ConsoleField.WarmupDistance] = (double)Values[ConsoleField.WarmupDistance] + mps;
			double calories = TreadmillCalories(mps, (double)Values[ConsoleField.Grade], 1, (double)Values[ConsoleField.WeightKg]);
			Values[ConsoleField.WarmupCalories] = (double)Values[ConsoleField.WarmupCalories] + calories;

			// The test is strictly greater, so with a timeout of 300 the mode changes on tick 301.
			if ((int)Values[ConsoleField.WarmupTime] > (int)Values[ConsoleField.WarmupTimeout])
			{
				SetValue((ConsoleFieldCommand)ConsoleField.SystemMode, ConsoleSystemMode.Running);
			}
		}

		/// <summary>
		/// Unlike warm-up, Kph is not seeded here, and this phase never ends by itself;
		/// StartCoolDown or WorkoutResults stops it.
		/// </summary>
		private void IncrementRunning(object sender, ElapsedEventArgs e)
		{
			if (!Values.ContainsKey(ConsoleField.Distance))
			{
				Values[ConsoleField.Distance] = 0d;
			}

			if (!Values.ContainsKey(ConsoleField.RunningTime))
			{
				Values[ConsoleField.RunningTime] = 0;
			}

			if (!Values.ContainsKey(ConsoleField.Calories))
			{
				Values[ConsoleField.Calories] = 0d;
			}

			double mps = KphToMps((double)Values[ConsoleField.Kph]);
			Values[ConsoleField.RunningTime] = (int)Values[ConsoleField.RunningTime] + 1;
			Values[ConsoleField.Distance] = (double)Values[ConsoleField.Distance] + mps;
			double calories = TreadmillCalories(mps, (double)Values[ConsoleField.Grade], 1, (double)Values[ConsoleField.WeightKg]);
			Values[ConsoleField.Calories] = (double)Values[ConsoleField.Calories] + calories;
		}

		private void IncrementCoolDown(object sender, ElapsedEventArgs e)
		{
			if (!Values.ContainsKey(ConsoleField.CooldownDistance))
			{
				Values[ConsoleField.CooldownDistance] = 0d;
			}

			if (!Values.ContainsKey(ConsoleField.CooldownTime))
			{
				Values[ConsoleField.CooldownTime] = 0;
			}

			if (!Values.ContainsKey(ConsoleField.CooldownCalories))
			{
				Values[ConsoleField.CooldownCalories] = 0d;
			}

			double mps = KphToMps((double)Values[ConsoleField.Kph]);
			Values[ConsoleField.CooldownTime] = (int)Values[ConsoleField.CooldownTime] + 1;
			Values[ConsoleField.CooldownDistance] = (double)Values[ConsoleField.CooldownDistance] + mps;
			double calories = TreadmillCalories(mps, (double)Values[ConsoleField.Grade], 1, (double)Values[ConsoleField.WeightKg]);
			Values[ConsoleField.CooldownCalories] = (double)Values[ConsoleField.CooldownCalories] + calories;

			if ((int)Values[ConsoleField.CooldownTime] > (int)Values[ConsoleField.CooldownTimeout])
			{
				SetValue((ConsoleFieldCommand)ConsoleField.SystemMode, ConsoleSystemMode.Result);
			}
		}

		/// <summary>
		/// Unsubscribes the handler and nulls the field, so the next Start call builds a fresh
		/// timer.
		/// </summary>
		private void DisposeOfWarmUpTimer()
		{
			if (_warmUpTimer != null)
			{
				_warmUpTimer.Stop();
				_warmUpTimer.Elapsed -= IncrementWarmUp;
				_warmUpTimer.Dispose();
				_warmUpTimer = null;
			}
		}

		private void DisposeOfRunningTimer()
		{
			if (_runningTimer != null)
			{
				_runningTimer.Stop();
				_runningTimer.Elapsed -= IncrementRunning;
				_runningTimer.Dispose();
				_runningTimer = null;
			}
		}

		private void DisposeOfCoolDownTimer()
		{
			if (_coolDownTimer != null)
			{
				_coolDownTimer.Stop();
				_coolDownTimer.Elapsed -= IncrementCoolDown;
				_coolDownTimer.Dispose();
				_coolDownTimer = null;
			}
		}

		private static double KphToMps(double kph)
		{
			return kph / 3.6;
		}

		/// <summary>
		/// Estimates calories from a VO2 formula, switching between walking and running factors at
		/// 1.8 m/s. For 3 m/s, grade 0 and 70 kg: vo2 = 0.2*3 + 0.0583333 ≈ 0.658; times 70,
		/// divided by 1000, times 5 ≈ 0.23 per one-second tick.
		/// </summary>
		private static double TreadmillCalories(double mps, double grade, double seconds, double weightKg)
		{
			// Grade is a percentage, so a grade of 5 becomes 0.05.
			double incline = grade / 100;
			double walkOrRunFactor = mps < 1.8 ? 0.1 : 0.2;
			double horizontalFactor = mps < 1.8 ? 1.8 : 0.9;
			double constantFactor = mps < 1.8 ? 0.05833 : 0.0583333;

			var vo2 = walkOrRunFactor * mps + horizontalFactor * mps * incline + constantFactor;

			var caloriesPerMinute = (vo2 * weightKg) / 1000 * 5;
			var caloriesBurnt = caloriesPerMinute * seconds;

			return caloriesBurnt;
		}
	}
}
