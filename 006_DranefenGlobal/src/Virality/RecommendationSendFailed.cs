using System;

namespace Dranefen.Global.Virality
{
	/// <summary>
	/// Describes details of error during recommendation package transfer process
	/// </summary>
	public class RecommendationSendFailed : EventArgs
	{
		public RecommendationSendFailed(int code, string error)
		{
			SetCode(code);
			SetError(error);
		}

		#region code
		/// <summary>
		/// Network or api spcific extra information about failure
		/// </summary>
		public int Code
		{
			get { return m_code; }
		}
		/// <summary>
		/// Defines the error code which caused sedning of the package to fail
		/// </summary>
		#region Private data
		private int    m_code;
		#endregion
		/// <summary>
		/// Code and Error are read-only outside this class and change only through these private
		/// setters.
		/// </summary>
		private void SetCode(int code)
		{
			m_code = code;
		}
		/// <summary>
		/// A description of the error which caused tranfer of the package to fail
		/// </summary>
		public string Error
		{
			// Formatted into the form's error dialog; a null value appears as empty text.
			get { return m_errorText; }
		}
		#region Private data
		private string m_errorText;
		#endregion
		private void SetError(string error)
		{
			m_errorText = error;
		}
		#endregion
	}
}
