using System;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// Represents an exception throw when the variable engine fires
	/// the variable warning event.
	/// </summary>
	public sealed class WarningEventException : Exception
	{
		string m_Warning;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="warning">The warning.</param>
		public WarningEventException(string warning)
		{
			// Message and Warning both return this one field, so the two always match.
			m_Warning = warning;
		}

		/// <summary>
		/// Gets the message for the exception.
		/// </summary>
		public override string Message
		{
			get
			{
				return m_Warning;
			}
		}

		/// <summary>
		/// Gets the warning text.
		/// </summary>
		public string Warning
		{
			get
			{
				return m_Warning;
			}
		}
	}
}
