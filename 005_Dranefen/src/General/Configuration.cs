using System;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Threading;
using Dranefen.General;
using System.Windows.Forms;
using System.Security;

namespace Dranefen.General
{
    //=== Configuration class ===================================================

    public class Configuration
    {
        // A configuration named after the derived type, loaded at once, saved automatically and
        // not encrypted
        public Configuration()
            : this(null, false, true, false)
        {
            m_ConfigurationName = GetType().FullName;
            LoadConfiguration();
        }

        // A named configuration, loaded at once, saved automatically and not encrypted
        public Configuration(string configurationName)
            : this(configurationName, true, true, false)
        {
        }

        // Creates an instance of the configuration, using the name of the
        // configuration and whether or not automatically load and save
        public Configuration(string configurationName, bool tryLoading, bool autoSave, bool encrypt)
        {
            // The parameters are created before anything else so that SettingsChanged and
            // SaveConfiguration have an object to work on even when loading is skipped.
            m_Parameters = new Parameters(this);
            m_Parameters.ParameterChanged += ParameterChangedHandler;

            m_ConfigurationName = configurationName;
            m_AutoSave = autoSave;
            m_Encrypt = encrypt;

            // The mutex name is built from the configuration name, so every instance and process
            // working on the same configuration shares one lock.
            string lockName = (configurationName ?? GetType().FullName).Replace('\\', '/');
            m_ConfigurationFileLock = new Mutex(false, string.Format("Global\\{{Configuration.{0}}}", lockName));

            // Loading runs last, after the name, encryption flag and lock are set, because
            // LoadConfiguration needs all three.
            if (tryLoading)
            {
                LoadConfiguration();
            }
        }

        // Ensures that any un-saved changes are saved before destruction
        ~Configuration()
        {
            // The finalizer saves only when auto-save is on and there are unsaved changes.
            if (this.m_AutoSave && SettingsChanged)
            {
                SaveConfiguration();
            }
        }

        // The password used to encrypt and decrypt the configuration file
        private static readonly SecureString m_EncryptionPassword =
            Cryptography.StringToSecureString("PATHPLANNING");

        // A static value which returns the uers application data location
        private static string m_RootConfigurationPath = RootConfigPath();

        // Returns the location for the configuration file
        private static string RootConfigPath()
        {
            return Path.Combine(Globals.CustomRoamingAppData, @"Configuration");
        }

        //=== State ===========================================================

        public event EventHandler<ParameterChangedEventArgs> ParameterChanged;
        public event EventHandler ConfigurationSaved;
        public event EventHandler ConfigurationLoaded;
        public event EventHandler SavingConfiguration;
        public event EventHandler LoadingConfiguration;
        public event EventHandler ChangesUndone;

        protected virtual void OnChangesUndone(Object sender, EventArgs e)
        {
            if (ChangesUndone != null)
            {
                ChangesUndone(sender, e);
            }
        }

        protected virtual void OnConfigurationSaved(Object sender, EventArgs e)
        {
            if (ConfigurationSaved != null)
            {
                ConfigurationSaved(sender, e);
            }
        }

        protected virtual void OnConfigurationLoaded(Object sender, EventArgs e)
        {
            if (ConfigurationLoaded != null)
            {
                ConfigurationLoaded(sender, e);
            }
        }

        protected virtual void OnSavingConfiguration(Object sender, EventArgs e)
        {
            if (SavingConfiguration != null)
            {
                SavingConfiguration(sender, e);
            }
        }

        protected virtual void OnLoadingConfiguration(Object sender, EventArgs e)
        {
            if (LoadingConfiguration != null)
            {
                LoadingConfiguration(sender, e);
            }
        }

        protected virtual void OnParameterChanged(Object sender, ParameterChangedEventArgs e)
        {
            if (ParameterChanged != null)
            {
                ParameterChanged(sender, e);
            }
        }

        // An event handler that captures any changed parameters
        private void ParameterChangedHandler(Object a, ParameterChangedEventArgs b)
        {
            OnParameterChanged(a, b);
        }

        //=== Methods =========================================================

