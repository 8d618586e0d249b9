/*
 * Runs the stride calibration form: the user enters steps counted over a known distance for
 * walking and for running, then a save row sends the strides derived from those inputs to the
 * band. The constructor keeps the stored stride and calibration values as the Orig* properties,
 * fills in defaults for empty inputs, and saves the result right away. Row edits change
 * CalibrationInput in memory, with distances always held in meters. SaveCalibrationAsync validates
 * the strides, waits for the band to report back the values it received, and persists the inputs
 * only when the report matches. Section and row constants fix the layout: walk in section 0, run
 * in section 1, save in section 2.
 */
using System;
using Android.Bluetooth;
using bellalio;
using Android.Content;
using System.Collections.Generic;
using Android.Runtime;
using System.Threading.Tasks;
using Vernacular;

namespace FitnessBandCore
{
	/// <summary>
	/// List provider for stride calculation.
	/// </summary>
	public class StrideCalculationListProvider : FormListProvider
	{
		/// <summary>
		/// MIN_STRIDE appears only in the exception message; the range check in
		/// SaveCalibrationAsync rejects a stride equal to 0 or above MAX_STRIDE.
		/// </summary>
		private const int MIN_STRIDE = 0;
		private const int MAX_STRIDE = 300;

		public const int WalkStrideSection = 0;
		public const int WalkStepsRow = 0;
		public const int WalkDistanceRow = 1;

		public const int RunStrideSection = 1;
		public const int RunStepsRow = 0;
		public const int RunDistanceRow = 1;

		public const int SaveCalibrationRowSection = 2;
		public const int SaveCalibrationRow = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="StrideCalculationListProvider"/> class
        /// </summary>
        /// <param name="bl">Business layer.</param>
        public StrideCalculationListProvider(BusinessLayer bl)
        {
            BusinessLayer = bl;
            CalibrationInput = bl.FitnessBandDataManager.GetCalibrationInput(bl.UserSession.UserId);

            // save original values before any users changes
            OrigWalkStride = bl.GetFitnessBandWalkStride();
            OrigWalkSteps = CalibrationInput.WalkSteps;
            OrigWalkDistMeters = CalibrationInput.WalkDistMeters;

            OrigRunStride = bl.GetFitnessBandRunStride();
            OrigRunSteps = CalibrationInput.RunSteps;
            OrigRunDistMeters = CalibrationInput.RunDistMeters;


            // A missing or non-positive input is replaced by 100 steps over a distance equal to
            // the stored stride value, which gives back the same stride: 100 steps of 70 cm cover
            // 70 m.
            if (CalibrationInput.WalkSteps <= 0 || CalibrationInput.WalkDistMeters <= 0)
            {
                CalibrationInput.WalkSteps = 100;
                CalibrationInput.WalkDistMeters = OrigWalkStride;
            }

            if (CalibrationInput.RunSteps <= 0 || CalibrationInput.RunDistMeters <= 0)
            {
                CalibrationInput.RunSteps = 100;
                CalibrationInput.RunDistMeters = OrigRunStride;

            }

            // The defaulted input is persisted here, before the user edits anything.
            bl.FitnessBandDataManager.SaveCalibrationInput(CalibrationInput);
        }

		private BusinessLayer BusinessLayer { get; set; }
		public CalibrationInput CalibrationInput { get; set; }

		public int OrigWalkStride { get; set; }
		public int OrigWalkSteps { get; set; }
		public double OrigWalkDistMeters { get; set; }

		public int OrigRunStride { get; set; }
		public int OrigRunSteps { get; set; }
		public double OrigRunDistMeters { get; set; }

		public override int GetRowCount (int section)
		{
			switch (section)
			{
			case 0:
				//Steps & Distance
				return 2;
			case 1:
				return 2;
			case 2:
				return 1;
			default:
				return 0;
			}
		}

		public override int GetSectionCount ()
		{
			return 3;
		}

