/*
 * Runs a purchase as a chain of asynchronous steps, each started from the previous step's
 * callback: card number check, card type mapping, a CyberSource payment profile, a billing-info
 * update, order creation and finally the charge. Each public entry point builds a fresh
 * BillingHelper whose fields carry the inputs and the derived card type through the chain, so
 * separate purchases share no instance state. A failing step reports through the caller's callback
 * with the stage where it stopped, and no later step runs. Success reports the charge response.
 * ActivateMembership skips the card and billing steps and starts at order creation.
 */
using System;
using System.Collections.Generic;

namespace bellalio
{
	public class BillingHelper
	{
		public static readonly string MONTHLY_MEMBERSHIP_ID = "509af4a762bad3154b000038";
		public static readonly string ONE_YEAR_MEMBERSHIP_ID = "509af4ba62bad3154b000039";

		private static readonly float MONTHLY_PRICE = 9.99f;
		private static readonly int ONE_YEAR_PRICE = 99;
		private static readonly int TWO_YEAR_PRICE = 149;

		public static class CardType 
		{
			public static readonly string VISA = "visa";
			public static readonly string DISCOVER = "discover";
			public static readonly string MASTERCARD = "mastercard";
			public static readonly string AMEX = "amex";
		}

		public enum MembershipType
		{
			MONTHLY,
			ONE_YEAR,
			TWO_YEAR,
			ACTIVATION
		}

		/// <summary>
		/// Returns the price as text formatted with the current culture, so MONTHLY may come out as
		/// 9.99 or 9,99; ACTIVATION, or any value outside the switch, gives an empty string.
		/// </summary>
		public static string GetPlanPrice(MembershipType memType) {
			switch(memType) {
				case MembershipType.MONTHLY:
					return MONTHLY_PRICE.ToString();
				case MembershipType.ONE_YEAR:
					return ONE_YEAR_PRICE.ToString();
				case MembershipType.TWO_YEAR:
					return TWO_YEAR_PRICE.ToString();
			}

			return string.Empty;
		}

		/// <summary>
		/// Per-purchase inputs copied in by the static entry points and read later by the async
		/// steps; cardType is the only one set by the chain itself, in TrySetCardType.
		/// </summary>
		private string accessToken;
		private string userId;
		private string firstName;
		private string lastName;
		private string postalCode;
		private string email;
		private string cardNumber;
		private string expirationMonth;
		private string expirationYear;
		private string cvCode;
		private string currency;
		private string cardType;
		private string itemId;
		private string country;
		/// <summary>
		/// Entry points overwrite this with whatever the caller passes, which may be null, and
		/// CreateOrder sends it with the order.
		/// </summary>
		private string promoCode = string.Empty;

		/// <summary>
		/// Receives the BillingResult that ends the chain; the entry points return early when it is
		/// null, so no step starts without a receiver.
		/// </summary>
		private Action<BillingResult> callback;

		/// <summary>
		/// On failure only Success=false, Message and ErrorOccuredAtStage are filled. On success
		/// OrderResponse holds the charge response, and ErrorOccuredAtStage keeps its default,
		/// INVALID_CARD_NUMBER, so callers must check Success first.
		/// </summary>
		public class BillingResult
		{
			public enum ErrorStage
			{
				INVALID_CARD_NUMBER,
				INCOMPATIBLE_CARD_TYPE,
				CYBER_SOURCE,
				BILLING_UPDATE,
				CREATE_ORDER,
				CHARGE_ORDER
			}

			public bool Success { get; set; }
			public string Message { get; set; }
			public ErrorStage ErrorOccuredAtStage { get; set; }
			public NewPostOrderResponse OrderResponse { get; set; }
		}

		/// <summary>
		/// Creates and charges an order for the membership item without any card or CyberSource
		/// step. Only MONTHLY and ONE_YEAR set an item id; other types leave itemId null when the
		/// order is built.
		/// </summary>
		public static void ActivateMembership(string accessToken, string promoCode, MembershipType memType, Action<BillingResult> callback) {
			if (callback == null) {
				return;
			}

			BillingHelper helper = new BillingHelper();
			helper.accessToken = accessToken;
			helper.callback = callback;
			helper.promoCode = promoCode;

			switch (memType) {
				case MembershipType.MONTHLY:
					helper.itemId = MONTHLY_MEMBERSHIP_ID;
					break;
				case MembershipType.ONE_YEAR:
					helper.itemId = ONE_YEAR_MEMBERSHIP_ID;
					break;
			}

			helper.CreateOrder();
		}

		/// <summary>
		/// Convenience overload that forwards with an empty promo code.
		/// </summary>
		public static void BillMembership(string accessToken, string userId, string firstName, string lastName, string postalCode, string email, string cardNumber, string expirationMonth,
				string expirationYear, string cvCode, string currency, string country, MembershipType memType, Action<BillingResult> callback) 
		{
			BillMembership (accessToken, userId, firstName, lastName, postalCode, email, cardNumber, expirationMonth, expirationYear, cvCode, currency, country, 
				string.Empty, memType, callback);
		}

		public static void BillMembership(string accessToken, string userId, string firstName, string lastName, string postalCode, string email, string cardNumber, string expirationMonth,
				string expirationYear, string cvCode, string currency, string country, string promoCode, MembershipType memType, Action<BillingResult> callback) 
		{		
			// Starts empty; only MONTHLY and ONE_YEAR pick a membership item, so TWO_YEAR and
			// ACTIVATION pass an empty id on to BillItem.
			var itemId = string.Empty;

			switch (memType) 
			{
				case MembershipType.MONTHLY:
					itemId = MONTHLY_MEMBERSHIP_ID;
					break;
				case MembershipType.ONE_YEAR:
					itemId = ONE_YEAR_MEMBERSHIP_ID;
					break;
			}

			BillItem (accessToken, userId, firstName, lastName, postalCode, email, cardNumber, expirationMonth, expirationYear, cvCode, currency, itemId, country, promoCode, callback);
		}

