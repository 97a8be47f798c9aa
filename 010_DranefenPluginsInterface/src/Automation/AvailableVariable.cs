/*
 * Describes one variable a plugin offers: the identity fields kept by VariableBase, a read-only
 * description, and a table of named parameter values filled in after construction.
 */
using System;

namespace Dranefen.PluginsInterface.Automation
{
	public sealed class AvailableVariable : VariableBase
	{
		private string m_descriptor;

		public AvailableVariableParameters Parameters = new AvailableVariableParameters();

		public AvailableVariable( string descripton, Guid sourcePluginGuid, string category, string subCategory, string name ) : base( sourcePluginGuid, category, subCategory, name ) 
		{
			m_descriptor = descripton;
		}

		public string Description
		{
			get{ return m_descriptor; }
		}
	}
}
