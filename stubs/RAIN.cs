// Stand-in for the RAIN AI package (RAIN.Core): a rig whose working memory keeps items by name.
// Its behaviour trees are not rebuilt; the host sets the items they would set.
using System.Collections.Generic;
using UnityEngine;

namespace RAIN.Core
{
	public class AIRig : MonoBehaviour
	{
		public AI AI = new AI();
	}

	public class AI
	{
		public WorkingMemory WorkingMemory = new WorkingMemory();
	}

	public class WorkingMemory
	{
		readonly Dictionary<string, object> items = new Dictionary<string, object>();

		public T GetItem<T>(string itemName) { return items.TryGetValue(itemName, out object item) ? (T)item : default(T); }

		public void SetItem<T>(string itemName, T value) { items[itemName] = value; }
	}
}
