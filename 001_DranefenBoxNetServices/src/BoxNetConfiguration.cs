using System;

using Dranefen.General;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// Configuration Class
	/// </summary>
	public class BoxNetConfiguration : Configuration
    {
		/// <summary>
		/// Every connector built from these settings uses this key together with the stored token.
		/// </summary>
		internal const string ApiKey = "YOUR_BOX_API_KEY";
		private const string PrivateFolderId = "0";
		private const string ParamTokenString = "TokenString";
		private const string ParamAccountTitle = "AccountTitle";
		private const string ParamVisionsBackupRoot = "VisionsBackupRoot";
		private const string ParamVisionsBackupRootId = "VisionsBackupRootId";
		private const string ParamBackupFolderNameStyle = "BackupFolderNameStyle";
		private const string DefaultVisionsBackupRoot = "Visions";

		#region Constructors & Singleton Pattern
		private static BoxNetConfiguration _instance;
        private BoxNetConnector _boxNetConnector;

		/// <summary>
		/// Configuration Constructor
		/// </summary>
		public BoxNetConfiguration() : base(@"BoxNet\cfg.cfg") { }

		/// <summary>
		/// Load Default Parameters
		/// </summary>
		public override void LoadDefaults()
		{
			Parameters.SetDefaultParameter(ParamTokenString, string.Empty);
			Parameters.SetDefaultParameter(ParamAccountTitle, string.Empty);
			Parameters.SetDefaultParameter(ParamVisionsBackupRoot, DefaultVisionsBackupRoot);	
			Parameters.SetDefaultParameter(ParamVisionsBackupRootId, PrivateFolderId);
			Parameters.SetDefaultEnumParameter<BackupFolderNameStyle>(ParamBackupFolderNameStyle, BackupFolderNameStyle.Normal);
		}

		/// <summary>
		/// Gets the custom configuration panel
		/// </summary>
		public override ConfigurationPanel ConfigurationPanel
		{
			get
			{
				return new BoxNetConfigurationPanel(Instance);
			}
		}

		/// <summary>
		/// Auth Key
		/// </summary>
		public string CurrentAuthKey
		{
			get
			{
				return Parameters.GetParameter(ParamTokenString);
			}
			set
			{
				Parameters.SetParameter(ParamTokenString, value);
				// invalidate the connector
				UpdateConnector();
			}
		}

        #region Connector Management
        /// <summary>
		/// Updates the BoxNetConnector instance when valid
		/// </summary>
		private void UpdateConnector()
		{
			// Built even when the token is empty; CurrentConnector returns null in that case
			// before handing it out.
			_boxNetConnector = new BoxNetConnector(ApiKey, CurrentAuthKey);
		}

		/// <summary>
		/// If token is changed, creates a new readonly instante of a bonet connector
		/// </summary>
		public BoxNetConnector CurrentConnector
		{
			get
			{
				lock(this)
				{
					// An empty token yields null rather than a connector, so callers have to ask
					// for sign-in first.
					if (string.IsNullOrEmpty(CurrentAuthKey))	// if invalid, return null
						return null;

					// if null, reinitialize
					if (_boxNetConnector == null)
						UpdateConnector();

					return _boxNetConnector;
				}
			}
		}
        #endregion

        #region Properties
        public string VisionsBackupRootId
		{
			get
			{
				return Parameters.GetParameter(ParamVisionsBackupRootId);
			}
			set
			{
				Parameters.SetParameter(ParamVisionsBackupRootId, value);
			}
		}
		public string VisionsBackupRoot
		{
			get
			{
				return Parameters.GetParameter(ParamVisionsBackupRoot);
			}
			set
			{
				Parameters.SetParameter(ParamVisionsBackupRoot, value);
			}
		}
        public BackupFolderNameStyle BackupFolderNameStyle
        {
            get
            {
                return Parameters.GetEnumParameter<BackupFolderNameStyle>(ParamBackupFolderNameStyle);
            }
            set
            {
                Parameters.SetEnumParameter<BackupFolderNameStyle>(ParamBackupFolderNameStyle, value);
            }
        }
		public string CurrentAccountTitle
		{
			get
			{
				return Parameters.GetParameter(ParamAccountTitle);
			}
			set
			{
				Parameters.SetParameter(ParamAccountTitle, value);
			}
		}
        #endregion

        /// <summary>
		/// Singleton Instance
		/// </summary>
		public static BoxNetConfiguration Instance
		{
			get
			{
				// No lock here, so two threads reaching this first at the same time can each
				// create an instance.
				if (_instance == null)
					_instance = new BoxNetConfiguration();
				return _instance;
			}
		}
        #endregion

        #region Folder Naming Format
        /// <summary>
        /// Folder naming format string
        /// </summary>
        /// <returns></returns>
        public string GetFolderNameFormat()
        {
            return GetFolderNameFormat(BackupFolderNameStyle);
        }

        /// <summary>
        /// Returns the format string required
        /// </summary>
        /// <param name="style">format style</param>
        /// <returns>format string</returns>
        public string GetFolderNameFormat(BackupFolderNameStyle style)
        {
            switch (style)
            {
                case BackupFolderNameStyle.Normal:
                    // Date only, e.g. the 5th of March 2024 gives "05-03-2024".
                    return @"{0:dd-MM-yyyy}";

                case BackupFolderNameStyle.Extended:
                    // Includes the weekday and time, e.g. "Backup from Tuesday, 05-03-2024,
                    // 14:07:09"; the colons come from the format itself.
                    return @"Backup from {0:dddd}, {0:dd-MM-yyyy}, {0:HH:mm:ss}";

                default:
                    // An unknown style returns null, and string.Format with a null format throws
                    // ArgumentNullException in FormatName.
                    return null;
            }
        }

        /// <summary>
        /// Formats a date according to the current style
        /// </summary>
        /// <param name="date">date to use</param>
        /// <returns>formatted name</returns>
        public string FormatName(DateTime date)
        {
            // Uses the current culture, so the weekday name follows the user's locale.
            return string.Format(GetFolderNameFormat(), date);
        }

        /// <summary>
        /// Formats a date according to a style string
        /// </summary>
        /// <param name="style">format style</param>
        /// <param name="date">date to use</param>
        /// <returns>formatted name</returns>
        public string FormatName(BackupFolderNameStyle style, DateTime date)
        {
            return string.Format(GetFolderNameFormat(style), date);
        }
        #endregion
    }
}
