/*
 * Holds an ordered list of AvailableRule objects and lets callers find a rule by position or by
 * the five fields that identify it. It can also swap two members in place and merge two lists with
 * the + operator. Add skips a rule already in the list, so each object reference appears at most
 * once when rules arrive through Add or through +.
 */
using System;
using System.Collections;

namespace Dranefen.PluginsInterface.Automation
{
	public sealed class AvailableRules : CollectionBase
	{
		#region Methods

		/// <summary>
		/// List.Contains compares with Equals, so adding the same rule object twice leaves a single
		/// entry.
		/// </summary>
		public void Add( AvailableRule rule )
		{
			if( !List.Contains( rule ) )
				List.Add( rule );
		}

		public void Remove( AvailableRule rule )
		{
			List.Remove( rule );
		}

		public void Swap( AvailableRule x, AvailableRule y ) 
		{
			// Both rules must already be members; otherwise an Exception names the missing one and
			// nothing moves.
			if( !List.Contains( x ) ) 				
				throw ( new Exception( "Rule " + x.ToString() + " is not a member of this collection."));

			if( !List.Contains( y ) ) 				
				throw (new Exception("Rule " + y.ToString() + " is not a member of this collection."));

			int xindex = List.IndexOf( x );
			int yindex = List.IndexOf( y );

			AvailableRule tempRule = x;
			List[xindex] = List[yindex];
			List[yindex] = tempRule;
		}
		#endregion

		#region Properties

		public AvailableRule this[int index]
		{
			get{ return (AvailableRule) List[ index ]; }
			set{ List[ index ] = value; }
		}
		public AvailableRule this[Guid sourcePluginGUID, RuleType type, string category, string subCategory, string method]
		{
			get
			{
				// Linear scan that returns the first rule matching all five fields, or null when
				// none matches.
				foreach( AvailableRule rule in List )
				{
					if( rule.SourcePluginGUID != sourcePluginGUID )
						continue;

					if( rule.Type == type &&
						rule.Category == category &&
						rule.SubCategory == subCategory &&
						rule.Method == method )
						return rule;
				}

				return null;
			}
		}
		#endregion

		#region Operators

		/// <summary>
		/// Adds two collections of available rules
		/// </summary>
		public static AvailableRules operator +( AvailableRules x, AvailableRules y )
		{
			// Stays null when both operands are null or empty, so the sum of two empty collections
			// is null rather than an empty collection. Rules from y that already came in from x
			// are dropped by Add.
			AvailableRules collection = null;
			
			if( ( x != null && x.Count > 0 ) || 
				( y != null && y.Count > 0 ) )
				collection = new AvailableRules();

			if( x != null && x.Count > 0 )
			{
				foreach( AvailableRule rule in x )
					collection.Add( rule );
			}
			
			if( y != null && y.Count > 0 )
			{
				foreach( AvailableRule rule in y )
					collection.Add( rule );
			}

			return collection;
		}
		#endregion
	}
}
