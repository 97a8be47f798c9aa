/*
 * Mutable, serializable wrapper around a single string value.
 */
using System;

namespace Dranefen.PluginsInterface.Automation
{
	[Serializable]
	public class ParameterValue : IReadableParameterValue, ICloneable
	{
		#region Members

		public ParameterValue( string value )
		{
			m_Value = value;
		}
		#endregion
		#region Fields

		private string m_Value;
		#endregion

		#region Properties
		public string Value
		{
			get{ return m_Value; }
			set{ m_Value = value; }
		}
		#endregion

		#region ICloneable Members

		/// <summary>
		/// Delegates to the typed Clone, which builds a new instance holding the same string;
		/// strings are immutable, so the copy is independent of the original.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}

		public ParameterValue Clone()
		{
			return new ParameterValue( m_Value );
		}

		#endregion
	}
}
