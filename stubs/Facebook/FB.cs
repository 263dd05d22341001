// Stands in for the Facebook SDK's static entry point (Facebook.Unity.FB): it starts at once and
// records the purchases it is given.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		/// <summary>
		/// What LogPurchase was given, one entry a call: price, currency, parameters.
		/// </summary>
		public static List<Tuple<float, string, Dictionary<string, object>>> purchases = new List<Tuple<float, string, Dictionary<string, object>>>();
		public static int appActivations;

		/// A fresh start of the engine is a fresh start of the SDK.
		static FB() { UnityEngine.EngineHost.onReset += () => { IsInitialized = false; purchases.Clear(); appActivations = 0; }; }

		public static void Init(Action _onInitComplete)
		{
			IsInitialized = true;
			_onInitComplete();
		}

		public static void ActivateApp()
		{
			appActivations++;
		}

		public static void LogPurchase(float _price, string _currency, Dictionary<string, object> _parameters)
		{
			purchases.Add(Tuple.Create(_price, _currency, _parameters));
		}
	}
}
