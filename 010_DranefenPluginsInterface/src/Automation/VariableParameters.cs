using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// Represents a collection of variable parameters.
	/// </summary>
	[Serializable]
	public sealed class VariableParameters : Hashtable, IReadableVariableParamaters
	{
		/// <summary>
		/// Initializes a new, empty collection of variable parameters.
		/// </summary>
		public VariableParameters()
		{
		}

		private VariableParameters(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#region IVariableParamaters

		/// <summary>
		/// Gets or sets a parameter on this collection.
		/// </summary>
		public new IReadableParameterValue this[string parameterName]
		{
			// Entries that are not IReadableParameterValue come back as null, the same as a
			// missing key.
			get
			{
				return base[parameterName] as IReadableParameterValue;
			}

			set
			{
				// Writes through this indexer accept only readable values; the base indexer still
				// accepts any object.
				base[parameterName] = value;
			}
		}

		#endregion
	}
}
