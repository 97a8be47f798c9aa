/*
 * Stores a dictionary from entity keys to call details (a call id and the time it was called) and
 * moves it to and from XML by hand; it also holds file size limits that XmlSerializer maps to
 * attributes. WriteXml emits one EntityData element per entry, each wrapping a CallInfo element
 * with Key and DateCalled children, and ReadXml expects exactly that layout back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace Dranefen.FlickrServices
{
    #region EntitiesValidityList 
    /// <summary>
    /// This class is used to store list of call ids along with the loaded entity
    /// </summary>
    [Serializable()]
    public sealed class EntitiesValidityList : IXmlSerializable
    {
        #region Data Members

        /// <summary>
        /// Keys are unique, so a repeated key in the XML makes ReadXml's Add throw.
        /// </summary>
        private Dictionary<string, CallDetails> m_Entities = new Dictionary<string,CallDetails>();

        #endregion

        #region Constructors

        public EntitiesValidityList()
        { }

        #endregion

        #region Public Members

        public Dictionary<string, CallDetails> Entities { get { return m_Entities; } }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            m_Entities.Clear();
            // Must be read before ReadStartElement moves past the wrapper; an empty wrapper has no
            // end tag, so returning early keeps the final ReadEndElement from failing.
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty)
                return;
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                string entityKey = reader.GetAttribute(GlobalsLib.Strings.Key);
                // The first call enters EntityData and the second enters CallInfo; the two
                // ReadEndElement calls below close them in reverse order.
                reader.ReadStartElement();
                reader.ReadStartElement();
                string callID = reader.ReadElementString(GlobalsLib.Strings.Key);
                // FromBinary reverses the ToBinary value that WriteXml stored as decimal text,
                // keeping the DateTime kind; text that is not a number makes long.Parse throw.
                DateTime dateCalled = DateTime.FromBinary(long.Parse(reader.ReadElementString(GlobalsLib.Strings.DateCalled)));
                reader.ReadEndElement();
                reader.ReadEndElement();
                m_Entities.Add(entityKey, new CallDetails(callID, dateCalled));
            }
            reader.ReadEndElement();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Only the entries are written; the enclosing wrapper element is written by the
            // caller, such as XmlSerializer.
            IDictionaryEnumerator e = (IDictionaryEnumerator)m_Entities.GetEnumerator();
            e.Reset();
            while (e.MoveNext())
            {
                writer.WriteStartElement(GlobalsLib.Strings.EntityData);
                writer.WriteAttributeString(GlobalsLib.Strings.Key, e.Key as string);
                CallDetails currentEntry = e.Value as CallDetails;
                writer.WriteStartElement(GlobalsLib.Strings.CallInfo);
                writer.WriteElementString(GlobalsLib.Strings.Key, currentEntry.CallID);
                writer.WriteElementString(GlobalsLib.Strings.DateCalled, currentEntry.DateCalled.ToBinary().ToString());
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        #endregion

    }
    #endregion

    #region FileSize
[Serializable()]
public sealed class FileSize
{
   #region Data Members

    private int m_Max;
    private int m_MaxBytes;
    private int m_MaxKB;

   #endregion  

   #region Public members

    /// <summary>
    /// Each limit is written as an unqualified attribute named max, maxbytes or maxkb.
    /// </summary>
    [XmlAttribute("max", Form = XmlSchemaForm.Unqualified)]
    public int Max { get { return m_Max;} set{m_Max = value;}}        
    [XmlAttribute("maxbytes", Form = XmlSchemaForm.Unqualified)]
    public int MaxBytes { get { return m_MaxBytes;} set{m_MaxBytes = value;}}
    [XmlAttribute("maxkb", Form = XmlSchemaForm.Unqualified)]
    public int MaxKB { get { return m_MaxKB;} set{m_MaxKB = value;}}   
    
   #endregion 

}
    #endregion
}
