/*
 * Stores a list of SMTP accounts and writes it to, or reads it from, an XML file with a settings
 * root, optionally passed through the Cryptography helpers. Save and Load use the same static key,
 * so a file saved with encrypted set to true must be loaded with encrypted set to true. Load
 * returns null when the file is missing.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Security;

namespace Dranefen.General.Mail
{
    [Serializable]
    [XmlRoot("settings")]
    public class SmtpSettings
    {
        private SmtpAccountsCollection m_Accounts = new SmtpAccountsCollection();
        private static readonly SecureString s_Key = Cryptography.StringToSecureString("SMTP_SETTINGS_KEY_PLACEHOLDER");

        public SmtpSettings()
        {
        }

        [XmlArray("accounts")]
        [XmlArrayItem("account")]
        public SmtpAccountsCollection Accounts
        {
            get { return m_Accounts; }
        }

        public void Save(string outputFile, bool encrypted)
        {
            MemoryStream ms = null;
            XmlSerializer ser = null;

            ser = new XmlSerializer(typeof(SmtpSettings));
            ms = new MemoryStream();
            ser.Serialize(ms, this, null);

            if (encrypted)
            {
                // Serializing leaves the stream positioned at its end, so it is rewound to the
                // start before the bytes go to the encryptor with the output path.
                ms.Position = 0;
                Cryptography.EncryptStream(ms, outputFile, s_Key);
                return;
            }

            FileStream fs = null;
            try
            {
                fs = new FileStream(outputFile, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
                ms.WriteTo(fs);
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }

        public static SmtpSettings Load(string inputFile, bool encrypted)
        {
            XmlSerializer ser = null;
            Stream fs = null;
            SmtpSettings settings = null;

            try
            {
                ser = new XmlSerializer(typeof(SmtpSettings));
                FileInfo fi = new FileInfo(inputFile);
                if (false == fi.Exists) return null;

                if (encrypted)
                {
                    // The decrypted content comes back as a stream, which the finally block closes
                    // just like the plain file stream.
                    fs = Cryptography.DecryptFile(inputFile, s_Key);
                }
                else
                {
                    fs = fi.OpenRead();
                }

                settings = ser.Deserialize(fs) as SmtpSettings;
                return settings;
            }
            finally
            {
                ser = null;
                if (fs != null) fs.Close();
            }
        }
    }
}
