/*
 * Records one file operation to carry out later: an action string, the temporary name the file is
 * stored under, its real name and its target path. WriteXml writes these four values as child
 * elements in a fixed order, and the element names come from resources.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Dranefen.Update.Properties;

namespace Dranefen.Update
{
    [Serializable()]
    public sealed class PendingFileAction : IXmlSerializable
    {
        private string m_Action;
        private string m_TemporaryName;
        private string m_RealName;
        private string m_TargetPath;

        public PendingFileAction(string action, string temporaryName, string realName, string targetPath)
        {
            m_Action = action;
            m_TemporaryName = temporaryName;
            m_RealName = realName;
            m_TargetPath = targetPath;
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor for the type PendingActions
        /// serializes; it leaves every field null.
        /// </summary>
        public PendingFileAction()
        {

        }

        #region Public properties

        public string RealName
        {
            get { return m_RealName; }
        }

        public string TemporaryName
        {
            get { return m_TemporaryName; }
        }

        public string TargetPath
        {
            get { return m_TargetPath; }
        }
        #endregion

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
        }

        public void WriteXml(XmlWriter writer)
        {
            // These four elements are written inside the root element that XmlSerializer has
            // already opened for this object.
            writer.WriteStartElement(Resources.Action);
            writer.WriteValue(this.m_Action);
            writer.WriteEndElement();

            writer.WriteStartElement(Resources.TemporaryName);
            writer.WriteValue(m_TemporaryName);
            writer.WriteEndElement();

            writer.WriteStartElement(Resources.RealName);
            writer.WriteValue(m_RealName);
            writer.WriteEndElement();

            writer.WriteStartElement(Resources.TargetPath);
            writer.WriteValue(m_TargetPath);
            writer.WriteEndElement();
        }

        #endregion
    }
}
