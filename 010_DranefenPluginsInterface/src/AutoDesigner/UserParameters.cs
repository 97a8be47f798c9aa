using System;
using System.Drawing;
using System.Xml.Serialization;
using Dranefen.PluginsInterface;

namespace Dranefen.PluginsInterface.AutoDesigner
{
    /// <summary>
    /// Represents the user parameters: final image size and interpolation mode.
    /// </summary>
    public sealed class UserParameters : System.Xml.Serialization.IXmlSerializable
    {
        private System.Drawing.Size imageSize;
        private System.Drawing.Drawing2D.InterpolationMode imageInterpolation;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserParameters"/> class for the XML serializer.
        /// </summary>
        public UserParameters()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserParameters"/> class.
        /// </summary>
        /// <param name="targetSize">The final image size.</param>
        /// <param name="interpolation">The interpolation mode for image scaling.</param>
        public UserParameters(System.Drawing.Size targetSize, System.Drawing.Drawing2D.InterpolationMode interpolation)
        {
            imageInterpolation = interpolation;
            imageSize = targetSize;
        }

        /// <summary>
        /// Gets the final image size.
        /// </summary>
        /// <value>The target size.</value>
        public System.Drawing.Size TargetSize
        {
            get { return imageSize; }
        }

        /// <summary>
        /// Gets the interpolation mode for image scaling.
        /// </summary>
        /// <value>The interpolation.</value>
        public System.Drawing.Drawing2D.InterpolationMode Interpolation
        {
            get { return imageInterpolation; }
        }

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

            // The width and height attributes are read from the TargetSize element before it is
            // consumed; int.Parse throws if either is missing.
            int width = int.Parse(reader.GetAttribute("width"));
            int height = int.Parse(reader.GetAttribute("height"));

            imageSize = new Size(width, height);

            // Consumes the TargetSize element itself; it carries only attributes, so its text
            // content is ignored.
            reader.ReadElementString("TargetSize");

            // Parses the enum by name, matching the ToString output written by WriteXml, for
            // example "HighQualityBicubic".
            imageInterpolation = (System.Drawing.Drawing2D.InterpolationMode)Enum.Parse(
            typeof(System.Drawing.Drawing2D.InterpolationMode),
            reader.ReadElementString("ImageInterpolation")
            );

            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("TargetSize");
            // Invariant culture keeps the numbers plain digits, so the int.Parse in ReadXml reads
            // them back as written.
            writer.WriteAttributeString("width", imageSize.Width.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("height", imageSize.Height.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();

            // Written after TargetSize because ReadXml reads the two elements in this order.
            writer.WriteElementString("ImageInterpolation", imageInterpolation.ToString());
        }

        #endregion
    }
}
