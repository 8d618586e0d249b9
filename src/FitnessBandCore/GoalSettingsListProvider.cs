/*
 * Backs an editable form of six daily goals in one section: steps, distance, calories burned,
 * calories consumed, net calories and sleep time. The goals are loaded once in the constructor.
 * SetValueAtRow writes edits into that object, marks the form dirty and, on calorie edits,
 * recomputes net calories and announces the new value for row 4. SaveDeviceGoals hands the edited
 * object back to the business layer.
 */
using System;
using System.Collections.Concurrent;

using bellalio;

namespace FitnessBandCore
{
	public class GoalSettingsListProvider : FormListProvider
	{
		public BusinessLayer BusinessLayer
		{
			get;
			set;
		}

		public DeviceGoals Goals
		{
			get;
			set;
		}
			
		public static GoalSettingsListProvider GetProvider(BusinessLayer businessLayer)
		{
			if (FitnessBandService.IsFenrevioLink() || FitnessBandService.IsFenrevioExecutive()) {
				return new LinkGoalSettingsListProvider (businessLayer);
			} else {
				return new GoalSettingsListProvider (businessLayer);
			}
		}

		public GoalSettingsListProvider(BusinessLayer businessLayer)
		{
			this.BusinessLayer = businessLayer;
			// The business layer is dereferenced here, so it must not be null; Goals may still
			// come back null, which GetDetailTextForRow tolerates.
			Goals = BusinessLayer.GetDeviceGoals ();
		}

		#region implemented abstract members of FormListProvider
		public override RowItemInputType GetInputTypeForRow(int section, int row)
		{
			switch (row)
			{
				case 0:
					return RowItemInputType.Integer;
				case 1:
					return RowItemInputType.Numeric;
				case 2:
					return RowItemInputType.Integer;
				case 3:
					return RowItemInputType.Integer;
				case 4:
					return RowItemInputType.Integer;
				case 5:
					return RowItemInputType.TimeSpan;
				default:
					return RowItemInputType.None;
			}
		}
		#endregion

		#region implemented abstract members of ListProvider
		public override int GetRowCount (int section)
		{
			return 6;
		}

		public override int GetSectionCount ()
		{
			return 1;
		}
			
		public override string GetSectionHeaderText(int section)
		{
			return null;
		}

		public override string GetSectionFooterText(int section)
		{
			return null;
		}

		public override bool FormRowIsEnabled(int section, int row)
		{
			// Net calories is derived from the two calorie rows, so its row is read-only.
			if (section == 0 && row == 4) {
				return false;
			}
			return true;
		}

		public override string GetTextForRow(int section, int row)
		{
			switch(row)
			{
				case 0:
					return Vernacular.Catalog.GetString ("Steps");
				case 1:
					return Vernacular.Catalog.GetString ("Distance");
				case 2:
					return Vernacular.Catalog.GetString ("Calories Burned");
				case 3:
					return Vernacular.Catalog.GetString ("Calories Consumed");
				case 4:
					return Vernacular.Catalog.GetString ("Net Calories");
				case 5:
					return Vernacular.Catalog.GetString ("Sleep Time");
				default: 
					return null;
			}
		}

