using System;
using System.Collections.Generic;
using System.Text;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// One REST command: the action name and its parameters, which travel in the query string.
	/// A name may be added more than once (e.g. "params[]", "emails[]", "tags[]").
	/// </summary>
	public class Command
	{
		private readonly List<KeyValuePair<string, string>> _parameters = new List<KeyValuePair<string, string>>();

		public Command(string action)
		{
			Action = action;
		}

		public string Action { get; private set; }

		public void AddParameter(string name, string value)
		{
			_parameters.Add(new KeyValuePair<string, string>(name, value));
		}

		/// <summary>
		/// The parameters as an escaped query string, "name=value&amp;name=value"; a null value is
		/// sent empty.
		/// </summary>
		public override string ToString()
		{
			StringBuilder query = new StringBuilder();
			foreach (KeyValuePair<string, string> parameter in _parameters)
			{
				if (query.Length > 0)
					query.Append('&');
				query.Append(Uri.EscapeDataString(parameter.Key)).Append('=').Append(Uri.EscapeDataString(parameter.Value ?? string.Empty));
			}
			return query.ToString();
		}
	}
}
