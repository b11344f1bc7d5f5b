// Stand-in for the Prime31 plugin's Utils: logObject logs an object (a list: each element).
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public class Utils
	{
		public static void logObject(object obj)
		{
			if (obj == null)
			{
				Debug.Log("[IAP] null");
				return;
			}
			IEnumerable list = obj as IEnumerable;
			if (list != null && !(obj is string))
			{
				foreach (object item in list)
					Debug.Log("[IAP] " + (item == null ? "null" : item.ToString()));
				return;
			}
			Debug.Log("[IAP] " + obj);
		}
	}
}
