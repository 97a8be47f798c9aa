using System;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// Represents an exception thrown when the RuleEngine encounters an unknown
	/// rule category.
	/// </summary>
	public sealed class UnknownRuleCategoryExcpetion : Exception
	{
		/// <summary>
		/// Stored as given; the constructor does not check for null, so Message then shows nothing
		/// between the colon and the period.
		/// </summary>
		string m_CategoryName;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="categoryName">The rule category that caused the exception.</param>
		public UnknownRuleCategoryExcpetion(string categoryName)
		{
			m_CategoryName = categoryName;
		}

		/// <summary>
		/// Exception message.
		/// </summary>
		public override string Message
		{
			get
			{
				// Built on each read rather than passed to the base constructor, so
				// Exception.Message is never set and only this override carries the text.
				return "Unknown Rule Category: " + m_CategoryName + ".";
			}
		}

		/// <summary>
		/// Gets the rule category name that caused the exception.
		/// </summary>
		public string CategoryName
		{
			get
			{
				return m_CategoryName;
			}
		}
	}

	/// <summary>
	/// Represents an exception thrown when the RuleEngine encounters an unknown
	/// rule method.
	/// </summary>
	public sealed class UnknownRuleMethodException : Exception
	{
		/// <summary>
		/// Stored as given; a null name still yields a message, with nothing between the colon and
		/// the period.
		/// </summary>
		string m_MethodName;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="methodName">The rule method that caused the exception.</param>
		public UnknownRuleMethodException(string methodName)
		{
			m_MethodName = methodName;
		}

		/// <summary>
		/// Exception message.
		/// </summary>
		public override string Message
		{
			get
			{
				return "Unknown Rule Method: " + m_MethodName + ".";
			}
		}

		/// <summary>
		/// Gets the rule method name that caused the exception.
		/// </summary>
		public string MethodName
		{
			get
			{
				return m_MethodName;
			}
		}
	}

	/// <summary>
	/// Represents an exception thrown when the RuleEngine encounters an unknown
	/// rule sub-category.
	/// </summary>
	public sealed class UnknownRuleSubCategoryExcpetion : Exception
	{
		/// <summary>
		/// Stored as given, including null; CategoryName and Message both read this field.
		/// </summary>
		string m_SubCategoryName;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="subCategoryName">The rule sub-category that caused the exception.</param>
		public UnknownRuleSubCategoryExcpetion(string subCategoryName)
		{
			m_SubCategoryName = subCategoryName;
		}

		/// <summary>
		/// Exception message.
		/// </summary>
		public override string Message
		{
			get
			{
				return "Unknown Rule Sub-Category: " + m_SubCategoryName + ".";
			}
		}

		/// <summary>
		/// Gets the rule sub-category name that caused the exception.
		/// </summary>
		public string SubCategoryName
		{
			get
			{
				return m_SubCategoryName;
			}
		}
	}

	/// <summary>
	/// Represents an exception thrown when the RuleEngine encounters an unknown
	/// rule type.
	/// </summary>
	public sealed class UnknownRuleTypeException : Exception
	{
		/// <summary>
		/// RuleType is formatted with ToString, so a value outside the declared members shows up as
		/// its number.
		/// </summary>
		RuleType m_RuleType;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="type">The rule type that caused the exception.</param>
		public UnknownRuleTypeException(RuleType type)
		{
			m_RuleType = type;
		}

		/// <summary>
		/// Exception message.
		/// </summary>
		public override string Message
		{
			get
			{
				// Built on each read; the text is never passed to the base constructor.
				return "Unknown Rule Type: " + m_RuleType.ToString() + ".";
			}
		}

		/// <summary>
		/// Gets the rule type name that caused the exception.
		/// </summary>
		public RuleType Type
		{
			get
			{
				return m_RuleType;
			}
		}
	}

	/// <summary>
	/// Represents an exception thrown when the RuleEngine encounters an unknown
	/// rule value.
	/// </summary>
	public sealed class UnknownRuleValueException : Exception
	{
		string m_Property;

		/// <summary>
		/// Both fields are optional for the message; either may be null and still formats.
		/// </summary>
		string m_Value;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="property">The rule sub-category that caused the exception.</param>
		/// <param name="value">The rule value that caused the exception.</param>
		public UnknownRuleValueException(string property, string value)
		{
			m_Property = property;
			m_Value = value;
		}

		/// <summary>
		/// Exception message.
		/// </summary>
		public override string Message
		{
			get
			{
				// The value is shown in brackets before the property so an empty value stays
				// visible as "[]".
				return "Unknown Rule Value [" + m_Value + "] for property: " + m_Property + ".";
			}
		}

		/// <summary>
		/// Gets the rule property name that caused the exception.
		/// </summary>
		public string Property
		{
			get
			{
				return m_Property;
			}
		}

		/// <summary>
		/// Gets the value name that caused the exception.
		/// </summary>
		public string Value
		{
			get
			{
				return m_Value;
			}
		}
	}
}
