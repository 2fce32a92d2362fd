// Stand-in for the store's in-app billing service (Google Play billing / App Store): the product
// catalogue with prices, and purchases that come back unpaid. Only a test may set Approve.
using System;
using System.Collections.Generic;

namespace Services
{
	public static class Billing
	{
		/// <summary>Tests only: while true, purchases come back paid. Nothing in src or host sets it.</summary>
		internal static bool Approve;

		public static bool Supported = true;

		private static readonly Dictionary<string, string> m_Prices = new Dictionary<string, string>
		{
			{ "rupex_bag", "$0.99" }, { "rupex_suitcase", "$4.99" }, { "rupex_safe", "$19.99" },
			{ "combo_start", "$1.99" }, { "golden_keys", "$2.99" }
		};

		public static string GetPrice(string productId)
		{
			return m_Prices[productId];
		}

		/// <summary>Answers at once: onPaid(productId) when approved, otherwise onFailed(productId, reason).</summary>
		public static void Purchase(string productId, Action<string> onPaid, Action<string, string> onFailed)
		{
			if(Approve) onPaid(productId);
			else onFailed(productId, "Payment not completed");
		}
	}
}
