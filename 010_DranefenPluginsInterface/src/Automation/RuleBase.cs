/*
 * A concrete rule: the identifying fields inherited from RuleMeta plus an ordered set of
 * properties. It can be built from an AvailableRule template, from explicit fields, or empty.
 * Clone gives a copy whose property list can be edited without touching the source.
 */
using System;

namespace Dranefen.PluginsInterface.Automation
{
	[Serializable]
	public class RuleBase : RuleMeta, IReadableRule, IReadableRuleMeta, IRule, IRuleMeta, ICloneable
	{
		#region Fields
		private RuleProperties _properties;
		#endregion

		#region Members
		/// <summary>
		/// Creates new instance of rule
		/// </summary>
		/// <param name="rule">Rule with information</param>
		public RuleBase( AvailableRule rule )
		{
			base.SourcePluginGUID = rule.SourcePluginGUID;
			base.Type = rule.Type;
			base.Category = rule.Category;
			base.SubCategory = rule.SubCategory;
			base.Method = rule.Method;

			// A template without properties leaves _properties null, unlike the parameterless
			// constructor. Each property is marked parseable only when its edit platform is
			// TextBoxWithVariables.
			if( rule.AvailableProperties != null && rule.AvailableProperties.Count > 0 )
			{
				_properties = new RuleProperties();
				foreach( AvailableRuleProperty property in rule.AvailableProperties )
					_properties.Add( new RuleProperty( property.Name, property.Value, property.EditPlatform == EditPlatforms.TextBoxWithVariables ) );
			}
		}
		/// <summary>
		/// Craets new instance of rule
		/// </summary>
		public RuleBase( Guid sourcePluginGUID, RuleType type, string category, string subCategory, string method, RuleProperties properties )
			: base( sourcePluginGUID, type, category, subCategory, method )
		{
			// Keeps the caller's collection itself, so later changes to that collection show
			// through this rule.
			_properties = properties;
		}
		
		public RuleBase()
		{
			_properties = new RuleProperties();
		}

		#endregion

		#region Properties

		public RuleProperties Properties
		{
			get{ return _properties; }
			set{ _properties = value; }
		}
		#endregion

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone();
		}

		public RuleBase Clone()
		{
			// MemberwiseClone shares the property collection, so a new one is built with fresh
			// RuleProperty objects. Event subscribers on the old properties are not carried over.
			RuleBase copy = ( RuleBase ) MemberwiseClone();
			if( _properties != null )
			{
				RuleProperties properties = new RuleProperties();
				properties.SkipAdvancedProperties = _properties.SkipAdvancedProperties;
				foreach( RuleProperty property in _properties )
					properties.Add( new RuleProperty( property.Name, property.Value, property.Parseable ) );
				copy._properties = properties;
			}
			return copy;
		}

		#endregion

		#region IReadableRule Members

		IReadableRuleProperties IReadableRule.Properties
		{
			get
			{
				return Properties;
			}
		}
		#endregion
	}
}
