/*
 * Supplies the four fixed rows of an automatic-workout settings list: labels, a formatted time
 * detail for the time row, and switch state for the two toggle rows. The user and band setting are
 * read once at construction, and only when the business layer is signed in; otherwise they stay
 * null, and detail and switch queries return empty or false.
 */
using bellalio;

namespace FitnessBandCore
{
    public class AutoWorkoutListProvider : ListProvider
    {
        public FitnessBandSetting Setting { get; set; }
        public UserDetailsResponse.User User { get; set; }
		public BusinessLayer BusinessLayer { get; set; }

		public AutoWorkoutListProvider(BusinessLayer businessLayer)
		{
			this.BusinessLayer = businessLayer;
			// A null or unauthenticated layer leaves User and Setting null.
			if (businessLayer != null && businessLayer.IsAuthenticated ()) 
			{
				User = businessLayer.UserSession.User;
				Setting = BusinessLayer.GetFitnessBandSetting ();
			}
		}

		public override int GetRowCount (int section)
		{
			return 4;
		}

		public override int GetSectionCount ()
        {
	        return 1;
        }

		public override string GetSectionHeaderText(int section)
		{
			return string.Empty;
		}

		public override string GetSectionFooterText(int section)
		{
			return string.Empty;
		}

        public override string GetTextForRow(int section, int row)
        {
			switch (row) {
			case 0:
				return Vernacular.Catalog.GetString("On/Off");
			case 1:
				return Vernacular.Catalog.GetString("Re-Generate or Generate Now");
			case 2:
				return Vernacular.Catalog.GetString("Set Time");
			case 3:
				return Vernacular.Catalog.GetString("Send Me Reminder On/Off");
			default:
				return string.Empty;
			}
        }

        public override string GetDetailTextForRow(int section, int row)
        {
            if (Setting == null) return string.Empty;
			switch(row) {
			case 2:
				int hour = User.AutoWorkoutHour;
				int minute = User.AutoWorkoutMinute;
				// 12-hour examples: hour 0 gives "12:05am", 9 gives "9:05am", 12 gives "12:05pm"
				// and 13 gives "1:05pm"; minutes are always padded to two digits.
				if (Setting.IsTwelveHourClock)
				{
					if (hour >= 12)
					{
						if (hour == 12) {
							return string.Format("{0}:{1:D2}pm", hour, minute);
						} else {
							return string.Format("{0}:{1:D2}pm", hour % 12, minute);
						}
					}
					else
					{
						if (hour == 0) {
							return string.Format("{0}:{1:D2}am", 12, minute);
						} else {
							return string.Format("{0}:{1:D2}am", hour, minute);
						}
					}
				}
				else
				{
					return string.Format("{0}:{1:D2}", hour, minute);
				}
			}
			return string.Empty;
        }

		public bool SwitchSettingAtRow(int section, int row)
		{
			if (Setting != null) {
				switch (row) {
				// Returns the opposite of the stored flag, the value the switch would move to.
				case 0: return !User.IsAutoWorkoutOn;
				case 3: return !User.IsPushNoteOn;
				}
			}
			return false;
		}

		public bool IsSwitchCell(int section, int row)
		{
			// Rows 0 and 3 match the two cases SwitchSettingAtRow answers.
			return row == 0 || row == 3;
		}

    }
}