		public override string GetDetailTextForRow (int section, int row)
		{
			if (Goals != null) 
			{
				switch (row) 
				{
					case 0:
						return string.Format ("{0:N0}", Goals.Steps);
					case 1:
						var meters = Goals.Meters;
						if (BusinessLayer.IsUserMetric ())
						{
							// Metric users see kilometers, so 5200 meters gives "5.20 kilometers";
							// otherwise the meters are converted to miles.
							return Vernacular.Catalog.Format (Vernacular.Catalog.GetString ("{0:0.00} kilometers"), meters / 1000.0);
						}
						else
						{
							return Vernacular.Catalog.Format (Vernacular.Catalog.GetString ("{0:0.00} miles"), Converter.MetersToMiles(meters));
						}
					case 2:
						return Vernacular.Catalog.Format (Vernacular.Catalog.GetString ("{0:N0} cal", "calories abbreviation"), Goals.CaloriesBurned);
					case 3:
						return Vernacular.Catalog.Format (Vernacular.Catalog.GetString ("{0:N0} cal", "calories abbreviation"), Goals.CaloriesConsumed);
					case 4:
						// Computed as consumed minus burned rather than read from NetCalories, so
						// 2000 consumed and 2500 burned shows "-500 cal".
						return Vernacular.Catalog.Format (Vernacular.Catalog.GetString ("{0:N0} cal", "calories abbreviation"), Goals.CaloriesConsumed - Goals.CaloriesBurned);
					case 5:
						// Hours come from SleepHours truncated to an int, and minutes come from
						// SleepMinutes modulo 60, padded to two digits.
						return string.Format ("{0:D1}:{1:D2}", (int)Goals.SleepHours, Goals.SleepMinutes % 60);
				}
			}
			return null;
		}
			
		public override void SetValueAtRow(int section, int row, object value)
		{
			// The form is marked dirty before the value is parsed, so any write counts as an edit,
			// even an unchanged one or one whose conversion throws.
			Dirty ();

			// An empty entry is treated as zero, so the conversions below do not fail on it.
			if (value is string && (value as string).Length == 0) 
			{
				value = "0";
			}

			switch (row) 
			{
				case 0:
					// Math.Round rounds halves to even by default, so 2.5 becomes 2 and 3.5
					// becomes 4.
					Goals.Steps = (int) Math.Round(Convert.ToDouble (value));
					break;
				case 1:
					int meters;
					// A lone decimal point, as typed partway through a number, would not convert,
					// so it is taken as zero.
					if (value.ToString () == ".") 
					{
						meters = 0;
					}
					else if (BusinessLayer.IsUserMetric()) 
					{
						meters = (int)(Convert.ToDouble (value) * 1000);
					}
					else
					{
						meters = (int)Converter.MilesToMeters (Convert.ToDouble (value));
					}

					Goals.Meters = meters;
					break;
				case 2:
					Goals.CaloriesBurned = (int)Math.Round(Convert.ToDouble(value));
					// Keeps NetCalories in step and tells the view to refresh the read-only row 4
					// in section 0.
					Goals.NetCalories = Goals.CaloriesConsumed - Goals.CaloriesBurned;
					FormRowValueChanged (new FormRowValueUpdateArgs(0, 4, Goals.NetCalories.ToString()));
					break;
				case 3:
					Goals.CaloriesConsumed = (int)Math.Round(Convert.ToDouble(value));
					Goals.NetCalories = Goals.CaloriesConsumed - Goals.CaloriesBurned;
					FormRowValueChanged (new FormRowValueUpdateArgs(0, 4, Goals.NetCalories.ToString()));
					break;
				case 4:
					break;
				case 5:
					Goals.SleepMinutes = Convert.ToInt32 (value);
					break;
			}
		}

		public override TimeSpan? GetTimeSpanForRow (int section, int row)
		{
			if (row == 5)
			{
				// Splits the total minutes, so 450 gives 7 hours and 30 minutes.
				var hours = Goals.SleepMinutes / 60;
				var minutes = Goals.SleepMinutes % 60;
				TimeSpan t = new TimeSpan (hours, minutes, 0);
				return t;
			}
			else
			{
				return null;
			}
		}

		#endregion
		#region - - is dirty - -
		/// <summary>
		/// Set by every SetValueAtRow call and never cleared in this class.
		/// </summary>
		private bool dirty = false;
		public void Dirty()
		{
			dirty = true;
		}
		public bool IsDirty()
		{
			return dirty;
		}
		#endregion

		public virtual void SaveDeviceGoals()
		{
			BusinessLayer.SaveDeviceGoals (Goals);
		}
	}
}
