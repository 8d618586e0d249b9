/*
 * Holds the order returned by the order and charge requests, with properties filled from JSON
 * fields of the same lowercase names. Dates arrive as strings and are not parsed here, and money
 * amounts are doubles. Line items are kept in the nested Item type, each carrying its own price
 * and tax.
 */
using System.Collections.Generic;

namespace bellalio
{
	/// <summary>
	/// New post order response.
	/// </summary>
	public class NewPostOrderResponse
	{
		/// <summary>
		/// Gets the item id.
		/// </summary>
		/// <value>The item id.</value>
		public string id { get; set;}

		/// <summary>
		/// Gets the user identifier.
		/// </summary>
		/// <value>The user identifier.</value>
		public string user_id{ get; set;}

		/// <summary>
		/// Gets the order number.
		/// </summary>
		/// <value>The order number.</value>
		public string order_number{ get; set;}

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <value>The items.</value>
		public List<Item> items{ get; set;}

		/// <summary>
		/// Gets the date of the order
		/// </summary>
		/// <value>The order date in UTC</value>
		public string order_date{ get; set;}

		/// <summary>
		/// Returns if the order has been charged
		/// </summary>
		/// <value><c>true</c> if this instance is order charged; otherwise, <c>false</c>.</value>
		public bool order_charged{ get; set;}

		/// <summary>
		/// Gets the order charged date in UTC.
		/// </summary>
		/// <value>The order charged date in UTC.</value>
		public string order_charged_date{ get; set;}

		/// <summary>
		/// Gets the ship total.
		/// </summary>
		/// <value>The ship total.</value>
		public double ship_total{ get; set;}

		/// <summary>
		/// Gets the tax total.
		/// </summary>
		/// <value>The tax total.</value>
		public double tax_total{ get; set;}

		/// <summary>
		/// Gets the item total.
		/// </summary>
		/// <value>The item total.</value>
		public double item_total{ get; set;}

		/// <summary>
		/// Gets the total.
		/// </summary>
		/// <value>The total.</value>
		public double total{ get; set;}

		/// <summary>
		/// Gets if the order is prorated.
		/// </summary>
		/// <value>if it's prorated <c>true</c>; otherwise, <c>false</c>.</value>
		public bool prorated{ get; set;}

		public bool approval_order{ get; set;}

		/// <summary>
		/// Adds price and tax to the id and quantity fields that the order request sends for each
		/// line.
		/// </summary>
		public class Item
		{
			/// <summary>
			/// Gets the order item id.
			/// </summary>
			/// <value>The order item id.</value>
			public string id { get; set; }

			/// <summary>
			/// Gets the quantity.
			/// </summary>
			/// <value>The quantity.</value>
			public int quantity { get; set; }

			/// <summary>
			/// Gets the pwrice.
			/// </summary>
			/// <value>The price.</value>
			public double price { get; set; }

			/// <summary>
			/// Gets the tax.
			/// </summary>
			/// <value>The tax.</value>
			public double tax { get; set; }
		}


	}

}
