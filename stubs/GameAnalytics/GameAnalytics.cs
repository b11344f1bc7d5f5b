// Stand-in for the GameAnalytics SDK's GameAnalytics class: records business events in a
// public list and logs them; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public class BusinessEvent
	{
		public string currency;
		public int amount;
		public string itemType;
		public string itemId;
		public string cartType;
	}

	public class GameAnalytics
	{
		// Every business event since the start (tests may Clear it).
		public static readonly List<BusinessEvent> BusinessEvents = new List<BusinessEvent>();

		public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
		{
			BusinessEvent e = new BusinessEvent();
			e.currency = currency;
			e.amount = amount;
			e.itemType = itemType;
			e.itemId = itemId;
			e.cartType = cartType;
			BusinessEvents.Add(e);
			Debug.Log("[GameAnalytics] NewBusinessEvent currency=" + currency + " amount=" + amount + " itemType=" + itemType + " itemId=" + itemId + " cartType=" + cartType);
		}
	}
}