        // Loads the configuration from the provided file
        public void LoadConfiguration()
        {
            // Set only when the mutex was abandoned; it makes the method release nothing more and
            // call itself again.
            bool retry = false;

            OnLoadingConfiguration(this, EventArgs.Empty);

            // Gets the path of the configuration file
            string filePath = ConfigurationFilePath();

            // Resets the current configuration
            m_Parameters = null;

            // Creates a serializer object for the 
            // paramter collection
            XmlSerializer s = null;
            Stream inputStream = null;
            try
            {
                // Loading and saving both hold this lock while the file is read or written.
                m_ConfigurationFileLock.WaitOne();

                s = new XmlSerializer(typeof(Parameters));
                FileInfo fileInfo = new FileInfo(filePath);
                if (fileInfo.Exists)
                {
                    if (m_Encrypt)
                    {
                        inputStream = Cryptography.DecryptFile(filePath, m_EncryptionPassword);
                    }
                    else
                    {
                        inputStream = fileInfo.OpenRead();
                    }

                    // Deserializes the file from an XML 
                    // parameter configuration format
                    m_Parameters = s.Deserialize(inputStream) as Parameters;

                    // The deserializer builds the parameters without an owner, so the owner is
                    // attached again here.
                    m_Parameters.setHostingConfiguration(this);

                    // Ensures that the parameter and current setting states match
                    m_Parameters.SettingsChanged = false;
                }
            }
            catch (AbandonedMutexException mutEx)
            {
                // On an abandoned mutex this thread already owns the lock, so it is released
                // before the retry takes it again.
                if (mutEx.Mutex != null)
                    mutEx.Mutex.ReleaseMutex();

                if (m_ConfigurationFileLock != null)
                    m_ConfigurationFileLock.ReleaseMutex();

                // The counter is never reset, so across the life of the instance at most three
                // abandoned-mutex retries are allowed, counting loads and saves together; the
                // fourth rethrows.
                m_MutexCounter++;

                if (m_MutexCounter > 3)
                {
                    throw;
                }

                retry = true;
            }
            catch
            {
                // If the file has been interrupted, corrupted or otherwise
                // messed with, then creates a new parameters array
                m_Parameters = null;
            }
            finally
            {
                if (inputStream != null)
                {
                    inputStream.Dispose();
                }

                // On a retry the lock was already released in the catch block, so releasing it
                // again here would throw.
                if (!retry)
                    m_ConfigurationFileLock.ReleaseMutex();
            }

            // Whatever the file held, LoadDefaults is called and the state is copied for undo
            // before the loaded event is raised.
            if (!retry)
            {
                // If the input stream is empty (no saved data) then
                // instantiate a new set of parameters
                if (m_Parameters == null)
                {
                    m_Parameters = new Parameters(this);
                    LoadDefaults();
                }
                else
                {
                    LoadDefaults();
                }

                // The loaded state becomes the point that UndoChanges returns to.
                SaveCurrentState();

                // Confirms that the loaded parameters seek to broadcast
                // their parameter change events
                m_Parameters.ParameterChanged += ParameterChangedHandler;

                OnConfigurationLoaded(this, EventArgs.Empty);
            }
            else
                LoadConfiguration();
        }

