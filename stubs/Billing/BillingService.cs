// Stand-in for the mobile billing service (in-app purchases through Google Play or the App Store)
// that the store's IngameStore calls. It answers unpaid: a purchase never completes, product
// details come back empty and a restore finds nothing. Only a test that sets paid makes a purchase
// complete, and a restore then finds what was bought.
using System;
using System.Collections.Generic;

namespace Billing
{
	public static class BillingService
	{
		/// <summary>Set only by tests: purchases complete.</summary>
		public static bool paid = false;

		static List<string> bought = new List<string>();

		public static void QueryProducts(string[] _skus, Action<ProductDetails[]> _callback)
		{
			_callback(new ProductDetails[0]);
		}

		public static void Purchase(string _sku, Action<bool> _callback)
		{
			if (paid)
				bought.Add(_sku);
			_callback(paid);
		}

		public static void Restore(Action<string[]> _callback)
		{
			_callback(paid ? bought.ToArray() : new string[0]);
		}
	}
}
