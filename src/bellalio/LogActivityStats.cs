using System.Collections.Generic;

namespace bellalio
{
    public class LogActivityStats
    {
        public LogActivityStats()
        {
            bpm = new List<Value>();
            calories = new List<Value>();
            elevation = new List<Value>();
            incline = new List<Value>();
            meters = new List<Value>();
            mps = new List<Value>();
            resistance = new List<Value>();
            rpm = new List<Value>();
            watts = new List<Value>();
            steps = new List<Value>();
        }

        #region Properties

        /// <summary>
        /// The list of values for bpm
        /// </summary>
        public List<Value> bpm { get; set; }

        /// <summary>
        /// The list of values for calories
        /// </summary>
        public List<Value> calories { get; set; }

        /// <summary>
        /// The list of values for elevation
        /// </summary>
        public List<Value> elevation { get; set; }

        /// <summary>
        /// The list of values for incline
        /// </summary>
        public List<Value> incline { get; set; }

        /// <summary>
        /// The list of values for meters
        /// </summary>
        public List<Value> meters { get; set; }

        /// <summary>
        /// The list of values for mps
        /// </summary>
        public List<Value> mps { get; set; }

        /// <summary>
        /// The list of values for resistance
        /// </summary>
        public List<Value> resistance { get; set; }

        /// <summary>
        /// The list of values for rpm
        /// </summary>
        public List<Value> rpm { get; set; }

        /// <summary>
        /// The list of values for watts
        /// </summary>
        public List<Value> watts { get; set; }

        /// <summary>
        /// The list of values for steps
        /// </summary>
        public List<Value> steps { get; set; }

        #endregion

        #region Inline Classes

        /// <summary>
        /// Inline class that allows each value to have
        /// its respective offset in the workout.
        /// </summary>
        public class Value
        {
            public long offset;
            public double value;

            public Value(long offset, double value)
            {
                this.offset = offset;
                this.value = value;
            }
        }

        #endregion
    }
}
