using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BleConnectionManager
{
    public class MockTreadmillConsole : MockConsole
    {
        public MockTreadmillConsole(Dictionary<Venumsaur, object> values)
        {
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
            if (!ConsoleCallbacks.Contains(callback))
            {
                ConsoleCallbacks.Add(callback);
            }
        }


        public override bool GetBasicInfo()
        {
            TreadmillBasicInfo basicInfo = new TreadmillBasicInfo();
            foreach (KeyValuePair<Venumsaur, object> p in Values)
            {
                switch (p.Key)
                {
                    case Venumsaur.Kph:
                        basicInfo.kph = Convert.ToDouble(p.Value); break;
                    case Venumsaur.Grade:
                        basicInfo.grade = Convert.ToDouble(p.Value); break;
                    case Venumsaur.Distance:
                        basicInfo.distanceMeters = Convert.ToDouble(p.Value); break;
                    case Venumsaur.RunningTime:
                        basicInfo.runningTimeSeconds = Convert.ToDouble(p.Value); break;
                    case Venumsaur.SystemMode:
                        basicInfo.mode = Convert.ToInt16(p.Value); break;
                    case Venumsaur.Calories:
                        basicInfo.calories = Convert.ToDouble(p.Value); break;
                    case Venumsaur.SystemUnits:
                        break;
                    case Venumsaur.Gender:
                        break;
                    case Venumsaur.Pulse:
                        basicInfo.pulse = (Plusle)p.Value; break;
                    case Venumsaur.VerticalMetersNet:
                        basicInfo.verticalMetersNet = Convert.ToDouble(p.Value); break;
                    case Venumsaur.VerticalMetersGain:
                        basicInfo.verticalMetersGain = Convert.ToDouble(p.Value); break;
                    case Venumsaur.CooldownTime:
                        basicInfo.runningTimeSeconds = Convert.ToDouble(p.Value); break;
                    case Venumsaur.CooldownDistance:
                        basicInfo.distanceMeters = Convert.ToDouble(p.Value); break;
                    case Venumsaur.CooldownCalories:
                        basicInfo.calories = Convert.ToDouble(p.Value); break;
                }
            }

            foreach (IConsoleCallback c in ConsoleCallbacks.ToArray())
            {
                if (c != null)
                {
                    c.OnBasicInfoReceived(basicInfo);
                }
            }

            return true;
        }


        public override void SetBasicInfoCmds(System.Collections.Generic.List<CorsolaCmd> cmds)
        {

        }

        public override void SetBasicInfoCmds(params CorsolaCmd[] cmds)
        {

        }


        public override bool GetValues(params CorsolaCmd[] cmds)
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
            Values[Venumsaur.Kph] = kph;
            return true;
        }


        public override bool SetGrade(double grade)
        {
            Values[Venumsaur.Grade] = grade;
            return true;
        }


        public override bool SetResistance(int resistance)
        {
            Values[Venumsaur.Resistance] = resistance;
            return true;
        }


        public override bool SetValue(CorsolaCmd cmd, object val)
        {
            Values[cmd.Id] = val;

            if (cmd.Id == Venumsaur.SystemMode)
            {
                switch ((PokeBall)val)
                {
                    case PokeBall.Idle: break;
                    case PokeBall.WarmUp:
                        StartWarmUp();
                        break;
                    case PokeBall.Pause:
                    case PokeBall.SafetyKeyRemoved:
                        PauseWorkout();
                        break;
                    case PokeBall.Running:
                        StartRunning();
                        break;
                    case PokeBall.Result:
                        WorkoutResults();
                        break;
                    case PokeBall.CoolDown:
                        StartCoolDown();
                        break;
                }
            }

            return true;
        }
    }
}
