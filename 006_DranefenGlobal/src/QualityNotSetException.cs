#region Using Directives

using System;

#endregion

namespace Dranefen.Global
{
	public sealed class QualityNotSetException : Exception
	{

		#region Public Properties

		/// <summary>
		/// Returns a value relative to the error that stoped the process.
		/// </summary>
		public override string Message
		{
			// Fixed text; no constructor accepts a message, so every instance reports this.
			get { return "QUALITY NOT SET!"; }
		}

		#endregion

	}
}
