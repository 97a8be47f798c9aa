using System;
using Dranefen.PluginsInterface;

namespace Dranefen.PluginsInterface.AutoDesigner
{
    /// <summary>
    /// Represents an Automatic Designer user state.
    /// State is consist of Layers configurations colection
    /// and the template plugin guid.
    /// </summary>
    public sealed class TemplateUserState : System.Xml.Serialization.IXmlSerializable
    {
        #region Members

        /// <summary>
        /// Template Plugin <see cref="PluginGuid"/>, used for state restoring.
        /// </summary>
        private System.Guid pluginGuid;

        /// <summary>
        /// Layers configurations collection.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, ItemConfiguration> _itemConfigurations = new System.Collections.Generic.Dictionary<string, ItemConfiguration>();

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateUserState"/> class.
        /// </summary>
        public TemplateUserState()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateUserState"/> class.
        /// </summary>
        /// <param name="pluginGuid">Template Plugin <see cref="PluginGuid"/>.</param>
        /// <param name="layers">Designer Layers collection.</param>
        public TemplateUserState(System.Guid pluginGuid, LayersContainer layers)
        {
            // A null layers collection leaves the state with no item configurations rather than
            // throwing.
            if (layers != null)
            {
                foreach (System.Collections.Generic.KeyValuePair<string, Layer> l in layers)
                {
                    // Only configurable layers are kept, so restoring a state never touches layers
                    // the user cannot change.
                    if (l.Value.Configurable)
                    {
                        // Keys are layer keys; Add throws on a duplicate, but the source container
                        // already has unique keys.
                        _itemConfigurations.Add(l.Key, l.Value.Configuration);
                    }
                }
            }

            this.pluginGuid = pluginGuid;
        }

        #region Properties

        /// <summary>
        /// Gets the layers configurations collection.
        /// </summary>
        /// <value>The layers configurations collection.</value>
        public System.Collections.Generic.Dictionary<string, ItemConfiguration> itemConfigurations
        {
            get { return _itemConfigurations; }
        }

        /// <summary>
        /// Gets the PluginGuid, needed for state restoring in designer.
        /// </summary>
        /// <value>The plugin guid.</value>
        public System.Guid PluginGuid
        {
            get { return pluginGuid; }
        }

        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// Serializer has no schema.
        /// </summary>
        /// <returns></returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            reader.Read();

            // The plugin guid element must come first; a missing or malformed value throws here
            // and stops the whole read.
            pluginGuid = new System.Guid(reader.ReadElementString(ProjectData.strPluginGuid));

            // Every child of the item data element is one layer configuration, read until its end
            // tag. A state with no configurations writes the element empty, with no end tag.
            bool noItemData = reader.IsEmptyElement;
            reader.ReadStartElement(ProjectData.strItemData);

            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                // The three attributes must be read before ReadStartElement moves the reader past
                // the element that holds them.
                string elementName = reader.GetAttribute(ProjectData.strElementName);
                string elementNamespace = reader.GetAttribute(ProjectData.strElementNamespace);
                string elementTypeName = reader.GetAttribute(ProjectData.strElementTypeName);

                reader.ReadStartElement(ProjectData.strElement);

                // The type is resolved first in the executing assembly, then in the other loaded
                // assemblies; a type found in none yields null and the serializer constructor
                // throws.
                System.Xml.Serialization.XmlSerializer serializer =
                  new System.Xml.Serialization.XmlSerializer(ResolveType(string.Format("{0}.{1}", elementNamespace, elementTypeName)));

                // A deserialized object that is not an ItemConfiguration is stored as null under
                // its name.
                ItemConfiguration saveObject = serializer.Deserialize(reader) as ItemConfiguration;

                // Duplicate element names in the XML throw here, since Add rejects repeated keys.
                _itemConfigurations.Add(elementName, saveObject);

                // Closes the wrapper element so the loop sees either the next element or the item
                // data end tag.
                reader.ReadEndElement();
            }

            // Closes the item data element and then the element that holds this state.
            if (!noItemData)
            {
                reader.ReadEndElement();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Resolves a type by full name in the executing assembly or any loaded assembly.
        /// </summary>
        /// <param name="fullName">The full type name.</param>
        /// <returns>The type, or null when none is found.</returns>
        private static System.Type ResolveType(string fullName)
        {
            System.Type type = System.Type.GetType(string.Format("{0}, {1}", fullName, System.Reflection.Assembly.GetExecutingAssembly().GetName().Name));
            if (type != null)
            {
                return type;
            }

            foreach (System.Reflection.Assembly assembly in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(fullName);
                if (type != null)
                {
                    return type;
                }
            }

            return null;
        }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Written first because ReadXml expects the guid element before the item data.
            writer.WriteElementString(ProjectData.strPluginGuid, pluginGuid.ToString());

            writer.WriteStartElement(ProjectData.strItemData);

            foreach (System.Collections.Generic.KeyValuePair<string, ItemConfiguration> pair in _itemConfigurations)
            {
                // Null configurations are skipped, so they are lost on a write and read round
                // trip.
                if (pair.Value != null)
                {
                    writer.WriteStartElement(ProjectData.strElement);
                    writer.WriteAttributeString(ProjectData.strElementName, pair.Key);
                    // Namespace and type name are stored apart so ReadXml can rebuild the full
                    // type name for the lookup.
                    writer.WriteAttributeString(ProjectData.strElementNamespace, pair.Value.GetType().Namespace);
                    writer.WriteAttributeString(ProjectData.strElementTypeName, pair.Value.GetType().Name);

                    System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(pair.Value.GetType());

                    xmlSerializer.Serialize(writer, pair.Value);

                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
        }

        #endregion
    }
}
