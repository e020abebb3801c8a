// Stand-in for the app store's billing service. No store can be reached here: the products and
// prices are those of its catalog (products.txt beside it: id;price;currency prefix), and every
// purchase comes back unpaid. Only a test's own call makes a purchase paid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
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

		// The catalog's products among those asked for.
		public static void requestProductData(string[] productIDs, Action<Dictionary<string, Product>> onReceived)
		{
			Dictionary<string, Product> products = new Dictionary<string, Product>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Store", "products.txt")))
			{
				string[] f = line.Split(';');
				if (Array.IndexOf(productIDs, f[0]) >= 0)
				{
					products[f[0]] = new Product { price = float.Parse(f[1], CultureInfo.InvariantCulture), currencyPrefix = f[2] };
				}
			}
			Engine.Out.WriteLine("Store: " + products.Count + " of " + productIDs.Length + " products found");
			onReceived(products);
		}

		public static void purchaseProduct(string productID, Action<string, bool> onFinished)
		{
			bool paid = paidByTest.Remove(productID);
			Engine.Out.WriteLine("Store: purchase " + productID + (paid ? " paid" : " unpaid"));
			onFinished(productID, paid);
		}

		// For tests alone: the next purchase of this product is paid.
		internal static void payNextPurchaseInTest(string productID)
		{
			paidByTest.Add(productID);
		}
	}
}
