/*
 * A plain data holder for billing details. It is used both as the billing request body and as the
 * parsed reply, and its lowercase property names match the JSON field names.
 */
namespace bellalio
{
	public class NewBillingResponse
	{
		public NewBillingResponse ()
		{
		}

		public string type {
			get;
			set;
		}

		public string token {
			get;
			set;
		}

		public string month {
			get;
			set;
		}

		public string year {
			get;
			set;
		}

		public string zip {
			get;
			set;
		}

		public string country {
			get;
			set;
		}

		public string tokenizer {
			get;
			set;
		}
	}
}
