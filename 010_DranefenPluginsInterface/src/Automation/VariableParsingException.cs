using System;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// Represents an exception throw when the variable engine cannot parse
	/// a variable.
	/// </summary>
	public sealed class VariableParsingException : Exception
	{
		string m_Property;
		string m_OriginalValue;
		/// <summary>
		/// The message comes only from the constructor argument; a null argument gives a null
		/// Message.
		/// </summary>
		string m_Message;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="property">The property that caused the exception.</param>
		/// <param name="originalValue">The original value that was being parsed.</param>
		/// <param name="message">The message for the exception.</param>
		public VariableParsingException(string property, string originalValue, string message)
		{
			m_Property = property;
			m_OriginalValue = originalValue;
			// Not passed to the base constructor, so only the Message override reports it.
			m_Message = message;
		}

		/// <summary>
		/// Gets the property that caused the exception.
		/// </summary>
		public string Property
		{
			get
			{
				return m_Property;
			}
		}

		/// <summary>
		/// Gets the original value that was being parsed.
		/// </summary>
		public string OriginalValue
		{
			get
			{
				return m_OriginalValue;
			}
		}

		/// <summary>
		/// Gets the message for the exception.
		/// </summary>
		public override string Message
		{
			get
			{
				return m_Message;
			}
		}
	}
}
