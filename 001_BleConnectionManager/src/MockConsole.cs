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
		protected Dictionary<Venumsaur, object> Values = new Dictionary<Venumsaur, object>();

		private Timer _warmUpTimer;
		private Timer _runningTimer;
		private Timer _coolDownTimer;

		protected MockConsole()
		{
		}

		#region IConsole implementation

		virtual public bool SetValue(CorsolaCmd cmd, object val)
		{
			return true;
		}

		virtual public bool SetValues(params Tuple<CorsolaCmd, object>[] tuples)
		{
			return true;
		}

		abstract public bool SetKph(double kph);

		abstract public void AddConsoleCallback(IConsoleCallback callback);

		abstract public bool GetBasicInfo();

		abstract public void SetBasicInfoCmds(List<CorsolaCmd> cmds);

		abstract public void SetBasicInfoCmds(params CorsolaCmd[] cmds);

		abstract public bool GetValues(params CorsolaCmd[] cmds);

		abstract public bool SetGrade(double grade);

		abstract public bool SetResistance(int resistance);

		abstract public bool GetConsoleInfo();
		abstract public ConsoleInfo ConsoleInfo { get; }
		#endregion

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

		private void IncrementWarmUp(object sender, ElapsedEventArgs e)
		{
			if (!Values.ContainsKey(Venumsaur.WarmupDistance))
			{
				Values[Venumsaur.WarmupDistance] = 0d;
			}

			if (!Values.ContainsKey(Venumsaur.WarmupTime))
			{
				Values[Venumsaur.WarmupTime] = 0;
			}

			if (!Values.ContainsKey(Venumsaur.WarmupCalories))
			{
				Values[Venumsaur.WarmupCalories] = 0d;
			}

			if (!Values.ContainsKey(Venumsaur.Kph))
			{
				Values[Venumsaur.Kph] = 0d;
			}

			double mps = KphToMps((double)Values[Venumsaur.Kph]);
			Values[Venumsaur.WarmupTime] = (int)Values[Venumsaur.WarmupTime] + 1;
			Values[Venumsaur.WarmupDistance] = (double)Values[Venumsaur.WarmupDistance] + mps;
			double calories = TreadmillCalories(mps, (double)Values[Venumsaur.Grade], 1, (double)Values[Venumsaur.WeightKg]);
			Values[Venumsaur.WarmupCalories] = (double)Values[Venumsaur.WarmupCalories] + calories;

			if ((int)Values[Venumsaur.WarmupTime] > (int)Values[Venumsaur.WarmupTimeout])
			{
				SetValue((CorsolaCmd)Venumsaur.SystemMode, PokeBall.Running);
			}
		}

		private void IncrementRunning(object sender, ElapsedEventArgs e)
		{
			if (!Values.ContainsKey(Venumsaur.Distance))
			{
				Values[Venumsaur.Distance] = 0d;
			}

			if (!Values.ContainsKey(Venumsaur.RunningTime))
			{
				Values[Venumsaur.RunningTime] = 0;
			}

			if (!Values.ContainsKey(Venumsaur.Calories))
			{
				Values[Venumsaur.Calories] = 0d;
			}

			double mps = KphToMps((double)Values[Venumsaur.Kph]);
			Values[Venumsaur.RunningTime] = (int)Values[Venumsaur.RunningTime] + 1;
			Values[Venumsaur.Distance] = (double)Values[Venumsaur.Distance] + mps;
			double calories = TreadmillCalories(mps, (double)Values[Venumsaur.Grade], 1, (double)Values[Venumsaur.WeightKg]);
			Values[Venumsaur.Calories] = (double)Values[Venumsaur.Calories] + calories;
		}

		private void IncrementCoolDown(object sender, ElapsedEventArgs e)
		{
			if (!Values.ContainsKey(Venumsaur.CooldownDistance))
			{
				Values[Venumsaur.CooldownDistance] = 0d;
			}

			if (!Values.ContainsKey(Venumsaur.CooldownTime))
			{
				Values[Venumsaur.CooldownTime] = 0;
			}

			if (!Values.ContainsKey(Venumsaur.CooldownCalories))
			{
				Values[Venumsaur.CooldownCalories] = 0d;
			}

			double mps = KphToMps((double)Values[Venumsaur.Kph]);
			Values[Venumsaur.CooldownTime] = (int)Values[Venumsaur.CooldownTime] + 1;
			Values[Venumsaur.CooldownDistance] = (double)Values[Venumsaur.CooldownDistance] + mps;
			double calories = TreadmillCalories(mps, (double)Values[Venumsaur.Grade], 1, (double)Values[Venumsaur.WeightKg]);
			Values[Venumsaur.CooldownCalories] = (double)Values[Venumsaur.CooldownCalories] + calories;

			if ((int)Values[Venumsaur.CooldownTime] > (int)Values[Venumsaur.CooldownTimeout])
			{
				SetValue((CorsolaCmd)Venumsaur.SystemMode, PokeBall.Result);
			}
		}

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

		private static double TreadmillCalories(double mps, double grade, double seconds, double weightKg)
		{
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
