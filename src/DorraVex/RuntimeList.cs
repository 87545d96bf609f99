/*
 * A ScriptableObject-held list that ignores duplicate adds and removals of absent items, so
 * separate objects can share one runtime collection.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
	public abstract class RuntimeList<T> : ScriptableObject
	{
		public List<T> Items = new List<T>();

		public void Add(T thing)
		{
			if (!Items.Contains(thing))
				Items.Add(thing);
		}

		public void Remove(T thing)
		{
			if (Items.Contains(thing))
				Items.Remove(thing);
		}
	}
}
