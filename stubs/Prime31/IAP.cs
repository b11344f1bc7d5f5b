// Stand-in for the Prime31 in-app purchase plugin's IAP class: answers product requests with
// one product per id; billing answers unpaid unless a test marked the product paid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class IAP
	{
		static readonly HashSet<string> paid = new HashSet<string>();

		// Ids of every purchase attempt since the last reset, in order.
		public static readonly List<string> PurchaseAttempts = new List<string>();

		// Test hook: from now on, buying this product succeeds.
		public static void MarkPaidForTest(string productId)
		{
			paid.Add(productId);
			Debug.Log("[IAP] (test) product marked paid: " + productId);
		}

		// Test hook: forgets paid products and purchase attempts.
		public static void ResetForTest()
		{
			paid.Clear();
			PurchaseAttempts.Clear();
		}

		public static void init(string key)
		{
			Debug.Log("[IAP] init key=" + key);
		}

		public static void requestProductData(string[] productIds, string[] skus, Action<List<IAPProduct>> completion)
		{
			string[] ids = productIds != null ? productIds : skus;
			List<IAPProduct> products = new List<IAPProduct>();
			if (ids != null)
			{
				foreach (string id in ids)
				{
					IAPProduct p = new IAPProduct();
					p.productId = id;
					p.title = id;
					p.description = id;
					p.price = "0.99";
					products.Add(p);
				}
			}
			Debug.Log("[IAP] requestProductData: answering " + products.Count + " products");
			if (completion != null)
				completion(products);
		}

		public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completion)
		{
			PurchaseAttempts.Add(productId);
			if (paid.Contains(productId))
			{
				Debug.Log("[IAP] purchaseNonconsumableProduct " + productId + ": paid");
				if (completion != null)
					completion(true, null);
			}
			else
			{
				Debug.Log("[IAP] purchaseNonconsumableProduct " + productId + ": not paid");
				if (completion != null)
					completion(false, "billing declined: product " + productId + " was not paid");
			}
		}
	}
}
