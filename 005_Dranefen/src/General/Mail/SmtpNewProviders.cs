/*
 * Models a list of known SMTP providers that is saved to and loaded from an XML file with a
 * knownproviders root. Each SmtpProvider holds a name attribute, descriptive text and an
 * SmtpServer configuration. SmtpProvidersCollection keeps providers both in a list, for order and
 * index access, and in a dictionary keyed by name, so Add and Remove must keep the two in step.
 * Load returns null when the file does not exist.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Security;

namespace Dranefen.General.Mail
{
    [Serializable]
    public class SmtpProvider
    {
        [XmlAttribute("name")] public string Name;
        [XmlElement("country")] public string Country;
        [XmlElement("homepage")] public string Homepage;
        [XmlElement("description")] public string Description;
        [XmlElement("remarks")] public string Remarks;
        [XmlElement("configuration")] public SmtpServer Configuration;

        /// <summary>
        /// XmlSerializer uses the parameterless constructor to create providers while reading.
        /// </summary>
        public SmtpProvider() { }

        public SmtpProvider(string name, string country, SmtpServer configuration)
        {
            Name = name;
            Country = country;
            this.Configuration = configuration;
        }
    }

    [Serializable]
    [XmlRoot("knownproviders")]
    public class SmtpProviders
    {
        /// <summary>
        /// Providers has only a getter, so XmlSerializer fills this existing collection through Add
        /// when reading; the field must therefore be created here.
        /// </summary>
        private SmtpProvidersCollection m_Providers = new SmtpProvidersCollection();

        public SmtpProviders()
        {
        }

        [XmlArray("providers")]
        [XmlArrayItem("provider")]
        public SmtpProvidersCollection Providers
        {
            get { return m_Providers; }
        }

        public void Save(string outputFile)
        {
            MemoryStream ms = null;
            XmlSerializer ser = null;

            ser = new XmlSerializer(typeof(SmtpProviders));
            ms = new MemoryStream();
            // Serializing into memory first means a serialization failure throws before the output
            // file is opened, so an existing file is left untouched.
            ser.Serialize(ms, this, null);

            FileStream fs = null;
            try
            {
                // FileMode.Create replaces any existing file, and FileShare.None keeps other
                // openers out while writing.
                fs = new FileStream(outputFile, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
                // WriteTo copies the whole buffer regardless of its position, so the stream
                // needn't be rewound.
                ms.WriteTo(fs);
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }

        public static SmtpProviders Load(string inputFile)
        {
            XmlSerializer ser = null;
            Stream fs = null;
            SmtpProviders settings = null;

            try
            {
                ser = new XmlSerializer(typeof(SmtpProviders));
                FileInfo fi = new FileInfo(inputFile);
                // A missing file yields null rather than an exception.
                if (false == fi.Exists) return null;
                fs = fi.OpenRead();
                settings = ser.Deserialize(fs) as SmtpProviders;
                return settings;
            }
            finally
            {
                ser = null;
                if (fs != null) fs.Close();
            }
        }
    }

    [Serializable]
    public class SmtpProvidersCollection : System.Collections.Generic.ICollection<SmtpProvider>
    {
        #region Internal Collections

        /// <summary>
        /// The list keeps insertion order for indexing and enumeration, while the dictionary below
        /// looks up the same providers by Name.
        /// </summary>
        private System.Collections.Generic.List<SmtpProvider> m_Providers = new System.Collections.Generic.List<SmtpProvider>();
        private System.Collections.Generic.Dictionary<string, SmtpProvider> m_NameProviderDictionary = new System.Collections.Generic.Dictionary<string, SmtpProvider>();

        #endregion

        public SmtpProvidersCollection()
        {
        }

        public void Clear()
        {
            m_Providers.Clear();
            m_NameProviderDictionary.Clear();
        }

        public bool Contains(SmtpProvider item)
        {
            return m_Providers.Contains(item);
        }

        public bool ContainsName(string providerName)
        {
            return m_NameProviderDictionary.ContainsKey(providerName);
        }

        public void CopyTo(SmtpProvider[] array, int arrayIndex)
        {
            m_Providers.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return m_Providers.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(SmtpProvider account)
        {
            m_Providers.Add(account);
            // Names must be unique and non-null, since the dictionary rejects a duplicate or null
            // key with an exception.
            m_NameProviderDictionary.Add(account.Name, account);
        }

        public bool Remove(SmtpProvider item)
        {
            // The dictionary entry goes by Name, while the list compares by the default Equals,
            // which for SmtpProvider is reference identity. The return value reports only the list
            // result.
            m_NameProviderDictionary.Remove(item.Name);
            return m_Providers.Remove(item);
        }

        public System.Collections.Generic.IEnumerator<SmtpProvider> GetEnumerator()
        {
            return m_Providers.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_Providers.GetEnumerator();
        }

        public SmtpProvider this[int index]
        {
            get { return m_Providers[index]; }
        }

        /// <summary>
        /// An unknown name throws KeyNotFoundException; ContainsName can check first.
        /// </summary>
        public SmtpProvider this[string name]
        {
            get { return m_NameProviderDictionary[name]; }
        }
    }
}
