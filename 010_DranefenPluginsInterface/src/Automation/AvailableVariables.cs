/*
 * A Hashtable of AvailableVariable objects keyed by a header string, with a + operator that merges
 * two tables into a new one.
 */
using System.Collections;

namespace Dranefen.PluginsInterface.Automation
{
	public sealed class AvailableVariables : System.Collections.Hashtable
	{
		#region Properties
		public AvailableVariable this[ string variableHeader ]
		{
			get{ return ( AvailableVariable ) base[ variableHeader ];}
			set{ base[ variableHeader ] = value;}
		}
		#endregion

		#region Operators

		/// <summary>
		/// Adds two variables collections without overwriting
		/// </summary>
		public static AvailableVariables operator + ( AvailableVariables x, AvailableVariables y )
		{
			// Copies x first, then y, skipping keys already present, so on a clash the variable
			// from x wins: merging {a: v1} with {a: v2, b: v3} gives {a: v1, b: v3}. A null
			// operand counts as empty, and the result is never null.
			AvailableVariables coll = new AvailableVariables();

			if( x != null )
			{
				IDictionaryEnumerator ien = x.GetEnumerator();
				ien.Reset();
				while( ien.MoveNext() )
					if( !coll.ContainsKey( ien.Key ) )
						coll.Add( ien.Key, ien.Value );
			}

			if( y != null )
			{
				IDictionaryEnumerator ien = y.GetEnumerator();
				ien.Reset();
				while( ien.MoveNext() )
					if( !coll.ContainsKey( ien.Key ) )
						coll.Add( ien.Key, ien.Value );
			}
			return coll;
		}
		#endregion
	}
}
