using System;
using System.Xml;
using System.Collections;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// Represents an instantiated variable.
	/// </summary>
	[Serializable]
	public sealed class Variable : VariableBase, ICloneable, IReadableVariable, IReadableVariableBase
	{
		/// <summary>
		/// Starts as an empty collection so the name-based constructor yields a variable with no
		/// parameters, not a null collection.
		/// </summary>
		VariableParameters m_Parameters = new VariableParameters();

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="variable">The available variable that his instantiated.</param>
		public Variable(AvailableVariable variable)
			: base(variable.SourcePluginGuid, variable.Category, variable.SubCategory, variable.Name)
		{
			// Every parameter value is cloned, so edits to this variable do not reach the
			// AvailableVariable it came from.
			IDictionaryEnumerator entEnumerator = variable.Parameters.GetEnumerator();
			entEnumerator.Reset();

			while(entEnumerator.MoveNext())
			{
				// The cast assumes every entry is a ParameterValue; any other entry type makes the
				// cast yield null and Clone throws.
				m_Parameters.Add(entEnumerator.Key, (entEnumerator.Value as ParameterValue).Clone());
			}
		}

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="sourcePluginGuid">The source plug-in guid.</param>
		/// <param name="category">The variable category.</param>
		/// <param name="subCategory">The variable sub-category.</param>
		/// <param name="name">The variable name.</param>
		public Variable(Guid sourcePluginGuid, string category, string subCategory, string name)
			: base(sourcePluginGuid, category, subCategory, name)
		{
		}

		/// <summary>
		/// Gets the parameters for this variable.
		/// </summary>
		public VariableParameters Parameters
		{
			get
			{
				return m_Parameters;
			}

			set
			{
				m_Parameters = value;
			}
		}

		#region Interfaces

		/// <summary>
		/// Gets a reference to the variables parameters.
		/// </summary>
		IReadableVariableParamaters IReadableVariable.Parameters
		{
			get
			{
				return m_Parameters;
			}
		}

		#endregion
		
		/// <summary>
		/// Converts an XML string to a variable instance.
		/// </summary>
		/// <param name="xmlString">The XML string.</param>
		/// <returns>The variable if succeeded; null if failed.</returns>
		public static Variable FromXmlString(string xmlString)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, external entities and DTDs named in the input are not fetched
			// while loading.
			doc.XmlResolver = null;
			doc.LoadXml(xmlString);

			Variable resVariable = null;

			// Root element (variable)
			XmlNode rootElement = doc.SelectSingleNode("variable");

			// A document whose root is not "variable" returns null rather than throwing.
			if(rootElement != null)
			{
				// variable/sourcePluginGuid
				XmlNode sourcePluginGuidElement = rootElement.SelectSingleNode("sourcePluginGuid");
				string sourcePluginGuid = sourcePluginGuidElement != null ? sourcePluginGuidElement.InnerText : null;
		
				// variable/category
				XmlNode categoryElement = rootElement.SelectSingleNode("category");
				string category = categoryElement != null ? categoryElement.InnerText : null;
		
				// variable/subCategory
				XmlNode subCategoryElement = rootElement.SelectSingleNode("subCategory");
				string subCategory = subCategoryElement != null ? subCategoryElement.InnerText : null;
		
				// variable/name
				XmlNode nameElement = rootElement.SelectSingleNode("name");
				string name = nameElement != null ? nameElement.InnerText : null;

				// Create the variable
				resVariable = new Variable(new Guid(sourcePluginGuid), category, subCategory, name);

				// Load all parameters
				XmlNodeList parameterElements = rootElement.SelectNodes("parameters/parameter");

				foreach(XmlNode parameterElement in parameterElements)
				{
					// A parameter element without a "name" attribute makes the indexer return null
					// and this line throws before the null check below is reached.
					string parameterKey = parameterElement.Attributes["name"].Value;

					XmlNode valueElement = parameterElement.SelectSingleNode("value");
					// A parameter with no value element is stored with a null value.
					string value = valueElement != null ? valueElement.InnerText : null;

					if(parameterKey != null)
					{
						// Hashtable.Add throws on a repeated parameter name, so duplicate names in
						// the XML fail the whole load.
						resVariable.Parameters.Add(parameterKey, new ParameterValue(value));
					}
				}
			}

			// Return the variable
			return resVariable;
		}

		/// <summary>
		/// Converts this variable to an XML string.
		/// </summary>
		/// <returns>String containing the XML.</returns>
		public string ToXmlString()
		{
			return ToXmlNode().OuterXml;
		}

		/// <summary>
		/// Converts this variable to an XML node that can be added to
		/// any other XML node.
		/// </summary>
		/// <returns>The node.</returns>
		public XmlNode ToXmlNode()
		{
			// A fresh document per call; the returned node belongs to it and must be imported
			// before being appended to another document.
			XmlDocument xmlDoc = new XmlDocument();
			

			// Create elements and set their values
			XmlElement xmlRootElement = xmlDoc.CreateElement("variable");

			// <sourcePluginGuid>
			XmlElement xmlGuidElement = xmlDoc.CreateElement("sourcePluginGuid");
			xmlGuidElement.InnerText = SourcePluginGuid.ToString();

			// <category>
			XmlElement xmlCategoryElement = xmlDoc.CreateElement("category");
			xmlCategoryElement.InnerText = Category;

			// <subCategory>
			XmlElement xmlSubCategoryElement = xmlDoc.CreateElement("subCategory");
			xmlSubCategoryElement.InnerText = SubCategory;

			// <name>
			XmlElement xmlNameElement = xmlDoc.CreateElement("name");
			xmlNameElement.InnerText = Name;

			// Appending
			xmlRootElement.AppendChild(xmlGuidElement);
			xmlRootElement.AppendChild(xmlCategoryElement);
			xmlRootElement.AppendChild(xmlSubCategoryElement);
			xmlRootElement.AppendChild(xmlNameElement);

			// Parameters
			XmlElement xmlParamsRootElement = xmlDoc.CreateElement("parameters");
			// Hashtable enumeration order is unspecified, so the order of parameter elements can
			// differ between runs.
			IDictionaryEnumerator paramsEnt = Parameters.GetEnumerator();

			while(paramsEnt.MoveNext())
			{
				// Create elements
				XmlElement xmlParamElement = xmlDoc.CreateElement("parameter");

				XmlAttribute xmlParamNameAttribute = xmlDoc.CreateAttribute("name");
				xmlParamNameAttribute.Value = paramsEnt.Key as string;

				XmlElement xmlParamValueElement = xmlDoc.CreateElement("value");
				// Assumes each entry is a ParameterValue; any other value type gives null here and
				// this line throws.
				xmlParamValueElement.InnerText = (paramsEnt.Value as ParameterValue).Value;

				// Appending
				xmlParamElement.AppendChild(xmlParamValueElement);
					
				xmlParamElement.Attributes.Append(xmlParamNameAttribute);
				xmlParamsRootElement.AppendChild(xmlParamElement);
			}

			xmlRootElement.AppendChild(xmlParamsRootElement);

			// Return XML node
			xmlDoc.AppendChild(xmlRootElement);
			// The element is returned rather than the document so callers can import it into their
			// own tree.
			return xmlRootElement;
		}

		/// <summary>
		/// Gets a short preview of a variable.
		/// </summary>
		/// <param name="variable">The variable to preview.</param>
		/// <returns>A short preview of the variable.</returns>
		public static string GetShortPreview(string variable)
		{
			// Invalid XML makes LoadXml throw here, so the empty result below only covers a root
			// other than "variable".
			Variable var = FromXmlString(variable);

			if(var != null)
			{
				return string.Format("{0} {1}", var.Category, var.Name);			
			}

			return "";
		}

		#region ICloneable

		/// <summary>
		/// Deep copy: a null parameter collection stays null, and only ParameterValue entries are
		/// cloned; other values are shared.
		/// </summary>
		public object Clone()
		{
			Variable resVariable = new Variable(SourcePluginGuid, Category, SubCategory, Name);

			if(m_Parameters == null)
			{
				// Replaces the empty collection the constructor made, so the clone keeps the null
				// state of the original.
				resVariable.Parameters = null;
			}
			else
			{
				IDictionaryEnumerator paramsEnt = m_Parameters.GetEnumerator();

				while(paramsEnt.MoveNext())
				{
					ParameterValue value = paramsEnt.Value as ParameterValue;
					resVariable.Parameters.Add(paramsEnt.Key, value != null ? value.Clone() : paramsEnt.Value);
				}
			}

			return resVariable;
		}
		#endregion
	}
}