		public override string GetSectionHeaderText (int section)
		{
		    // Calibration input is read again from storage on every call, so the header shows the
		    // last saved stride rather than unsaved edits. The Orig values are used only when
		    // nothing is stored.
		    var calibrationInput = BusinessLayer.FitnessBandDataManager.GetCalibrationInput (BusinessLayer.UserSession.UserId);
		    var origWalkStride = calibrationInput != null ? calibrationInput.WalkStride : OrigWalkStride;
		    var origRunStride = calibrationInput != null ? calibrationInput.RunStride : OrigRunStride;
		    bool isMetric = BusinessLayer.IsUserMetric ();

		    switch (section) {
			case WalkStrideSection:
                    // Adding 0.5 before the int cast rounds to the nearest inch: 70 cm is about
                    // 27.56 in, plus 0.5 is 28.06, which casts to 28.
                    int walkeStrideValue = (isMetric ? origWalkStride : (int)(Converter.CmToIn(origWalkStride) + 0.5));
			    return Catalog.Format (Catalog.GetString ("WALKING - current stride: {0} {1}", "{0-1} two numbers"), walkeStrideValue, isMetric ? Catalog.GetString ("cm", "centimeters abbreviation") : Catalog.GetString ("in", "inches abbreviation"));
			case RunStrideSection:
                    int runStrideValue = (isMetric ? origRunStride : (int)(Converter.CmToIn(origRunStride) + 0.5));
			    return Catalog.Format (Catalog.GetString ("RUNNING - current stride: {0} {1}", "{0-1} two numbers"), runStrideValue, isMetric ? Catalog.GetString ("cm", "centimeters abbreviation") : Catalog.GetString ("in", "inches abbreviation"));
			default:
				return null;
			}
		}

		public override string GetSectionFooterText (int section)
		{
		    switch (section)
            {
            case 0:
                return Catalog.GetString("Count the number of steps it takes you to walk a known distance and enter it here.");
            case 1:
                return Catalog.GetString("Count the number of steps it takes you to run a known distance and enter it here.");
            default:
				return null;
			}
		}

		public override string GetTextForRow (int section, int row)
		{
			switch (section) {
			case WalkStrideSection:
			case RunStrideSection:
				switch (row) {
				case 0:
                        return Catalog.GetString("Steps");        
				case 1:
                        return Catalog.GetString("Distance");
				default:
					break;
				}
				break;
			case SaveCalibrationRowSection:
                    return Catalog.GetString("Save Calibration");
			default:
				break;
			}
			return null;
		}

		public override string GetDetailTextForRow (int section, int row)
		{

			switch (section)
			{
				case WalkStrideSection:

					switch (row)
					{
						case WalkStepsRow:
                        // Steps are shown as plain integers; distances are rounded to one decimal
                        // place and shown in meters, or in feet for non-metric users.
                        return string.Empty + CalibrationInput.WalkSteps;
						case WalkDistanceRow:
					        if (BusinessLayer.IsUserMetric())
					        {
					            return Math.Round(CalibrationInput.WalkDistMeters, 1) + " " + Catalog.GetString("m", "meters abbreviation");
					        }
					        else
					        {
					            return Math.Round(Converter.MetersToFeet(CalibrationInput.WalkDistMeters), 1) + " " + Catalog.GetString("ft", "feet abbreviation");
					        }    
					}

					break;

				case RunStrideSection:

					switch (row)
					{
						case RunStepsRow:
                            return string.Empty + CalibrationInput.RunSteps;
						case RunDistanceRow:
					        if (BusinessLayer.IsUserMetric())
					        {
					            return Math.Round(CalibrationInput.RunDistMeters, 1) + " " + Catalog.GetString("m", "meters abbreviation");
					        }
					        else
					        {
					            return Math.Round(Converter.MetersToFeet(CalibrationInput.RunDistMeters), 1) + " " + Catalog.GetString("ft", "feet abbreviation");
					        }

					}

					break;
			}

			return null;
		}

		public override bool FormRowIsRegularInput (int section, int row)
		{
			if (section == SaveCalibrationRowSection && row == SaveCalibrationRow)
            {
                return false;
            }

            return true;
		}

        public virtual void SetValueAtRow (int section, int row, object value)
        {
            if (value.Equals(string.Empty))
            {
                value = 0;
            }

            switch (section)
            {
                case WalkStrideSection:
                    switch (row)
                    {
                        case WalkStepsRow:
                            SetWalkSteps(Convert.ToInt32(value));
                            break;
                        case WalkDistanceRow:
                            SetWalkDistValue(Convert.ToDouble(value));
                            break;
                    }
                    break;

                case RunStrideSection:
                    switch (row)
                    {
                        case RunStepsRow:
                            SetRunSteps(Convert.ToInt32(value));
                            break;
                        case RunDistanceRow:
                            SetRunDistValue(Convert.ToDouble(value));
                            break;
                    }
                    break;
			}
		}

