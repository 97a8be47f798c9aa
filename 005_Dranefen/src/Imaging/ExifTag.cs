/*
 * Describes an EXIF tag in the form XmlSerializer reads: an ExifTagInfo element whose attributes
 * give id, title, type, edit mode, default, encoding and units, plus nested Values sections that
 * each hold keyed values. A tag can also be built from a PropertyItem, or an existing tag
 * completed with one. Both paths take the id and type from the property, set ASCII encoding and
 * derive an edit mode from the type. The ToString overrides return the title, section name or
 * value text for display.
 */
using System;
using System.Xml.Serialization;
using System.Drawing.Imaging;

namespace Dranefen.Imaging
{
	[Serializable]
    [XmlRoot("ExifTagInfo", Namespace = "", IsNullable = false)]
    public class ExifTag
	{
        [XmlElement("Description")]
        public string Description;

        [XmlAttribute("ID")]
        public int ID;

        [XmlAttribute("Title")]
        public string Title;

        [XmlAttribute("type")]
        public EXIFPropertyTypes Type;

        [XmlAttribute("edit_mode")]
        public ExifEditModes EditMode;

        [XmlAttribute("default")]
        public string Default;

        [XmlAttribute("encode_as")]
        public EncodingType EncodeAs = EncodingType.UTF8;

        [XmlAttribute("Units")]
        public string Units;

        [XmlElement("Values")]
        public ExifTagSection[] Sections;

        /// <summary>
        /// Empty is null, so comparing a tag against Empty is a null check.
        /// </summary>
        public static readonly ExifTag Empty = null;

        /// <summary>
        /// Returns null for a null property; otherwise a tag with no sections, units, default or
        /// description.
        /// </summary>
        public static ExifTag CreateTagFromProperty(PropertyItem property)
        {
            if (property == null)
                return null;

            ExifTag newTag = new ExifTag();

            // The id is written in lowercase hex, so id 271 gives "10f" inside the EMPTYTITLE
            // pattern.
            newTag.Title = string.Format(ExifEditor.EMPTYTITLE, property.Id.ToString("x"));
            newTag.ID = property.Id;
            // The raw type code is cast unchecked, so codes outside the enum keep their number and
            // reach the default branch.
            newTag.Type = (EXIFPropertyTypes)property.Type;
            newTag.Sections = null;
            newTag.Units = null;
            newTag.Default = null;
            newTag.Description = null;
            // Replaces the UTF8 field initializer for tags built this way.
            newTag.EncodeAs = EncodingType.ASCII;
            // String maps to String, Undefined to NotDefined, both rational kinds to Rational, and
            // every other type to Number.
            switch (newTag.Type)
            {
                case EXIFPropertyTypes.ExifTypeString:
                    newTag.EditMode = ExifEditModes.String;
                    break;
                case EXIFPropertyTypes.ExifTypeUndefined:
                    newTag.EditMode = ExifEditModes.NotDefined;
                    break;
                case EXIFPropertyTypes.ExifTypeUnsignedRational:
                case EXIFPropertyTypes.ExifTypeSignedRational:
                    newTag.EditMode = ExifEditModes.Rational;
                    break;
                default:
                    newTag.EditMode = ExifEditModes.Number;
                    break;
            }

            return newTag;
        }

        /// <summary>
        /// Fills a tag loaded from the definition file with the type and id of the actual property,
        /// keeping its title, its sections and any edit mode set in the file.
        /// </summary>
        public static void CompleteTagFromProperty(ref ExifTag tag, PropertyItem property)
        {
            // Only the tag is checked for null; property is read directly below, so callers must
            // pass one.
            if (null == tag)
                return;

            if (String.IsNullOrEmpty(tag.Title))
            {
                tag.Title = string.Format(ExifEditor.EMPTYTITLE, property.Id.ToString("x"));
            }

            if (tag.ID != property.Id)
                tag.ID = property.Id;

            // Type and encoding always come from here, replacing any type or encode_as read from
            // the XML.
            tag.Type = (EXIFPropertyTypes)property.Type;
            tag.EncodeAs = EncodingType.ASCII;

            // Only the enum's zero value counts as unset, so a file that explicitly names that
            // mode still gets it replaced.
            if (tag.EditMode == default(ExifEditModes))
            {
                switch (tag.Type)
                {
                    case EXIFPropertyTypes.ExifTypeString:
                        tag.EditMode = ExifEditModes.String;
                        break;
                    case EXIFPropertyTypes.ExifTypeUndefined:
                        tag.EditMode = ExifEditModes.NotDefined;
                        break;
                    case EXIFPropertyTypes.ExifTypeUnsignedRational:
                    case EXIFPropertyTypes.ExifTypeSignedRational:
                        tag.EditMode = ExifEditModes.Rational;
                        break;
                    default:
                        tag.EditMode = ExifEditModes.Number;
                        break;
                }
            }
        }

        public override string ToString()
        {
            return Title;
        }
    }

    [Serializable]
    public class ExifTagSection
    {
        [XmlAttribute("Section")]
        public string Name;

        [XmlAttribute("mask_start")]
        public int MaskStart;

        [XmlAttribute("mask_length")]
        public int MaskLength;

        [XmlElement("Value")]
        public ExifTagValue[] Values;

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// For MaskStart 4 and MaskLength 3 this gives ((1 &lt;&lt; 3) - 1) &lt;&lt; 4 = 0x70; the
        /// shifts are done in int before widening to long.
        /// </summary>
        public long Mask { get { return ((1 << MaskLength) - 1) << MaskStart; } }
    }

    [Serializable]
    public class ExifTagValue
    {
        /// <summary>
        /// The Key attribute holds the raw value that Value, the element text, names for display.
        /// </summary>
        [XmlAttribute("Key")]
        public string Raw;

        [XmlText]
        public string Value;

        public override string ToString()
        {
            return Value;
        }
    }

}
