/*
 * Saves an autocomplete list of typed addresses to an XML file and reads it back, so a text box
 * keeps its suggestions across sessions.
 */
#region Using ...

using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

#endregion

namespace Dranefen.General.Mail
{
    public class TypedAddresses : AutoCompleteStringCollection
    {
        public static TypedAddresses Load(string filename)
        {
            FileStream FS = null;
            try
            {
                XmlSerializer xml = new XmlSerializer(typeof(TypedAddresses));
                // FileMode.Open throws when the file is missing, whereas the settings loaders
                // return null.
                FS = new FileStream(filename, FileMode.Open, FileAccess.Read);
                return xml.Deserialize(FS) as TypedAddresses;
            }
            finally
            {
                if (FS != null) FS.Close();
            }
        }

        public void Save(string filename)
        {
            FileStream FS = null;
            try
            {
                XmlSerializer xml = new XmlSerializer(typeof(TypedAddresses));
                // FileMode.Create truncates any existing file before the list is written.
                FS = new FileStream(filename, FileMode.Create, FileAccess.Write);
                xml.Serialize(FS, this);
            }
            finally
            {
                if (FS != null) FS.Close();
            }
        }
    }
}
