/*
 * Wraps a string-keyed parameter store inherited from Configuration in typed properties. Each
 * getter reads the stored text and parses it as a bool, int, long, enum, ARGB color or date, and
 * each setter formats the value back, so every default registered in LoadDefaults must be
 * parseable by its matching getter. Email account settings and remembered recipient addresses are
 * kept outside the store: they are loaded lazily from their own files in the roaming data folder,
 * cached in fields, and replaced by empty objects when a file is missing or fails to load. The
 * installation date is read from the registry once, persisted into the store and cached, and the
 * 14-day trial calculation is derived from it.
 */
namespace Dranefen.Global
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;

    using Microsoft.Win32;

    using Dranefen.General;
    using Dranefen.General.Mail;
    using Dranefen.Global.Mail;
    using Dranefen.GUI;
    using Dranefen.Thumbnails;

    public sealed class GlobalConfiguration : Configuration
    {
        /// <summary>
        /// The base class receives only the settings file name; where that file lives and when it
        /// is read or written is decided there.
        /// </summary>
        public GlobalConfiguration() : base("MVP_PhotoResizer.cfg")
        {
        }

        /// <summary>
        /// Registers a default string for each key the properties below read. Getters such as
        /// FirstTime use bool.Parse and int.Parse with no fallback, so removing a default or
        /// changing it to text the getter cannot parse would make that property throw.
        /// </summary>
        public override void LoadDefaults()
        {
            this.Parameters.SetDefaultParameter("CheckForUpdates", bool.TrueString);
            this.Parameters.SetDefaultParameter("CheckForNonFinalVersions", bool.TrueString);
            this.Parameters.SetDefaultParameter("LastUpdateCheck", DateTime.MinValue.ToString());
            this.Parameters.SetDefaultParameter("ShowUpdateCheckErrors", bool.TrueString);
            this.Parameters.SetDefaultParameter("DaysToWaitTillNextUpdateCheck", Constants.DefaultDaysToWaitTillNextUpdateCheck.ToString());
            // The processor count is stored as is; the 1 to 32 clamp in the TotalThreads setter is
            // not applied here, so a 48-core machine starts with 48.
            this.Parameters.SetDefaultParameter("TotalThreads", Environment.ProcessorCount.ToString());
            this.Parameters.SetDefaultParameter("FirstTime", bool.TrueString);
            // Stores dark gray (20,20,20) as a signed ARGB integer in invariant culture, the same
            // form SkinBaseColor parses; the opaque alpha byte makes the number negative.
            this.Parameters.SetDefaultParameter("SkinBaseColor", Color.FromArgb(20, 20, 20).ToArgb().ToString(CultureInfo.InvariantCulture));
            this.Parameters.SetDefaultParameter("CurrentSkinName", new string[] { Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) });
            this.Parameters.SetDefaultEnumParameter("ThumbnailsQuality", ThumbnailQuality.Size256);
            this.Parameters.SetDefaultParameter("UseSameFolderForTempFiles", bool.FalseString);
            this.Parameters.SetDefaultParameter("ApproveExitApplication", bool.FalseString);
            this.Parameters.SetDefaultEnumParameter("MainFormWindowState", FormWindowState.Maximized);
            this.Parameters.SetDefaultParameter("MainFormWindowWidth", "700");
            this.Parameters.SetDefaultParameter("MainFormWindowHeight", "550");
            this.Parameters.SetDefaultParameter("MainFormWindowLocationX", "20");
            this.Parameters.SetDefaultParameter("MainFormWindowLocationY", "20");
            this.Parameters.SetDefaultParameter("DontShowTipsOnStartup", bool.FalseString);
            // The key is the file name itself; its value is a full path under the local app data
            // folder, returned by FoldersCache.
            this.Parameters.SetDefaultParameter("ThumbnailsCache.dat", Path.Combine(Dranefen.General.Globals.CustomLocalAppData, "ThumbnailsCache.dat"));
            this.Parameters.SetDefaultEnumParameter("PrintUnits", Units.Inches);
            this.Parameters.SetDefaultParameter("AskForJpegQuality", bool.FalseString);
            this.Parameters.SetDefaultParameter("DefaultJPEGQuality", "95");
            // An empty array means no custom colors; UserColors turns it into an empty list.
            this.Parameters.SetDefaultParameter("UserColors", new string[0]);
            this.Parameters.SetDefaultParameter("SendAnonymousUsageData", bool.TrueString);
            // Captured when the defaults are loaded, as the current culture's short date, so the
            // first value depends on the day and locale of that run.
            this.Parameters.SetDefaultParameter("DateToReportUsage", DateTime.Now.ToShortDateString());
            this.Parameters.SetDefaultParameter("UsageInformationEvents", string.Empty);
            this.Parameters.SetDefaultParameter("UsageInformationProcesses", string.Empty);
            // Left empty here; UniqueID fills it with a new GUID the first time it is read.
            this.Parameters.SetDefaultParameter("UniqueID", string.Empty);
            this.Parameters.SetDefaultParameter("DefaultEmailAccount", string.Empty);
            this.Parameters.SetDefaultParameter("EmailSendMethod", EmailSendMethod.MicrosoftOutlook.ToString());
            this.Parameters.SetDefaultParameter("FailoverToMapi", bool.TrueString);
            this.Parameters.SetDefaultParameter("ShowUpgradeNowOnClose", bool.TrueString);
            this.Parameters.SetDefaultParameter("ShowUpgradeNowForAddons", bool.TrueString);
            this.Parameters.SetDefaultParameter("ShowRecommenderDetails", bool.FalseString);
            this.Parameters.SetDefaultParameter("RecommenderName", string.Empty);
            this.Parameters.SetDefaultParameter("RecommenderEmail", string.Empty);
            this.Parameters.SetDefaultParameter("RecommenderMessage", string.Empty);
            // Empty means not known yet; InstallationDate then reads the registry and writes the
            // result back under this key.
            this.Parameters.SetDefaultParameter("InstallationDate", string.Empty);
            this.Parameters.SetDefaultParameter("ResizeOnSendChoice", CustomSizes.Undefined.ToString());
            this.Parameters.SetDefaultParameter("ShowRecommendationOnClose", bool.TrueString);
            this.Parameters.SetDefaultParameter("TotalApplicationLaunches", "0");
            // Formatted with the current culture, the same way LastPingTime parses and writes it.
            this.Parameters.SetDefaultParameter("LastPingTime", DateTime.MinValue.ToString());
        }

        #region Folders

        /// <summary>
        /// Only builds a DirectoryInfo for the roaming data path; constructing a DirectoryInfo does
        /// not create the folder on disk.
        /// </summary>
        private void LoadConfigurationDirectory()
        {
            string path = Dranefen.General.Globals.CustomRoamingAppData;
            this.configurationDirectory = new DirectoryInfo(path);
        }

        private void LoadLocalConfigurationDirectory()
        {
            string path = Dranefen.General.Globals.CustomLocalAppData;
            this.localConfigurationDirectory = new DirectoryInfo(path);
        }

        public DirectoryInfo ConfigurationDirectory
        {
            get
            {
                // Built on first access and cached in the field, so every later call returns the
                // same DirectoryInfo object.
                if (this.configurationDirectory == null)
                    this.LoadConfigurationDirectory();
                return this.configurationDirectory;
            }
        }

        public DirectoryInfo LocalConfigurationDirectory
        {
            get
            {
                // Same lazy pattern as ConfigurationDirectory, but for the local app data path.
                if (this.localConfigurationDirectory == null)
                    this.LoadLocalConfigurationDirectory();
                return this.localConfigurationDirectory;
            }
        }

        #endregion

        public bool FirstTime
        {
            get
            {
                return bool.Parse(this.Parameters.GetParameter("FirstTime"));
            }
            set
            {
                // bool.ToString writes "True" or "False", which bool.Parse reads back regardless
                // of culture.
                this.Parameters.SetParameter("FirstTime", value.ToString());
            }
        }

        public int TotalThreads
        {
            get
            {
                return int.Parse(this.Parameters.GetParameter("TotalThreads"), CultureInfo.InvariantCulture);
            }
            set
            {
                // Clamps to the range 1 to 32 before storing: 0 or a negative value becomes 1, and
                // 64 becomes 32. The getter does not clamp, so a value stored any other way is
                // returned unchanged.
                this.Parameters.SetParameter("TotalThreads", Math.Max(Math.Min(value, 32), 1).ToString(CultureInfo.InvariantCulture));
            }
        }
        public Color SkinBaseColor
        {
            get
            {
                // Rebuilds the color from the full 32-bit ARGB value, alpha included, so a round
                // trip through the setter keeps transparency.
                return Color.FromArgb(int.Parse(this.Parameters.GetParameter("SkinBaseColor"), CultureInfo.InvariantCulture));
            }
            set
            {
                this.Parameters.SetParameter("SkinBaseColor", value.ToArgb().ToString(CultureInfo.InvariantCulture));
            }
        }

        public ThumbnailQuality ThumbnailsQuality
        {
            get
            {
                return (ThumbnailQuality)this.Parameters.GetEnumParameter<ThumbnailQuality>("ThumbnailsQuality");
            }
            set
            {
                this.Parameters.SetEnumParameter("ThumbnailsQuality", value);
            }
        }

        public Size ThumbnailsSize
        {
            get
            {
                // Fixed at 128x128 by the field initializer and has no setter; it does not follow
                // ThumbnailsQuality.
                return this.thumbnailSize;
            }
        }

        public bool CheckForNonFinalVersions
        {
            get
            {
                return bool.Parse(this.Parameters.GetParameter("CheckForNonFinalVersions"));
            }
            set
            {
                this.Parameters.SetParameter("CheckForNonFinalVersions", value.ToString());
            }
        }

        public bool CheckForUpdates
        {
            get
            {
                return bool.Parse(this.Parameters.GetParameter("CheckForUpdates"));
            }
            set
            {
                this.Parameters.SetParameter("CheckForUpdates", value.ToString());
            }
        }

        public bool ShowUpdateCheckErrors
        {
            get
            {
                return bool.Parse(this.Parameters.GetParameter("ShowUpdateCheckErrors"));
            }
            set
            {
                this.Parameters.SetParameter("ShowUpdateCheckErrors", value.ToString());
            }
        }

        public bool UseSameFolderForTempFiles
        {
            get
            {
                return bool.Parse(this.Parameters.GetParameter("UseSameFolderForTempFiles"));
            }
            set
            {
                this.Parameters.SetParameter("UseSameFolderForTempFiles", value.ToString());
            }
        }

        public bool ApproveExitApplication
        {
            get
            {
                return bool.Parse(this.Parameters.GetParameter("ApproveExitApplication"));
            }
            set
            {
                this.Parameters.SetParameter("ApproveExitApplication", value.ToString());
            }
        }

        public FormWindowState MainFormWindowState
        {
            get
            {
                return (FormWindowState)this.Parameters.GetEnumParameter<FormWindowState>("MainFormWindowState");
            }
            set
            {
                this.Parameters.SetEnumParameter("MainFormWindowState", value);
            }
        }

        public int MainFormWindowWidth
        {
            get
            {
                return int.Parse(this.Parameters.GetParameter("MainFormWindowWidth"), CultureInfo.InvariantCulture);
            }
            set
            {
                this.Parameters.SetParameter("MainFormWindowWidth", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public int MainFormWindowHeight
        {
            get
            {
                return int.Parse(this.Parameters.GetParameter("MainFormWindowHeight"), CultureInfo.InvariantCulture);
            }
            set
            {
                this.Parameters.SetParameter("MainFormWindowHeight", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public int MainFormWindowLocationX
        {
            get
            {
                return int.Parse(this.Parameters.GetParameter("MainFormWindowLocationX"), CultureInfo.InvariantCulture);
            }
            set
            {
                this.Parameters.SetParameter("MainFormWindowLocationX", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public int MainFormWindowLocationY
        {
            get
            {
                return int.Parse(this.Parameters.GetParameter("MainFormWindowLocationY"), CultureInfo.InvariantCulture);
            }
            set
            {
                this.Parameters.SetParameter("MainFormWindowLocationY", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public bool DontShowTipsOnStartup
        {
            get
            {
                return bool.Parse(this.Parameters.GetParameter("DontShowTipsOnStartup"));
            }
            set
            {
                this.Parameters.SetParameter("DontShowTipsOnStartup", value.ToString());
            }
        }

        public string FoldersCache
        {
            get
            {
                // Returns the value of the ThumbnailsCache.dat key, which by default is a full
                // file path in local app data; there is no setter.
                return this.Parameters.GetParameter("ThumbnailsCache.dat");
            }
        }

        public Units PrintUnits
        {
            get
            {
                return (Units)this.Parameters.GetEnumParameter<Units>("PrintUnits");
            }
            set
            {
                this.Parameters.SetEnumParameter("PrintUnits", value);
            }
        }

        public bool ShowUpgradeNowOnClose
        {
            get
            {
                return bool.Parse(this.Parameters.GetParameter("ShowUpgradeNowOnClose"));
            }
            set
            {
                this.Parameters.SetParameter("ShowUpgradeNowOnClose", value.ToString());
            }
        }

        public bool ShowUpgradeNowForAddons
        {
            get
            {
                return bool.Parse(this.Parameters.GetParameter("ShowUpgradeNowForAddons"));
            }
            set
            {
                this.Parameters.SetParameter("ShowUpgradeNowForAddons", value.ToString());
            }
        }

        public bool RememberJPEGQualityForThisSession
        {
            get
            {
                // Backed by a static field, so the flag is shared by all instances, is never
                // written to the settings file, and starts as false in each new process.
                return rememberJpgQualityForThisSession;
            }
            set
            {
                rememberJpgQualityForThisSession = value;
            }
        }

        public bool AskForJpegQuality
        {
            get
            {
                return bool.Parse(this.Parameters.GetParameter("AskForJpegQuality"));
            }
            set
            {
                this.Parameters.SetParameter("AskForJpegQuality", value.ToString());
            }
        }

        public long DefaultJPEGQuality
        {
            get
            {
                // Parsed as a long with invariant culture; the default is 95 and no range is
                // enforced on either read or write.
                return long.Parse(this.Parameters.GetParameter("DefaultJPEGQuality"), CultureInfo.InvariantCulture);
            }
            set
            {
                this.Parameters.SetParameter("DefaultJPEGQuality", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public List<Color> UserColors
        {
            get
            {
                // Reads the multi-value parameter; the null check falls back to an empty list when
                // the store returns no array.
                string[] colors = this.Parameters.GetParameterValues("UserColors");
                if (colors != null)
                {
                    List<Color> list = new List<Color>(colors.Length);
                    for (int i = 0; i < colors.Length; i++)
                    {
                        int value;
                        // Entries that are not integers are skipped without error, so the returned
                        // list can be shorter than the stored array.
                        if (int.TryParse(colors[i], out value))
                        {
                            list.Add(Color.FromArgb(value));
                        }
                    }
                    return list;
                }
                return new List<Color>();
            }
            set
            {
                if (value != null)
                {
                    string[] colors = new string[value.Count];
                    for (int i = 0; i < value.Count; i++)
                    {
                        // Each color is stored as its signed ARGB integer; for example, opaque red
                        // becomes -65536.
                        colors[i] = value[i].ToArgb().ToString();
                    }
                    this.Parameters.SetParameter("UserColors", colors);
                }
                else
                {
                    // Null clears the stored list to an empty array rather than removing the key.
                    this.Parameters.SetParameter("UserColors", new string[0]);
                }
            }
        }

        public bool SendAnonymousUsageData
        {
            get
            {
                return bool.Parse(this.Parameters.GetParameter("SendAnonymousUsageData"));
            }
            set
            {
                this.Parameters.SetParameter("SendAnonymousUsageData", value.ToString());
            }
        }

        public string DateToReportUsage
        {
            get
            {
                // Returned as raw text with no parsing, so callers see whatever format the default
                // or the setter last wrote.
                return this.Parameters.GetParameter("DateToReportUsage");
            }
            set
            {
                this.Parameters.SetParameter("DateToReportUsage", value);
            }
        }

        public string UsageInformationProcesses
        {
            get
            {
                return this.Parameters.GetParameter("UsageInformationProcesses");
            }
            set
            {
                this.Parameters.SetParameter("UsageInformationProcesses", value);
            }
        }

        public string UsageInformationEvents
        {
            get
            {
                return this.Parameters.GetParameter("UsageInformationEvents");
            }
            set
            {
                this.Parameters.SetParameter("UsageInformationEvents", value);
            }
        }

        public string UniqueID
        {
            get
            {
                // When the key is empty, a GUID is generated and stored, so every later read
                // returns that same value until RegenerateUniqueID replaces it.
                if (string.IsNullOrEmpty(this.Parameters.GetParameter("UniqueID")))
                    this.RegenerateUniqueID();
                return this.Parameters.GetParameter("UniqueID");
            }
        }

        public void RegenerateUniqueID()
        {
            // Overwrites any existing identifier unconditionally.
            this.Parameters.SetParameter("UniqueID", LoadUniqueID());
        }

        private static string LoadUniqueID()
        {
            // The "D" format gives 32 hex digits in hyphen-separated groups of 8, 4, 4, 4 and 12
            // characters.
            return Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture);
        }

        public bool ShowRecommenderDetails
        {
            get
            {
                return bool.Parse(this.Parameters.GetParameter("ShowRecommenderDetails"));
            }
            set
            {
                this.Parameters.SetParameter("ShowRecommenderDetails", value.ToString());
            }
        }

        public string RecommenderName
        {
            get
            {
                return this.Parameters.GetParameter("RecommenderName");
            }
            set
            {
                this.Parameters.SetParameter("RecommenderName", value);
            }
        }

        public string RecommenderEmail
        {
            get
            {
                return this.Parameters.GetParameter("RecommenderEmail");
            }
            set
            {
                this.Parameters.SetParameter("RecommenderEmail", value);
            }
        }

        public string RecommenderMessage
        {
            get
            {
                return this.Parameters.GetParameter("RecommenderMessage");
            }
            set
            {
                this.Parameters.SetParameter("RecommenderMessage", value);
            }
        }

        public bool FailoverToMapi
        {
            get
            {
                return bool.Parse(this.Parameters.GetParameter("FailoverToMapi"));
            }
            set
            {
                this.Parameters.SetParameter("FailoverToMapi", value.ToString());
            }
        }

        public EmailSendMethod EmailSendMethod
        {
            get
            {
                return this.Parameters.GetEnumParameter<EmailSendMethod>("EmailSendMethod");
            }
            set
            {
                this.Parameters.SetEnumParameter("EmailSendMethod", value);
            }
        }

        public SmtpAccount DefaultEmailAccount
        {
            get
            {
                // Only the account name is stored. It is resolved against EmailSettings.Accounts,
                // and reading EmailSettings loads the email settings file on first use.
                string parameter = this.Parameters.GetParameter("DefaultEmailAccount");
                if (!string.IsNullOrEmpty(parameter))
                {
                    if (EmailSettings.Accounts.ContainsName(parameter))
                    {
                        return EmailSettings.Accounts[parameter];
                    }
                }
                // Returns null when no name is stored or when the stored name no longer matches an
                // account in the settings.
                return null;
            }
            set
            {
                // The && short-circuits, so assigning null never touches EmailSettings. A name
                // that is not a known account is stored as empty, the same as null.
                if (value != null && EmailSettings.Accounts.ContainsName(value.AccountName))
                {
                    this.Parameters.SetParameter("DefaultEmailAccount", value.AccountName);
                    return;
                }
                this.Parameters.SetParameter("DefaultEmailAccount", string.Empty);
            }
        }

        public static string GetEmailConfigFilename()
        {
            // The file sits in the roaming data folder beside the main settings, not inside the
            // parameter store.
            string filename = Path.Combine(Dranefen.General.Globals.CustomRoamingAppData, "EmailSettings.dat");
            return filename;
        }

        public TypedAddresses TypedAddresses
        {
            get
            {
                // Loaded once and cached in the field; later calls return the same object even if
                // the file changes on disk.
                if (typedAddresses == null)
                {
                    bool loaded = false;
                    string filename = GetTypedAddressesFilename();
                    if (File.Exists(filename))
                    {
                        try
                        {
                            typedAddresses = TypedAddresses.Load(filename);
                            loaded = true;
                        }
                        catch
                        {
                            // just continue
                        }
                    }
                    // Any exception from reading the file is swallowed and leaves loaded false, so
                    // a corrupt file yields an empty address list instead of an error.
                    if (!loaded)
                    {
                        typedAddresses = new TypedAddresses();
                    }
                }
                return typedAddresses;
            }
        }

        public static string GetTypedAddressesFilename()
        {
            string filename = Path.Combine(Dranefen.General.Globals.CustomRoamingAppData, "TypedAddresses.dat");
            return filename;
        }

        /// <summary>
        /// Static, and works on the instance reachable through MainApplication.Configuration rather
        /// than on any particular instance. A null collection does nothing, and addresses already
        /// present are skipped, so repeated recipients add nothing.
        /// </summary>
        public static void UpdateTypedAddresses(ICollection<RecipientData> recipients)
        {
            if (recipients != null)
            {
                TypedAddresses localTypedAddresses = MainApplication.Configuration.TypedAddresses;
                foreach (RecipientData recipient in recipients)
                {
                    if (localTypedAddresses.Contains(recipient.Address))
                    {
                        continue;
                    }
                    localTypedAddresses.Add(recipient.Address);
                }
            }
        }

        public SmtpSettings EmailSettings
        {
            get
            {
                // Loaded once and cached; a failed or missing load is not retried on later calls,
                // because the field is no longer null.
                if (smtpSettings == null)
                {
                    bool loaded = false;
                    string filename = GetEmailConfigFilename();
                    if (File.Exists(filename))
                    {
                        try
                        {
                            smtpSettings = SmtpSettings.Load(filename, true);
                            loaded = true;
                        }
                        catch
                        {
                            // just continue
                        }
                    }
                    // On a missing or unreadable file, the code starts with empty settings and
                    // clears DefaultEmailAccount, since no stored account name can resolve against
                    // an empty account list. smtpSettings is assigned first, so the setter cannot
                    // start a second load.
                    if (!loaded)
                    {
                        smtpSettings = new SmtpSettings();
                        DefaultEmailAccount = null;
                    }
                }
                return smtpSettings;
            }
        }

        public int DaysToWaitTillNextUpdateCheck
        {
            get
            {
                return int.Parse(this.Parameters.GetParameter("DaysToWaitTillNextUpdateCheck"), CultureInfo.InvariantCulture);
            }
            set
            {
                this.Parameters.SetParameter("DaysToWaitTillNextUpdateCheck", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public DateTime LastUpdateCheck
        {
            get
            {
                DateTime date = DateTime.MinValue;
                // On parse failure, TryParse sets date to DateTime.MinValue, so a missing or
                // unreadable value reads as the earliest possible date instead of throwing.
                DateTime.TryParse(this.Parameters.GetParameter("LastUpdateCheck"), CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
                return date;
            }
            set
            {
                // Written with invariant culture, matching the invariant parse in the getter.
                this.Parameters.SetParameter("LastUpdateCheck", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public override ConfigurationPanel ConfigurationPanel
        {
            get
            {
                // Each access builds a new panel bound to this instance.
                return new GlobalConfigurationPanel(this);
            }
        }

        public DateTime InstallationDate
        {
            get
            {
                // After the first call, the cached value is returned without looking at the store
                // again, even if the InstallationDate key is changed there later.
                if (this.installationDateLoaded)
                {
                    return this.installationDateInfo;
                }
                this.installationDateLoaded = true;
                string value = this.Parameters.GetParameter("InstallationDate");
                if (string.IsNullOrEmpty(value))
                {
                    // The registry is read only when the store holds no value. The result,
                    // including DateTime.MinValue from a failed read, is written back in ToBinary
                    // form, so later runs parse the stored value and do not read the registry
                    // again while the settings persist.
                    this.installationDateInfo = GetInstallationDateFromRegistry();
                    this.Parameters.SetParameter("InstallationDate", this.installationDateInfo.ToBinary().ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    // DateTime.FromBinary restores the exact value, including its Kind, from the
                    // form written above.
                    this.installationDateInfo = DateTime.FromBinary(long.Parse(value));
                }
                return this.installationDateInfo;
            }
        }

        public bool InTrialMode
        {
            get
            {
                DateTime now = DateTime.Now;
                // Both conditions must hold: an installation date later than now counts as not in
                // trial, and at least one whole day must remain.
                return this.InstallationDate <= now && this.DaysLeftForTrial >= 1;
            }
        }

        public int DaysLeftForTrial
        {
            get
            {
                DateTime installation = this.InstallationDate;
                // Drops the time of day so the trial counts calendar days. For an install at 15:30
                // on the 1st, the trial ends at midnight starting the 15th. On the 12th, 3 days
                // remain; on the 14th, 1 remains; on the 15th, 0 remain and InTrialMode turns
                // false.
                DateTime installationDateTime = new DateTime(installation.Year, installation.Month, installation.Day);
                DateTime trialEndDate = installationDateTime.AddDays(14);
                // When InstallationDate is DateTime.MinValue, the end date falls in year 1, so the
                // result is a large negative number and InTrialMode is false.
                int remainingDays = trialEndDate.Subtract(DateTime.Now.Date).Days;
                return remainingDays;
            }
        }

        private DateTime GetInstallationDateFromRegistry()
        {
            try
            {
                // Any failure in this block is caught and returns DateTime.MinValue. That includes
                // a missing key or value (null dereference), text too short for the fixed offsets,
                // a non-numeric field, or an invalid date.
                RegistryKey versionKey = MainApplication.GetActiveVersionKey();
                string buildTimestamp = versionKey.GetValue("hashes") as string;
    
                string descrambledBuildTimestamp = String.Empty;
                for (int i = 0; i < buildTimestamp.Length; ++i)
                {
                    // Lowers each character's code by the code of '1', building the text that the
                    // fixed offsets below read from.
                    descrambledBuildTimestamp += (char)(buildTimestamp[i] - '1');
                }

                // Each field is read at a fixed position and width: two digits for day, month,
                // hour, minute and second, and four for year. The characters between the fields
                // are not read.
                int day = Int32.Parse(descrambledBuildTimestamp.Substring(8, 2));
                int month = Int32.Parse(descrambledBuildTimestamp.Substring(13, 2));
                int year = Int32.Parse(descrambledBuildTimestamp.Substring(20, 4));
                int hour = Int32.Parse(descrambledBuildTimestamp.Substring(30, 2));
                int minute = Int32.Parse(descrambledBuildTimestamp.Substring(39, 2));
                int second = Int32.Parse(descrambledBuildTimestamp.Substring(49, 2));

                return new DateTime(year, month, day, hour, minute, second);
            }
            catch 
            {
                // This value reaches InstallationDate, which stores it, so later trial checks see
                // no remaining days.
                return DateTime.MinValue;
            }
        }

        public CustomSizes ResizeOnSendChoice
        {
            get
            {
                return (CustomSizes)this.Parameters.GetEnumParameter<CustomSizes>("ResizeOnSendChoice");
            }
            set
            {
                this.Parameters.SetEnumParameter("ResizeOnSendChoice", value);
            }
        }

        public bool ShowRecommendationOnClose
        {
            get
            {
                return bool.Parse(this.Parameters.GetParameter("ShowRecommendationOnClose"));
            }
            set
            {
                this.Parameters.SetParameter("ShowRecommendationOnClose", value.ToString());
            }
        }

        public int TotalApplicationLaunches
        {
            get
            {
                // Parsed with the current culture; non-integer stored text throws a
                // FormatException.
                return int.Parse(this.Parameters.GetParameter("TotalApplicationLaunches"));
            }
            set
            {
                this.Parameters.SetParameter("TotalApplicationLaunches", value.ToString());
            }
        }

        public DateTime LastPingTime
        {
            get
            {
                // DateTime.Parse uses the current culture, matching the setter and the default;
                // text that cannot be parsed throws a FormatException.
                return DateTime.Parse(this.Parameters.GetParameter("LastPingTime"));
            }
            set
            {
                this.Parameters.SetParameter("LastPingTime", value.ToString());
            }
        }

        private DirectoryInfo configurationDirectory;
        private DirectoryInfo localConfigurationDirectory;
        private TypedAddresses typedAddresses;
        private SmtpSettings smtpSettings;
        /// <summary>
        /// A public static flag, shared by all instances and not saved in the settings file.
        /// </summary>
        public static bool PictureFoldersChanged = false;
        private Size thumbnailSize = new Size(128, 128);
        private static bool rememberJpgQualityForThisSession = false;
        /// <summary>
        /// Set by the first InstallationDate read. Together with installationDateInfo, it forms
        /// that property's in-memory cache.
        /// </summary>
        private bool installationDateLoaded;
        private DateTime installationDateInfo = System.DateTime.MinValue;
    }
}