        public override RowItemInputType GetInputTypeForRow (int section, int row)
		{
			// Step rows take integers and distance rows take decimals; the save section gets no
			// input type.
			if (section == WalkStrideSection) {
				if(row == WalkStepsRow) 
				{
					return RowItemInputType.Integer;
				}
                return RowItemInputType.Numeric;
			}

			if (section == RunStrideSection) {
				if(row == RunStepsRow) 
				{
					return RowItemInputType.Integer;
				}
                return RowItemInputType.Numeric;
			}

			return RowItemInputType.None;
		}

        /// <summary>
        /// Saves the calibration.
        /// Returns a task that when awaited will return true if successful.
        /// </summary>
        /// <returns>The calibration async.</returns>
        public async Task<bool> SaveCalibrationAsync(int millisecondTimeout=3000)
        {		
			var walkStride = CalibrationInput.WalkStride;
			var runStride = CalibrationInput.RunStride;
			// If either stride is 0 or above 300, that activity's steps and distance go back to
			// the values loaded at construction and StrideOutOfRangeException is thrown, before
			// anything is sent to the band.
			if (walkStride == 0 || walkStride > MAX_STRIDE) {
				CalibrationInput.WalkSteps = OrigWalkSteps;
				CalibrationInput.WalkDistMeters = OrigWalkDistMeters;
				throw new StrideOutOfRangeException (MIN_STRIDE, MAX_STRIDE);
			}
			if (runStride == 0 || runStride > MAX_STRIDE) {
				CalibrationInput.RunSteps = OrigRunSteps;
				CalibrationInput.RunDistMeters = OrigRunDistMeters;
				throw new StrideOutOfRangeException (MIN_STRIDE, MAX_STRIDE);
			}

		    TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
			// The listener is added before the stride is sent, so a reply that arrives quickly is
			// still handled. It removes itself, expects an int array with the walk stride at index
			// 0 and the run stride at index 1, and counts the save as successful only if both
			// equal the values sent.
			MessageManager.AddListener(this, (obj) =>
			{
				MessageManager.RemoveListener(this, "BAND_CALIBRATION_DATA");
				int[] strides = (int[])obj;
				int valueOfWalkStride = strides[0];
				int valueOfRunStride = strides[1];
			    bool success = valueOfWalkStride == walkStride && valueOfRunStride == runStride;
                tcs.SetResult(success);
			}, "BAND_CALIBRATION_DATA");

            // wait for results or timeout and handle both cases
            try {
			    BusinessLayer.RegulateFitnessBandStride(walkStride, runStride);

                // A false result means the band answered with different strides; in that case the
                // input is not saved to storage again.
                bool success = await tcs.Task.TimeoutAfter(millisecondTimeout);
			    if (success) {
				    BusinessLayer.FitnessBandDataManager.SaveCalibrationInput (CalibrationInput);
				    return true;
                } else {
                
                    return false;
                }
            }
            catch (TimeoutException) {
                var message = "Stride calcluation: Band calibration data listener TaskCompletionSource";
                var timeout = millisecondTimeout;
                APIRequest.LogTimeout(message, timeout);

                // remove listener
                MessageManager.RemoveListener(this, "BAND_CALIBRATION_DATA");
			    return false;
			}
        }

		public void SetWalkSteps(int steps)
		{
			CalibrationInput.WalkSteps = steps;
		}

		public void SetRunSteps(int steps)
		{
			CalibrationInput.RunSteps = steps;
		}

		public void SetWalkDistValue(double value)
		{
			// Non-metric users enter distance in feet, which is converted to meters so
			// CalibrationInput always stores meters.
			if (BusinessLayer.IsUserMetric ())
			{
				CalibrationInput.WalkDistMeters = value;
			}
			else
			{
				CalibrationInput.WalkDistMeters = Converter.FeetToMeters(value);
			}
		}

		public void SetRunDistValue(double value)
		{
			if (BusinessLayer.IsUserMetric ())
			{
				CalibrationInput.RunDistMeters = value;
			}
			else
			{
				CalibrationInput.RunDistMeters = Converter.FeetToMeters(value);				
			}
		}
	}

	/// <summary>
	/// Carries the allowed stride bounds both in the message and as properties, so a caller can
	/// show the range without parsing the text.
	/// </summary>
	public class StrideOutOfRangeException : System.Exception
	{	
		public StrideOutOfRangeException (int minStride, int maxStride) : 
			base(String.Format("Stride length must be between {0} and {1}", minStride, maxStride))
		{
			MinStride = minStride;
			MaxStride = maxStride;
		}

		public int MinStride { get; set; }
		public int MaxStride { get; set; }

	}
}
