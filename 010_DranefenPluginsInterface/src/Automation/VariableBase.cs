using System;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// Represents a variable base.
	/// </summary>
	[Serializable]
	public class VariableBase
	{
		string		m_Category;
		string		m_SubCategory;
		string		m_Name;
		/// <summary>
		/// Any Guid is accepted, including Guid.Empty; no member checks it.
		/// </summary>
		Guid		m_SourcePluginGuid = Guid.Empty;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="sourcePluginGuid">The source plug-in guid.</param>
		/// <param name="category">The variable category.</param>
		/// <param name="subCategory">The variable subcategory.</param>
		/// <param name="name">The variable name.</param>
		public VariableBase(Guid sourcePluginGuid, string category, string subCategory, string name)
		{
			m_SourcePluginGuid = sourcePluginGuid;
			m_Category = category;
			m_SubCategory = subCategory;
			m_Name = name;
		}

		/// <summary>
		/// Gets or sets the variable source plug-in guid.
		/// </summary>
		public Guid SourcePluginGuid
		{
			get
			{
				return m_SourcePluginGuid;
			}

			set
			{
				m_SourcePluginGuid = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the variable category.
		/// </summary>
		public string Category
		{
			get
			{
				return m_Category;
			}

			set
			{
				m_Category = value;
			}
		}

		/// <summary>
		/// Gets or sets the variable subcategory.
		/// </summary>
		public string SubCategory
		{
			get
			{
				return m_SubCategory;
			}

			set
			{
				m_SubCategory = value;
			}
		}

		/// <summary>
		/// Gets or sets the variable name.
		/// </summary>
		public string Name
		{
			get
			{
				return m_Name;
			}

			set
			{
				m_Name = value;
			}
		}

		/// <summary>
		/// Gets a string built upon the Guid, Category and SubCategory, and Name.
		/// </summary>
		/// <returns>The string.</returns>
		public string GetVariableHeader()
		{
			// Fields are inserted raw, so a category, sub-category or name that contains ';' or
			// ']' makes the header ambiguous.
			return string.Format("$[{0};{1};{2};{3}]", SourcePluginGuid.ToString(), Category, SubCategory, Name);
		}
	}
}
