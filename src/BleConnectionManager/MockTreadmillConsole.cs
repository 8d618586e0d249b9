/*
 * Plays a treadmill console with no equipment. Its readings live in a dictionary of ConsoleField
 * values given at construction. Reads hand that dictionary, or a TreadmillBasicInfo built from it,
 * to every added callback at once, on the caller's thread. Writes store into the same dictionary.
 * Values and ConsoleCallbacks come from MockConsole, and setting SystemMode also calls that base's
 * workout-step methods. The get and set calls shown here return true straight away, since there is
 * no link that could refuse them.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BleConnectionManager
{
    public class MockTreadmillConsole : MockConsole
    {
        public MockTreadmillConsole(Dictionary<ConsoleField, object> values)
        {
            // The given dictionary becomes Values, and the Set* methods below write their entries
            // into it.
            Values = values;
        }


        public override bool GetConsoleInfo()
        {
            throw new NotImplementedException();
        }

        public override ConsoleInfo ConsoleInfo
        {
            get { throw new NotImplementedException(); }
        }


        public override void AddConsoleCallback(IConsoleCallback callback)
        {
            // A callback already in the list is skipped, so each one hears each reply once;
            // Contains matches using the callback's Equals.
            if (!ConsoleCallbacks.Contains(callback))
            {
                ConsoleCallbacks.Add(callback);
            }
        }


        public override bool GetBasicInfo()
        {
            // A new TreadmillBasicInfo is built on every call from whatever keys Values holds.
            // Fields with no key stay 0, and pulse stays null.
            TreadmillBasicInfo basicInfo = new TreadmillBasicInfo();
            foreach (KeyValuePair<ConsoleField, object> p in Values)
            {
                switch (p.Key)
                {
                    case ConsoleField.Kph:
                        basicInfo.kph = Convert.ToDouble(p.Value); break;
                    case ConsoleField.Grade:
                        basicInfo.grade = Convert.ToDouble(p.Value); break;
                    case ConsoleField.Distance:
                        basicInfo.distanceMeters = Convert.ToDouble(p.Value); break;
                    case ConsoleField.RunningTime:
                        basicInfo.runningTimeSeconds = Convert.ToDouble(p.Value); break;
                    case ConsoleField.SystemMode:
                        // Convert.ToInt16 also accepts an enum, so a stored
                        // ConsoleSystemMode.Running gives 2, which then widens into the int field.
                        basicInfo.mode = Convert.ToInt16(p.Value); break;
                    case ConsoleField.Calories:
                        basicInfo.calories = Convert.ToDouble(p.Value); break;
                    // SystemUnits and Gender have no field in TreadmillBasicInfo and are passed
                    // over.
                    case ConsoleField.SystemUnits:
                        break;
                    case ConsoleField.Gender:
                        break;
                    case ConsoleField.Pulse:
                        // This is a cast, not a conversion: the entry must hold a ConsolePulse or
                        // null, and any other type throws InvalidCastException.
                        basicInfo.pulse = (ConsolePulse)p.Value; break;
                    case ConsoleField.VerticalMetersNet:
                        basicInfo.verticalMetersNet = Convert.ToDouble(p.Value); break;
                    case ConsoleField.VerticalMetersGain:
                        basicInfo.verticalMetersGain = Convert.ToDouble(p.Value); break;
                    case ConsoleField.CooldownTime:
                        basicInfo.runningTimeSeconds = Convert.ToDouble(p.Value); break;
                    case ConsoleField.CooldownDistance:
                        basicInfo.distanceMeters = Convert.ToDouble(p.Value); break;
                    case ConsoleField.CooldownCalories:
                        basicInfo.calories = Convert.ToDouble(p.Value); break;
                }
            }

            // ToArray loops over a copy of the list, so a callback that adds or removes callbacks
            // does not break the loop. Null entries are skipped.
            foreach (IConsoleCallback c in ConsoleCallbacks.ToArray())
            {
                if (c != null)
                {
                    c.OnBasicInfoReceived(basicInfo);
                }
            }

            return true;
        }


        public override void SetBasicInfoCmds(System.Collections.Generic.List<ConsoleFieldCommand> cmds)
        {

        }

        public override void SetBasicInfoCmds(params ConsoleFieldCommand[] cmds)
        {

        }


        /// <summary>
        /// The requested fields are ignored, and the whole Values dictionary itself goes to each
        /// callback, so any change a callback makes to it changes the mock's readings.
        /// </summary>
        public override bool GetValues(params ConsoleFieldCommand[] cmds)
        {
            foreach (IConsoleCallback c in ConsoleCallbacks.ToArray())
            {
                if (c != null)
                {
                    c.OnInfoReceived(Values);
                }
            }

            return true;
        }


        public override bool SetKph(double kph)
        {
            // The indexer adds the key when it is missing, so the next GetBasicInfo or GetValues
            // reports the new speed.
            Values[ConsoleField.Kph] = kph;
            return true;
        }


        public override bool SetGrade(double grade)
        {
            Values[ConsoleField.Grade] = grade;
            return true;
        }


        public override bool SetResistance(int resistance)
        {
            // GetBasicInfo has no case for Resistance, so this value shows up only in GetValues.
            Values[ConsoleField.Resistance] = resistance;
            return true;
        }


        public override bool SetValue(ConsoleFieldCommand cmd, object val)
        {
            // Any field is stored under its Id first, whatever its type, and only SystemMode goes
            // on to trigger a workout step.
            Values[cmd.Id] = val;

            if (cmd.Id == ConsoleField.SystemMode)
            {
                // The unboxing cast needs val to be a ConsoleSystemMode or a boxed int, so 1
                // becomes WarmUp, while a boxed long or short throws. A number outside the enum,
                // such as 9, matches no case and is only stored.
                switch ((ConsoleSystemMode)val)
                {
                    // Idle is stored and calls no step.
                    case ConsoleSystemMode.Idle: break;
                    case ConsoleSystemMode.WarmUp:
                        StartWarmUp();
                        break;
                    // Pause and SafetyKeyRemoved share a single step.
                    case ConsoleSystemMode.Pause:
                    case ConsoleSystemMode.SafetyKeyRemoved:
                        PauseWorkout();
                        break;
                    case ConsoleSystemMode.Running:
                        StartRunning();
                        break;
                    case ConsoleSystemMode.Result:
                        WorkoutResults();
                        break;
                    case ConsoleSystemMode.CoolDown:
                        StartCoolDown();
                        break;
                }
            }

            return true;
        }
    }
}
