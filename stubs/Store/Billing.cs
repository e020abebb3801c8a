// Stand-in for the app store's billing service. No store can be reached here: no product has a
// price, and every purchase comes back unpaid. Only a test's own call makes a purchase paid.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace Store
{
	public struct Product
	{
		public float price;
		public string currencyPrefix;
	}

	public static class Billing
	{
		static readonly HashSet<string> paidByTest = new HashSet<string>();

		// No store answers, so the callback gets no products.
		public static void requestProductData(string[] productIDs, Action<Dictionary<string, Product>> onReceived)
		{
			Engine.Out.WriteLine("Store: product data for " + string.Join(", ", productIDs) + " unavailable");
			onReceived(null);
		}

		public static void purchaseProduct(string productID, Action<string, bool> onFinished)
		{
			bool paid = paidByTest.Remove(productID);
			Engine.Out.WriteLine("Store: purchase " + productID + (paid ? " paid" : " unpaid"));
			onFinished(productID, paid);
		}

		// For tests alone: the next purchase of this product is paid.
		public static void payNextPurchaseInTest(string productID)
		{
			paidByTest.Add(productID);
		}
	}
}
