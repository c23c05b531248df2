using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Press.MVC.Data
{
	/// <summary>
	/// A list whose query runs the first time the list is read.
	/// </summary>
	public class LazyList<T> : IEnumerable<T>
	{
		IQueryable<T> _query;
		List<T> _items;
		public LazyList(IQueryable<T> query)
		{
			this._query = query;
		}

		List<T> Items => _items ?? (_items = _query.ToList());

		public int Count => Items.Count;

		public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
