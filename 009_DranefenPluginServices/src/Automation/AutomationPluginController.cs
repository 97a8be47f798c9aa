/*
 * Controls one automation plugin type and builds its catalogues of rules and variables from XML
 * resources embedded in the plugin's assembly. AvailablePluginRules and AvailablePluginVariables
 * each load their catalogue on first read and cache it in a field. Later reads return that same
 * object. Both loaders build the resource name from the plugin instance's type name, so the first
 * read also goes through Instance. Each rule or variable parameter is turned into a typed entry
 * chosen by its platform attribute: ranged, multi-value, browsable file or plain. Every entry
 * carries the plugin type's GUID.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Collections;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Automation;

namespace Dranefen.PluginServices.Automation
{
	/// <summary>
	/// Controls the automation based plugin.
	/// </summary>
	public sealed class AutomationPluginController: BasePluginController
	{
		/// <summary>
		/// Null until AvailablePluginRules first loads it. If loading throws, the field stays null
		/// and the next read tries again.
		/// </summary>
		private AvailableRules rules;
		/// <summary>
		/// Null until AvailablePluginVariables first loads it. As with rules, a failed load leaves
		/// it null so the next read retries.
		/// </summary>
		private AvailableVariables variables;

		/// <summary>
		/// Only hands the plugin type to the base controller. Nothing is read from the assembly
		/// until rules or variables are requested.
		/// </summary>
		public AutomationPluginController(Type type) : base(type)
		{
		}

		private AvailableRules LoadAvailableRules()
		{
			XmlNode itemDef, bitmapClass;
			System.Drawing.Bitmap ressi = null;
			AvailableRules retVal = new AvailableRules();
			//	Processing of the requested assembly
			Assembly ass = Assembly.LoadFrom(this.AssemblyPath);
			// The resource name is MainNamespace, then the instance's type name, then rules.xml.
			// For example, namespace A.B and type Foo give A.B.Foo.rules.xml.
			StreamReader s = new StreamReader(ass.GetManifestResourceStream(String.Format("{0}.{1}.rules.xml", this.MainNamespace, this.Instance.GetType().Name)));
			string xml = s.ReadToEnd();
			XmlDocument x = new XmlDocument();
			// With no resolver, the document does not fetch external DTDs or entities while
			// parsing.
			x.XmlResolver = null;
			x.LoadXml(xml);
			// //rule matches rule elements at any depth. SelectNodes returns an empty list when
			// nothing matches, so a resource without rules yields an empty collection.
			XmlNodeList list = x.SelectNodes("//rule");
			if (list != null)
			{
				foreach(XmlNode node in list)
				{
					itemDef = node;
					// Paths are relative to the current rule, so each rule reads its own bitmap,
					// description, image and property nodes.
					bitmapClass = node.SelectSingleNode("bitmap");
					// The bitmap element names a second embedded resource, prefixed with
					// MainNamespace only and not the type name. It is read as an image and cast to
					// Bitmap. When the element is absent, ressi is null.
					ressi = bitmapClass!=null? Image.FromStream(ass.GetManifestResourceStream(String.Format("{0}.{1}", this.MainNamespace, bitmapClass.InnerText))) as System.Drawing.Bitmap : null;
					XmlNode ruleDescriptionNode = itemDef.SelectSingleNode("description");
					string ruleDescription = ruleDescriptionNode != null ? ruleDescriptionNode.InnerText : null;
					string bitmapFile = itemDef.SelectSingleNode("image")!=null? itemDef.SelectSingleNode("image").InnerText : null;
					// image48 is preferred for bitmap and falls back to the image text. bitmapFile
					// always holds the plain image value, and both may be null.
					string bitmap = itemDef.SelectSingleNode("image48")!=null? itemDef.SelectSingleNode("image48").InnerText : bitmapFile;
					// .//property also finds property elements nested deeper inside the rule, not
					// only its direct children.
					XmlNodeList pNodes = itemDef.SelectNodes(".//property");
					AvailableRuleProperties props = new AvailableRuleProperties();
					if (pNodes != null)
					{
						foreach(XmlNode n in pNodes)
						{
							// name, type, invertedOutput and platform are required attributes.
							// defaultValue and the description element are optional and become
							// null when missing.
							string name = n.Attributes["name"].Value;
							XmlAttribute defaultValueAttr = n.Attributes["defaultValue"];
							string defaultValue = defaultValueAttr != null ? defaultValueAttr.Value : null;
							XmlNode descriptionNode = n.SelectSingleNode("description");
							string description = descriptionNode != null ? descriptionNode.InnerText : null;
							string type = n.Attributes["type"].Value;
							// Boolean.Parse accepts true or false in any letter case. Any other
							// text throws FormatException.
							bool inverted = Boolean.Parse(n.Attributes["invertedOutput"].Value);
							// Enum.Parse with this overload is case-sensitive and throws for a
							// name EditPlatforms does not define.
							EditPlatforms platform = (EditPlatforms)Enum.Parse(typeof(EditPlatforms), n.Attributes["platform"].Value);
							// The platform decides the property kind: the three ranged platforms
							// get bounds, MultiValue gets a value list, the two file platforms get
							// a filter flag, and every other platform gets a plain property.
							switch(platform)
							{
								case EditPlatforms.RangedInteger:
								case EditPlatforms.RangedDouble:
								case EditPlatforms.RangedPercentage:
									XmlAttribute @min = n.Attributes["min"];
									XmlAttribute max = n.Attributes["max"];
									// A missing bound stays open-ended, so min defaults to
									// double.MinValue and max to double.MaxValue. The bounds are
									// read in the invariant culture, as the embedded data is written.
									double lower = @min != null ? double.Parse(@min.Value, CultureInfo.InvariantCulture) : double.MinValue;
									double upper = max != null ? double.Parse(max.Value, CultureInfo.InvariantCulture) : double.MaxValue;
									this.LoadRangedProperty(props, name, defaultValue, description, type, inverted, platform, lower, upper);
									break;
								case EditPlatforms.MultiValue:
									# region MultiValue
									// values stays null when the property has no range children,
									// so the multi-value property receives null rather than an
									// empty list.
									ArrayList values = null;
									XmlNodeList valueNodes = n.SelectNodes(".//range");
									if (valueNodes!=null && valueNodes.Count > 0)
									{
										values = new ArrayList();
										foreach(XmlNode v in valueNodes)
										{
											values.Add(v.InnerText);
										}
									}
									this.LoadMultiValueProperty(props, name, defaultValue, description, type, inverted, platform, values);
									# endregion
									break;

								case EditPlatforms.BrowseableSingleFile:
								case EditPlatforms.BrowseableSaveFile:
									XmlAttribute filter = n.Attributes["filter"];
									// The filter attribute is read as a boolean, not as a pattern,
									// and it defaults to false when absent.
									bool doubleExclamation = filter != null ? Boolean.Parse(filter.Value) : false;
									this.LoadBrowsableProperty(props, name, defaultValue, description, type, inverted, platform, doubleExclamation);
									break;

								default:
									this.LoadProperty(props, name, defaultValue, description, type, inverted, platform);
									break;

							}
						}
					}
					// The rule's type attribute must name a RuleType, and key, name and group are
					// required. The plugin type's GUID ties every rule to this plugin.
					retVal.Add(new AvailableRule(this.Type.GUID, (RuleType)Enum.Parse(typeof(RuleType), itemDef.Attributes["type"].Value), itemDef.Attributes["key"].Value, itemDef.Attributes["name"].Value, itemDef.Attributes["group"].Value, props, ruleDescription, bitmap, bitmapFile, ressi));
				}
			}
			return retVal;
		}

		/// <summary>
		/// Each of the four helpers below builds one property kind and appends it to props in
		/// document order.
		/// </summary>
		private	void LoadBrowsableProperty(AvailableRuleProperties props, string name, string defaultValue, string description, string type, bool inverted, EditPlatforms editPlatform, bool doubleExclamation)
		{
			props.Add(new AvailableBrowsableRuleProperty(name, defaultValue, description, type, inverted, editPlatform, doubleExclamation));
		}

		private	void LoadProperty(AvailableRuleProperties props, string name, string defaultValue, string description, string type, bool inverted, EditPlatforms editPlatform)
		{
			props.Add(new AvailableRuleProperty(name, defaultValue, description, type, inverted, editPlatform));
		}

		private	void LoadMultiValueProperty(AvailableRuleProperties props, string name, string defaultValue, string description, string type, bool inverted, EditPlatforms editPlatform, ArrayList values)
		{
			// This constructor takes values before editPlatform, unlike the other property
			// constructors.
			props.Add(new AvailableMultiValueRuleProperty(name, defaultValue, description, type, inverted, values, editPlatform));
		}

		private	void LoadRangedProperty(AvailableRuleProperties props, string name, string defaultValue, string description, string type, bool inverted, EditPlatforms editPlatform, double lowerBound, double upperBound)
		{
			props.Add(new AvailableRangedRuleProperty(name, defaultValue, description, type, inverted, editPlatform, lowerBound, upperBound));
		}

		/// <summary>
		/// Mirrors LoadAvailableRules for variables. Each variable element becomes an
		/// AvailableVariable, and its parameter children are added to its Parameters under their
		/// key attribute.
		/// </summary>
		private AvailableVariables LoadAvailableVariables()
		{
			XmlNode itemDef;
			//	Processing of the requested assembly
			AvailableVariables retVal = new AvailableVariables();
			Assembly ass = Assembly.LoadFrom(this.AssemblyPath);
			// Same naming scheme as the rules resource, ending in vars.xml instead.
			StreamReader s = new StreamReader(ass.GetManifestResourceStream(String.Format("{0}.{1}.vars.xml", this.MainNamespace, this.Instance.GetType().Name)));
			string xml = s.ReadToEnd();
			XmlDocument x = new XmlDocument();
			x.XmlResolver = null;
			x.LoadXml(xml);
			XmlNodeList list = x.SelectNodes("//variable");
			if (list != null)
			{
				foreach(XmlNode node in list)
				{
					itemDef = node;
					XmlNode descriptionNode = itemDef.SelectSingleNode("description");
					string description = null;
					if (descriptionNode != null)
					{
						description = descriptionNode.InnerText;
					}
					// key, name and type are required attributes. The description element is
					// optional and gives null when missing.
					AvailableVariable av = new AvailableVariable(description, this.Type.GUID, itemDef.Attributes["key"].Value, itemDef.Attributes["name"].Value, itemDef.Attributes["type"].Value);
					// These paths are relative to the current variable too.
					XmlNodeList parameters = itemDef.SelectNodes(".//parameter");
					if (parameters != null)
					{
						foreach(XmlNode n in parameters)
						{
							XmlNode parameterDescriptionNode = n.SelectSingleNode("description");
							string parameterDescription = null;
							if (parameterDescriptionNode != null)
							{
								parameterDescription = parameterDescriptionNode.InnerText;
							}
							// Parameter platforms come from VariableEditPlatforms, a separate enum
							// from the rule platforms. Parsing is again case-sensitive.
							VariableEditPlatforms editPlatform = (VariableEditPlatforms)Enum.Parse(typeof(VariableEditPlatforms), n.Attributes["platform"].Value);
							switch(editPlatform)
							{
								case VariableEditPlatforms.RangedDouble:
								case VariableEditPlatforms.RangedInteger:
								case VariableEditPlatforms.RangedPercentage:
									XmlAttribute @min = n.Attributes["min"];
									XmlAttribute max = n.Attributes["max"];
									double lower = @min != null ? double.Parse(@min.Value, CultureInfo.InvariantCulture) : double.MinValue;
									double upper = max != null ? double.Parse(max.Value, CultureInfo.InvariantCulture) : double.MaxValue;
									this.LoadRangedVariable(av, n, parameterDescription, editPlatform, lower, upper);
									break;

								case VariableEditPlatforms.BrowseableFile:
								case VariableEditPlatforms.BrowseableSaveFile:
									XmlAttribute filter = n.Attributes["filter"];
									bool include = filter != null ? Boolean.Parse(filter.Value) : false;
									// Browsable parameters are built here rather than in a helper.
									// The filter attribute gives the include flag, and it is false
									// when the attribute is absent.
									AvailableBrowsableParameterValue pv = new AvailableBrowsableParameterValue(parameterDescription, editPlatform, n.Attributes["type"].Value, include);
									av.Parameters.Add(n.Attributes["key"].Value, pv);
									break;

								case VariableEditPlatforms.MultiValue:
									# region MultiValue
									XmlNodeList valueNodes = n.SelectNodes(".//range");
									// Because SelectNodes returns a list even when empty, values
									// here becomes an empty list, not null, when there are no
									// range children.
									ArrayList values = null;
									if (valueNodes != null)
									{
										values = new ArrayList();
										foreach(XmlNode v in valueNodes)
										{
											values.Add(v.InnerText);
										}
									}
									this.LoadMultiValueVariable(av, n, parameterDescription, editPlatform, values);
									# endregion
									break;

								default:
									this.LoadVariable(av, n, parameterDescription, editPlatform);
									break;
							}
						}
					}
					// Each variable is added under the value of GetVariableHeader, which is called
					// only after all its parameters have been added.
					retVal.Add(av.GetVariableHeader(), av);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Each of the three helpers below builds one parameter kind from the node's type attribute
		/// and stores it under the node's key attribute.
		/// </summary>
		private	void LoadRangedVariable(AvailableVariable variable, XmlNode node, string description, VariableEditPlatforms editPlatform, double lowerBound, double upperBound)
		{
			AvailableRangedParameterValue pv = new AvailableRangedParameterValue(description, editPlatform, node.Attributes["type"].Value, lowerBound, upperBound);
			variable.Parameters.Add(node.Attributes["key"].Value, pv);
		}

		private	void LoadMultiValueVariable(AvailableVariable variable, XmlNode node, string description, VariableEditPlatforms editPlatform, ArrayList values)
		{
			AvailableMultiValueParameterValue pv = new AvailableMultiValueParameterValue(description, editPlatform, node.Attributes["type"].Value, values);
			variable.Parameters.Add(node.Attributes["key"].Value, pv);
		}

		private	void LoadVariable(AvailableVariable variable, XmlNode node, string description, VariableEditPlatforms editPlatform)
		{
			AvailableParameterValue pv = new AvailableParameterValue(description, editPlatform, node.Attributes["type"].Value);
			variable.Parameters.Add(node.Attributes["key"].Value, pv);
		}

		/// <summary>
		/// Gets the instance of the plugin.
		/// </summary>
		public AutomationPluginBase Instance { get { return this.BaseInstance as AutomationPluginBase; }}

		/// <summary>
		/// Creates an instance of the underlying plugin.
		/// </summary>
		/// <returns>The newly created plugin.</returns>
		protected override PluginBase CreateInstance()
		{
			// Needs a public parameterless constructor on the plugin type. The as cast yields null
			// if the type does not derive from AutomationPluginBase.
			return Activator.CreateInstance(this.Type) as AutomationPluginBase;
		}

		/// <summary>
		/// Gets the available rules for the underlying plugin.
		/// </summary>
		public AvailableRules AvailablePluginRules 
		{
			get
			{
				// The catalogue is loaded here only while the field is null, so the resource is
				// parsed once per controller.
				if (this.rules == null)
				{
					this.rules = this.LoadAvailableRules();
				}
				return this.rules;
			}
		}

		/// <summary>
		/// Gets the available variables for the underlying plugin.
		/// </summary>
		public AvailableVariables AvailablePluginVariables
		{
			get
			{
				// Same lazy scheme as the rules: the variables resource is parsed at most once per
				// controller, unless a load throws.
				if (this.variables == null)
				{
					this.variables = this.LoadAvailableVariables();
				}
				return this.variables;
			}
		}
	}
}
