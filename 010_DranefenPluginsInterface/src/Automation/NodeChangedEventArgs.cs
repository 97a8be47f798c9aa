/*
 * Event data for a change of a RuleNode link, carrying the node linked before and the node linked
 * after; either may be null, for example when a link is first set or cleared.
 */
using System;

namespace Dranefen.PluginsInterface.Automation
{
	public sealed class NodeChangedEventArgs : EventArgs
	{
		#region Fields
		private RuleNode oldNode, newNode;
		#endregion

		#region Members
		public NodeChangedEventArgs( RuleNode oldNode, RuleNode newNode ) 
		{ 
			this.oldNode = oldNode;
			this.newNode = newNode;
		}
		#endregion

		#region Proeprties
		/// <summary>
		/// Gets old node
		/// </summary>
		public RuleNode OldNode
		{
			get{ return oldNode; }
		}
		/// <summary>
		/// Gets new node
		/// </summary>
		public RuleNode NewNode
		{
			get{ return newNode; }
		}
		#endregion
	}
}
