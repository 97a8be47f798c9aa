/*
 * PageType is an unchangeable id, friendly name and description. PageTypesCollection keeps page
 * types both in a dictionary by id and in a list in insertion order. AddType writes to both stores
 * and Clear empties both, so lookup by id and by position stay in step.
 */
using System.Collections.Generic;

namespace Dranefen.PluginsInterface.AutoDesigner
{
	public sealed class PageType
	{
		private string _id;
		private string _name;
		private string _description;

		public PageType(string id, string friendlyName, string description)
		{
			_id = id;
			_name = friendlyName;
			_description = description;
		}

		public string Id
		{
			get { return _id; }
		}

		public string FriendlyName
		{
			get {return _name; }
		}

		public string Description
		{
			get { return _description; }
		}

		public override string ToString()
		{
			return _name;
		}
	}

	public class PageTypesCollection : IEnumerable<PageType>
	{
		Dictionary<string, PageType> _idItems = new Dictionary<string, PageType>();
		List<PageType> _enumerableList = new List<PageType>();

		public PageTypesCollection()
		{}

		public void AddType(PageType type)
		{
			// The dictionary is written first, so a duplicate id throws before the list changes
			// and the two stores stay consistent.
			_idItems.Add(type.Id, type);
			_enumerableList.Add(type);
		}

		public void Clear()
		{
			_enumerableList.Clear();
			_idItems.Clear();
		}

		public PageType this[string typeId]
		{
			get { return this._idItems[typeId]; }
		}

		/// <summary>
		/// Positions follow the order in which types were added.
		/// </summary>
		public PageType this[int index]
		{
			get { return this._enumerableList[index]; }
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return _enumerableList.GetEnumerator();
		}

		IEnumerator<PageType> IEnumerable<PageType>.GetEnumerator()
		{
			return _enumerableList.GetEnumerator();
		}
	}
}
