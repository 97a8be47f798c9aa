/*
 * Ordered list of a node's parent RuleNode objects in which Add ignores a node already present and
 * Remove ignores one that is absent, so adding a node twice and removing it once leaves no entry.
 */
using System;
using System.Collections;

namespace Dranefen.PluginsInterface.Automation
{
	public sealed class RuleNodeParents : CollectionBase
	{
		#region Methods

		public void Add( RuleNode node )
		{
			if( !List.Contains( node ) )
				List.Add( node );
		}

		public void Remove( RuleNode node )
		{
			if( List.Contains( node ) )
				List.Remove( node );
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a rule node by index
		/// </summary>
		public RuleNode this[int index]
		{
			get{ return ( RuleNode ) List[ index ]; }
			set{ List[ index ] = value; }
		}
		#endregion
	}
}
