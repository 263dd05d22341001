/*
 * Sends a purchase to Facebook's app event logging, with the product id attached under "sku".
 */
using System.Collections.Generic;

public static class FacebookWrapper
{
	public static void LogPurchase(string _sku, string _currency, float _price)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["sku"] = _sku;
		Facebook.Unity.FB.LogPurchase(_price, _currency, parameters);
	}
}
