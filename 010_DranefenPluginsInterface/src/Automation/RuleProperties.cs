/*
 * Ordered, serializable list of RuleProperty objects, reached by index or by name, with in-place
 * swapping and a read-only view that returns a property's value by name. Unlike the rule and
 * parent lists, Add accepts duplicates, and a name lookup returns the first property with that
 * name.
 */
using System;
using System.Collections;

namespace Dranefen.PluginsInterface.Automation
{
	[Serializable]
	public sealed class RuleProperties : CollectionBase, IReadableRuleProperties
	{
		/// <summary>
		/// Defaults to true; RuleBase.Clone copies it to the new collection.
		/// </summary>
		private bool m_SkipAdvancedProperties = true;

		#region Members
		public RuleProperties(){}

		public void Add( RuleProperty ruleProperty )
		{
			List.Add( ruleProperty );
		}

		public void Remove( RuleProperty ruleProperty )
		{
			List.Remove( ruleProperty );
		}

		public void Swap( RuleProperty x, RuleProperty y )
		{
			// Both must be members, or an Exception naming the missing one is thrown before
			// anything moves; swapping x with itself leaves the list unchanged.
			if( !List.Contains( x ) )
				throw ( new Exception("Property " + x.ToString() + " is not a member of this collection."));

			if( !List.Contains( y ) )
				throw ( new Exception("Property " + y.ToString() + " is not a member of this collection."));

			int xindex = List.IndexOf( x );
			int yindex = List.IndexOf( y );

			RuleProperty tempProperty = x;
			List[xindex] = List[yindex];
			List[yindex] = tempProperty;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets a property by specify a type
		/// </summary>
		public RuleProperty this[string type]
		{
			get{ return GetByType( type ); }
		}
		
		/// <summary>
		/// Gets or sets a property by specify an index
		/// </summary>
		public RuleProperty this[int index]
		{
			get{ return List[ index ] as RuleProperty; }
			set{ List[ index ] = value; }
		}
		/// <summary>
		/// True if when searching a property, advanced should be skipped
		/// </summary>
		public bool SkipAdvancedProperties
		{
			get{ return m_SkipAdvancedProperties; }
			set{ m_SkipAdvancedProperties = value; }
		}
		#endregion

		#region Utils

		private RuleProperty GetByType( string type )
		{
			for( int propertyIndex = 0; propertyIndex < this.List.Count; propertyIndex++ )
			{
				if( (this.List[ propertyIndex ] as RuleProperty).Name == type )
					return this.List[ propertyIndex ] as RuleProperty;
			}
			// Reached only when no property has this name, so lookups through the string indexer
			// or GetPropertyValue throw ArgumentOutOfRangeException for an unknown name.
			throw new System.ArgumentOutOfRangeException( type.ToString(), "There is no such element in areas" );
		}
		#endregion

		#region IReadableRuleProperties Members

		public string GetPropertyValue(string type)
		{
			IReadableRuleProperty property = GetByType( type );
			if( property != null )
				return property.Value;
			return null;
		}

		#endregion
	}
}