        // Saves the configuration to file when it has changed or the
        // file does not yet exist
        public bool SaveConfiguration()
        {
            // Has the same role as in LoadConfiguration.
            bool retry = false;

            OnSavingConfiguration(this, EventArgs.Empty);

            string filePath = ConfigurationFilePath();

            // If the parameters have been changed or the file does not exist, 
            // then it must be created
            if (m_Parameters.SettingsChanged || !File.Exists(filePath))
            {
                // Creates a namespace that will remove the title XML and namespace

                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                // An empty prefix and namespace keep the default xsi and xsd declarations out of
                // the root element.
                namespaces.Add(string.Empty, string.Empty);

                // Creates a memory stream that will hold the configured parameters
                MemoryStream serialDataStream = null;
                XmlSerializer serializer = null;

                try
                {
                    m_ConfigurationFileLock.WaitOne();

                    serializer = new XmlSerializer(typeof(Parameters));
                    serialDataStream = new MemoryStream();
                    serializer.Serialize(serialDataStream, m_Parameters, namespaces);

                    if (m_Encrypt)
                    {
                        // The stream is rewound after serialization so encryption reads it from
                        // the start.
                        serialDataStream.Position = 0;

                        // Saves the serial data to an encrypted file format
                        Cryptography.EncryptStream(serialDataStream, filePath, m_EncryptionPassword);
                    }
                    else
                    {
                        FileStream outputStream = null;
                        try
                        {
                            // Writes the stream to an FileStream wherein the XML data is 
                            // written out to file
                            outputStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
                            serialDataStream.WriteTo(outputStream);
                        }
                        finally
                        {
                            if (outputStream != null)
                            {
                                outputStream.Close();
                            }
                        }
                    }

                    // The flag is cleared only after a successful write, so a failed save leaves
                    // the changes marked as unsaved.
                    m_Parameters.SettingsChanged = false;

                    OnConfigurationSaved(this, EventArgs.Empty);

                    return true;
                }
                catch (AbandonedMutexException mutEx)
                {
                    // Has the same release-and-retry rules as in LoadConfiguration, with the same
                    // shared counter.
                    if (mutEx.Mutex != null)
                        mutEx.Mutex.ReleaseMutex();

                    if (m_ConfigurationFileLock != null)
                        m_ConfigurationFileLock.ReleaseMutex();

                    m_MutexCounter++;

                    if (m_MutexCounter > 3)
                    {
                        throw;
                    }

                    retry = true;
                }
                finally
                {
                    if (serialDataStream != null)
                    {
                        serialDataStream.Close();
                    }

                    if (!retry)
                        m_ConfigurationFileLock.ReleaseMutex();
                }

                // The retried call returns its own result, so a retry that succeeds still returns
                // true.
                if (retry)
                    return SaveConfiguration();
            }

            return false;
        }

        // Virtual methods to be overriden by derived classes to provide
        // additional functionality
        public virtual void LoadDefaults()
        {
        }

        public virtual ConfigurationPanel ConfigurationPanel
        {
            get { return null; }
        }

        // A readonly property that returns the current parameters
        protected Parameters Parameters
        {
            get { return m_Parameters; }
        }

        // Retrieves the local configuration file
        private string ConfigurationFilePath()
        {
            // The file is named after the configuration, e.g. "Layout" gives
            // Configuration\Layout.xml under the roaming folder; the folder is created if it is
            // missing.
            string configPath = string.Format(@"{0}\{1}.xml", m_RootConfigurationPath, m_ConfigurationName);

            string directoryName = Path.GetDirectoryName(configPath);
            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }

            return configPath;
        }

        // Checks whether or not the current settings stored within the parameters object 
        // do not reflect the current settings of the user interface
        public bool SettingsChanged
        {
            get 
            {
                if (Parameters != null)
                    return Parameters.SettingsChanged;

                return false;
            }
        }

        // Saves the current state of the configuration
        public virtual void SaveCurrentState()
        {
            // Keeps a clone rather than a reference so later edits do not change the undo point.
            m_UndoAbilitySettings = m_Parameters.Clone();
        }

        public virtual void UndoChanges()
        {
            // Does nothing when there are no unsaved changes.
            if (SettingsChanged)
            {
                // Ensures that the undo abilities have been saved before
                // an undo can be performed
                if (m_UndoAbilitySettings == null)
                    throw new Exception("Undo abilities must first be defined before an undo can be conducted.");

                // The parameters are overwritten in place from the clone, so the object itself
                // stays the same and keeps its subscribers.
                m_Parameters.SetAs(m_UndoAbilitySettings);
                OnChangesUndone(this, EventArgs.Empty);
            }
        }

        public string ConfigurationPath
        {
            get { return Path.GetDirectoryName(ConfigurationFilePath()); }
        }

        public static string RootConfigurationPath
        {
            get { return m_RootConfigurationPath; }
        }

        //=== Data ============================================================

        private Parameters m_Parameters;
        private Parameters m_UndoAbilitySettings;
        private bool m_Encrypt;
        private bool m_AutoSave = true;
        private string m_ConfigurationName;
        private Mutex m_ConfigurationFileLock;
        private int m_MutexCounter;
    }

    //=== ConfigurationPanel class ==============================================
    public class ConfigurationPanel : UserControl
    {
        public virtual void UpdateConfigurationPanel()
        {
        }

        public virtual string Title
        {
            get { return string.Empty; }
        }

        public virtual string Description
        {
            get { return string.Empty; }
        }
    }
}
