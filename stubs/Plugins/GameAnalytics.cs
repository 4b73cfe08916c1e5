// Stand-in for the GameAnalytics plug-in: events are printed, nothing goes over the network.
using System;

namespace GA
{
	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName) { Console.WriteLine("[GA] Design " + eventName); }
		}

		public static class Business
		{
			public static void NewEvent(string eventName, string currency, int amount)
			{
				Console.WriteLine(string.Format("[GA] Business {0} {1} {2}", eventName, currency, amount));
			}
		}
	}
}
