using System;
using System.Collections.Generic;

namespace Dranefen.PluginsInterface.AutoDesigner
{
	/// <summary>
	/// A container for the pages.
	/// </summary>
	public sealed class PagesContainer : IEnumerable<Page>
	{
		private List<Page> _pages = new List<Page>();

		public PagesContainer()
		{ }

		/// <summary>
		/// Adds the page.
		/// </summary>
		/// <param name="page">The page.</param>
		public void AddPage(Page page)
		{
			_pages.Add(page);
		}

		/// <summary>
		/// Inserts the page before some page.
		/// </summary>
		/// <param name="page">The page.</param>
		/// <param name="index">The index.</param>
		public void InsertPageBefore(Page page, int index)
		{
			_pages.Insert(index, page);
		}

		/// <summary>
		/// Inserts the page before some page.
		/// </summary>
		/// <param name="page">The page.</param>
		/// <param name="beforePage">The before page.</param>
		public void InsertPageBefore(Page page, Page beforePage)
		{
			// If beforePage is not in the list, IndexOf returns -1 and Insert throws
			// ArgumentOutOfRangeException.
			_pages.Insert(_pages.IndexOf(beforePage), page);
		}

		/// <summary>
		/// Inserts the page after some page.
		/// </summary>
		/// <param name="page">The page.</param>
		/// <param name="afterPage">The after page.</param>
		public void InsertPageAfter(Page page, Page afterPage)
		{
			// If afterPage is absent, IndexOf gives -1, so the page is inserted at the front.
			_pages.Insert(_pages.IndexOf(afterPage)+1, page);
		}

		/// <summary>
		/// Inserts the page after some page.
		/// </summary>
		/// <param name="page">The page.</param>
		/// <param name="index">The index.</param>
		public void InsertPageAfter(Page page, int index)
		{
			// The index is clamped to the count, so an index past the end appends; a negative
			// index below -1 still throws.
			_pages.Insert(Math.Min(index+1, _pages.Count), page);
		}

		/// <summary>
		/// Removes the page.
		/// </summary>
		/// <param name="page">The page.</param>
		public void RemovePage(Page page)
		{
			// Removing a page that is not present does nothing.
			bool res = _pages.Remove(page);
		}

		/// <summary>
		/// Swaps the specified x.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		public void Swap(Page x, Page y)
		{
			// Both pages must be present; a missing one gives index -1 and the indexer throws.
			// Swapping a page with itself leaves the list unchanged.
			int indexOfx = _pages.IndexOf(x);
			int indexOfy = _pages.IndexOf(y);
			Page temp = _pages[indexOfx];
			_pages[indexOfx] = _pages[indexOfy];
			_pages[indexOfy] = temp;
		}

		#region IEnumerable Members

		public System.Collections.IEnumerator GetEnumerator()
		{
			return _pages.GetEnumerator();
		}

		#endregion

		#region IEnumerable<Page> Members

		IEnumerator<Page> IEnumerable<Page>.GetEnumerator()
		{
			return _pages.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Gets or sets the <see cref="Page"/> at the specified index.
		/// </summary>
		public Page this[int index]
		{
			get { return _pages[index]; }
			// The setter replaces in place and cannot grow the list.
			set { _pages[index] = value; }
		}

		/// <summary>
		/// Indexes the of.
		/// </summary>
		/// <param name="page">The page.</param>
		public int IndexOf(Page page)
		{
			return _pages.IndexOf(page);
		}

		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <value>The count.</value>
		public int Count
		{
			get { return _pages.Count; }
		}
	}
}
