/*
 * A Hashtable keyed by parameter name whose indexer casts stored values to
 * AvailableParameterValue; a missing name yields null.
 */
using System.Collections;

namespace Dranefen.PluginsInterface.Automation
{
	public sealed class AvailableVariableParameters : Hashtable
	{
		#region Properties
		public AvailableParameterValue this[ string parameterName ]
		{
			get{return (AvailableParameterValue) base[ parameterName ];}
			set{base[ parameterName ] = value;}
		}
		#endregion
	}
}
