using System;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// Identity of a rule: source plugin, type, category, subcategory and method.
	/// </summary>
	[Serializable]
	public class RuleMeta
	{
		/// <summary>
		/// Creates new instance of RuleMeta
		/// </summary>
		public RuleMeta()
		{
		}
		/// <summary>
		/// Fields are stored as given; strings may be null, compared later by value in
		/// AvailableRules lookup.
		/// </summary>
		public RuleMeta(Guid sourcePluginGUID, RuleType type, string category, string subCategory, string method)
		{
			this._sourcePluginGUID = sourcePluginGUID;
			this._type = type;
			this._category = category;
			this._subCategory = subCategory;
			this._method = method;
		}
		#region Public Properties
		/// <summary>
		/// Gets or sets the source plugin GUID
		/// </summary>
		public Guid SourcePluginGUID
		{
			get{ return _sourcePluginGUID; }
			set{ _sourcePluginGUID = value; }
		}
		/// <summary>
		/// Gets or sets the type of the rule
		/// </summary>
		public RuleType Type
		{
			get{ return _type; }
			set{ _type = value; }
		}
		/// <summary>
		/// Gets or sets the category of the rule
		/// </summary>
		public string Category
		{
			get{ return _category; }
			set{ _category = value; }
		}
		/// <summary>
		/// Gets or sets the sub category of the rule
		/// </summary>
		public string SubCategory
		{
			get{ return _subCategory; }
			set{ _subCategory = value; }
		}
		/// <summary>
		/// Gets or sets the method of the rule
		/// </summary>
		public string Method
		{
			get{ return _method; }
			set{ _method = value; }
		}		
		#endregion

		#region Fields

		private RuleType	_type;
		private string _category;
		private string _subCategory;
		private string _method;
		/// <summary>
		/// Guid.Empty when no source plugin has been assigned.
		/// </summary>
		private Guid _sourcePluginGUID = Guid.Empty;
		#endregion
	}
}