		/// <summary>
		/// Entry point for card purchases. It copies every argument onto a new helper, runs the two
		/// synchronous card checks and then hands off to the asynchronous CyberSource step, so
		/// control returns to the caller before the purchase finishes.
		/// </summary>
		public static void BillItem(string accessToken, string userId, string firstName, string lastName, string postalCode, string email, string cardNumber, string expirationMonth,
				string expirationYear, string cvCode, string currency, string itemID, string country, string promoCode, Action<BillingResult> callback) {
			if (callback == null) {
				return;
			}

			BillingHelper helper = new BillingHelper();
			helper.accessToken = accessToken;
			helper.userId = userId;
			helper.firstName = firstName;
			helper.lastName = lastName;
			helper.postalCode = postalCode;
			helper.email = email;
			helper.cardNumber = cardNumber;
			helper.expirationMonth = expirationMonth;
			helper.expirationYear = expirationYear;
			helper.cvCode = cvCode;
			helper.currency = currency;
			helper.itemId = itemID;
			helper.country = country;
			helper.callback = callback;
			helper.promoCode = promoCode;

			//Step 1 - Validate card number
			if (!helper.IsValidCardNumber()) {
				helper.CallbackWithError ("Invalid Card Number", BillingResult.ErrorStage.INVALID_CARD_NUMBER);
				return;
			}

			//Step 2 - Validate card is compatible and obtain card type code
			if (!helper.TrySetCardType()) {
				helper.CallbackWithError ("Incompatible Card Type", BillingResult.ErrorStage.INCOMPATIBLE_CARD_TYPE);
				return;
			}

			//Step 3 - CyberSource subscription
			helper.GetCyberSourceSubId();
		}

		/// <summary>
		/// Reports a failed stage. Each step that fails calls this and then stops, so no later step
		/// runs.
		/// </summary>
		private void CallbackWithError(string msg, BillingResult.ErrorStage stage) {
			if (callback != null) {
				callback (new BillingResult { Success = false, ErrorOccuredAtStage = stage, Message = msg });
			}
		}

		private bool IsValidCardNumber() {
			return CreditCardUtility.IsValidNumber(cardNumber);
		}

		/// <summary>
		/// Maps the detected card type to the lowercase names sent with the billing update. An
		/// unrecognized number, or any detected type outside the four cases, returns false, which
		/// BillItem reports as INCOMPATIBLE_CARD_TYPE.
		/// </summary>
		private bool TrySetCardType() {
			var type = CreditCardUtility.GetCardTypeFromNumber(cardNumber);

			if (type != null) {
				switch (type) {
					case CreditCardTypeType.Visa:
						cardType = BillingHelper.CardType.VISA;
						return true;
					case CreditCardTypeType.Discover:
						cardType = BillingHelper.CardType.DISCOVER;
						return true;
					case CreditCardTypeType.MasterCard:
						cardType = BillingHelper.CardType.MASTERCARD;
						return true;
					case CreditCardTypeType.Amex:
						cardType = BillingHelper.CardType.AMEX;
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The subscription id comes back on CyberSourceHelper's background task, so the rest of
		/// the chain starts from that thread. A null or empty id means every attempt failed or the
		/// reply did not validate.
		/// </summary>
		private void GetCyberSourceSubId() {
			CyberSourceHelper.GetSubscriptionId (userId, firstName, lastName, postalCode, email, cardNumber, expirationMonth, expirationYear, cvCode, currency, (string subId) => {
				if (string.IsNullOrEmpty(subId)) {
					CallbackWithError ("CyberSource Failed", BillingResult.ErrorStage.CYBER_SOURCE);
					return;
				}

				UpdateBillingInfo(subId);
			});
		}

		private void UpdateBillingInfo(string subId) {
			// Stores the subscription id and card details on the account under the provider name
			// cybersource. Any non-null response counts as success and moves on to the order.
			new NewBillingRequest (accessToken, userId, cardType, subId, expirationMonth, expirationYear, postalCode, country, "cybersource")
				.Execute ((NewBillingResponse response) => {
					if (response == null) {
						CallbackWithError("Failed To Update Billing Info", BillingResult.ErrorStage.BILLING_UPDATE);
					}
					else {
						CreateOrder();
					}
				});
		}

		private void CreateOrder() {
			// The order holds exactly one line: the selected item with quantity 1.
			var list = new List<NewPostOrderRequest.OrderItem>() {
				new NewPostOrderRequest.OrderItem () {
					id = itemId,
					quantity = 1
				}
			};

			new NewPostOrderRequest (accessToken, list, promoCode)
				.Execute ((NewPostOrderResponse response) => {
					// An order without an id cannot be charged, so an empty id is treated like no
					// response.
					if (response == null || string.IsNullOrEmpty(response.id)) {
						CallbackWithError("Failed To Create Order", BillingResult.ErrorStage.CREATE_ORDER);
					}
					else {
						ChargeOrder(response.id);
					}
				});
		}

		private void ChargeOrder(string orderId) {
			new NewChargeRequest (accessToken, orderId)
				.Execute ((NewPostOrderResponse response) => {
					// The charge counts only when order_charged is true; a response with the flag
					// false still fails at CHARGE_ORDER.
					if (response == null || !response.order_charged) {
						CallbackWithError("Failed To Charge Order", BillingResult.ErrorStage.CHARGE_ORDER);
					}
					else {
						if (callback != null) {
							callback (new BillingResult { Success = true, Message = "Order Sucessfully Charged", OrderResponse = response });
						}
					}
				});
		}
	}
}
