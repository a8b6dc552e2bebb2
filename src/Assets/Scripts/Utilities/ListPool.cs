/*
 * One shared pool of lists per element type: Borrow pops a list that was cleared on Return, or
 * makes a new one.
 */
using System.Collections.Generic;

namespace Utilities
{
	public class ListPool<T>
	{
		public static readonly ListPool<T> instance = new ListPool<T>();

		readonly Stack<List<T>> pool = new Stack<List<T>>();

		public List<T> Borrow()
		{
			return pool.Count > 0 ? pool.Pop() : new List<T>();
		}

		public void Return( List<T> list )
		{
			list.Clear();
			pool.Push( list );
		}
	}
}
