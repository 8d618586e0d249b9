/*
 * Holds one daily goal's category, type and numeric target, all set by the constructor.
 */
namespace bellalio {
	public class NewDailyGoal {
		public NewDailyGoal (string category, string type, double target) {
			this.category = category;
			this.type = type;
			this.target = target;
		}

		public string category { get; set; }
		public string type { get; set; }
		public double target { get; set; }
	}
}
