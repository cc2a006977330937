// Stand-in for NGUI's BetterList<T>: only Add, Remove, Contains and foreach, which TickMgr calls.
// foreach walks by index, so a tick may add or remove ticks while the list is being walked.
using System.Collections.Generic;

public class BetterList<T>
{
	readonly List<T> items = new List<T>();

	public void Add(T item)
	{
		items.Add(item);
	}

	public bool Remove(T item)
	{
		return items.Remove(item);
	}

	public bool Contains(T item)
	{
		return items.Contains(item);
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < items.Count; i++) yield return items[i];
	}
}
