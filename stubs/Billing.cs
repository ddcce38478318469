// Stand-in for the Google Play billing plug-in (Prime31) and the maker's Cross.Android wrapper and
// device data. Billing is not rebuilt: it answers unpaid. Only a test's own call sets paidForTest.
using System;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public string orderId;
	}
}

namespace Cross.Android
{
	[Serializable]
	public class BillingProductId
	{
		public string productId;
	}

	public class BillingControllerCustom : MonoBehaviour
	{
		internal static bool paidForTest;

		public BillingProductId BillingProductId;

		public void OnClickExecuteOnCode()
		{
			if (!paidForTest)
			{
				SendMessage("BuyFailure");
				return;
			}
			SendMessage("BuySuccess1");
			SendMessage("BuySuccess2", new Prime31.GooglePurchase { productId = BillingProductId.productId, orderId = Guid.NewGuid().ToString() });
		}
	}

	public static class UserData
	{
		// The region of the system locale: LANG=ja_JP.UTF-8 gives JP.
		public static string CountryCode
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				int i = lang.IndexOf('_');
				return i >= 0 && lang.Length >= i + 3 ? lang.Substring(i + 1, 2).ToUpperInvariant() : "US";
			}
		}
	}
}
