/*
 * Declares the contract for AutoDesigner items that are read from an XML template node, and a base
 * for item configurations that can be copied.
 */
using System.Xml;
using Dranefen.General;
using Dranefen.PluginsInterface.AutoDesigner;
using Dranefen.Plugins.AutoDesigner;

namespace Dranefen.PluginsInterface.AutoDesigner
{
    public interface IXmlParsableItem
    {
        void ParseItem(XmlBasedTemplate template, XmlNode node);
    }

    public abstract class ItemConfiguration
    {
        public abstract ItemConfiguration Clone();
    }
}
