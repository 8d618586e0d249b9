/*
 * Holds calorie figures as whole numbers: logged and remaining calories for each of six meals, and
 * a total that also carries the target.
 */
namespace bellalio {
	public class CalorieTargetsResponse {
		/// <summary>
		/// Each meal class has the same two int fields. A meal missing from the reply leaves its
		/// property null, and a missing number stays 0.
		/// </summary>
		public class Breakfast {
			public int remaining { get; set; }
			public int logged { get; set; }
		}
		public class Lunch {
			public int remaining { get; set; }
			public int logged { get; set; }
		}
		public class Dinner {
			public int remaining { get; set; }
			public int logged { get; set; }
		}
		public class MorningSnack {
			public int remaining { get; set; }
			public int logged { get; set; }
		}
		public class AfternoonSnack {
			public int remaining { get; set; }
			public int logged { get; set; }
		}
		public class EveningSnack {
			public int remaining { get; set; }
			public int logged { get; set; }
		}
		/// <summary>
		/// Only the total carries a target alongside logged and remaining.
		/// </summary>
		public class Total {
			public int logged { get; set; }
			public int remaining { get; set; }
			public int target { get; set; }
		}
		public Breakfast breakfast { get; set; }
		public Lunch lunch { get; set; }
		public Dinner dinner { get; set; }
		public MorningSnack morning_snack { get; set; }
		public AfternoonSnack afternoon_snack { get; set; }
		public EveningSnack evening_snack { get; set; }
		public Total total { get; set; }
	}
}
