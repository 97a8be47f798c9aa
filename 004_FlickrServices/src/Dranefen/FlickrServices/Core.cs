/*
 * Holds the data types for results of a web photo API, most of them mapped onto XML by
 * System.Xml.Serialization attributes so that XmlSerializer can fill them from responses: auth
 * tokens and users, bandwidth figures, blogs, categories, contacts, comments and neighbouring
 * photos. CacheItem wraps a downloaded payload with its URL, URL hash, creation time and
 * time-to-live. It writes itself to one XML file per item, and reads itself back, through its own
 * IXmlSerializable code. BoundingBox keeps four integer coordinates and prints them longitude
 * first, and EchoTest turns a list of XML elements into name/value pairs. The types share no
 * state; each is a plain container filled by callers or by the serializer.
 */
using System;
using System.Drawing.Drawing2D;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Dranefen.GlobalConfiguration;
using Dranefen.General;

namespace Dranefen.FlickrServices
{
    #region ApiMethodInfo
    /// <summary>
    /// Groups one method description with its argument and error lists so they can be passed around
    /// as one value; the constructor stores the three arguments as given, with no null checks, and
    /// the public fields can be replaced later.
    /// </summary>
    public sealed class ApiMethodInfo
    {
        public ApiMethod Method;
        public ApiArguments Arguments;
        public ApiErrors Errors;

        public ApiMethodInfo(ApiMethod method, ApiArguments arguments, ApiErrors errors)
        {
            this.Method = method;
            this.Arguments = arguments;
            this.Errors = errors;
        }
    }
    #endregion
    #region Auth
    /// <summary>
    /// Filled from an element whose child elements token, perms and user map to the three
    /// properties; the perms text must map to a PermissionLevels member or XmlSerializer fails for
    /// the whole response.
    /// </summary>
    [Serializable]
    public sealed class Auth
    {
        private string m_Token;
        private PermissionLevels m_Perms;
        private AuthUser m_user;

        [XmlElement("token", Form = XmlSchemaForm.Unqualified)]
        public string Token
        {
            get { return m_Token; }
            set { m_Token = value; }
        }
        [XmlElement("perms", Form = XmlSchemaForm.Unqualified)]
        public PermissionLevels Perms
        {
            get { return m_Perms; }
            set { m_Perms = value; }
        }
        [XmlElement("user", Form = XmlSchemaForm.Unqualified)]
        public AuthUser User
        {
            get { return m_user; }
            set { m_user = value; }
        }
    }
    #endregion

    #region AuthUser
    /// <summary>
    /// Unlike Auth, the three values are read from attributes of the user element, not from child
    /// elements.
    /// </summary>
    [Serializable]
    public sealed class AuthUser
    {
        private string m_NSID;
        private string m_UserName;
        private string m_FullName;

        [XmlAttribute("nsid", Form = XmlSchemaForm.Unqualified)]
        public string NSID
        {
            get { return m_NSID; }
            set { m_NSID = value; }
        }
        [XmlAttribute("username", Form = XmlSchemaForm.Unqualified)]
        public string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }
        [XmlAttribute("fullname", Form = XmlSchemaForm.Unqualified)]
        public string FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }
    }
    #endregion

    #region Bandwidth
    /// <summary>
    /// Every figure is an int attribute, so an attribute that is not a whole number, or lies beyond
    /// the Int32 range, makes XmlSerializer fail for the whole response; Unlimited is kept as the
    /// raw integer rather than a bool.
    /// </summary>
    [Serializable]
    public sealed class Bandwidth
    {
        private int m_Max;
        private int m_MaxBytes;
        private int m_MaxKB;
        private int m_Used;
        private int m_UsedBytes;
        private int m_UsedKB;
        private int m_RemainingBytes;
        private int m_RemainingKB;
        private int m_Unlimited;

        [XmlAttribute("max", Form = XmlSchemaForm.Unqualified)]
        public int Max
        {
            get { return m_Max; }
            set { m_Max = value; }
        }
        [XmlAttribute("maxbytes", Form = XmlSchemaForm.Unqualified)]
        public int MaxBytes
        {
            get { return m_MaxBytes; }
            set { m_MaxBytes = value; }
        }
        [XmlAttribute("maxkb", Form = XmlSchemaForm.Unqualified)]
        public int MaxKB
        {
            get { return m_MaxKB; }
            set { m_MaxKB = value; }
        }
        [XmlAttribute("used", Form = XmlSchemaForm.Unqualified)]
        public int Used
        {
            get { return m_Used; }
            set { m_Used = value; }
        }
        [XmlAttribute("usedbytes", Form = XmlSchemaForm.Unqualified)]
        public int UsedBytes
        {
            get { return m_UsedBytes; }
            set { m_UsedBytes = value; }
        }
        [XmlAttribute("usedkb", Form = XmlSchemaForm.Unqualified)]
        public int UsedKB
        {
            get { return m_UsedKB; }
            set { m_UsedKB = value; }
        }
        [XmlAttribute("remainingbytes", Form = XmlSchemaForm.Unqualified)]
        public int RemainingBytes
        {
            get { return m_RemainingBytes; }
            set { m_RemainingBytes = value; }
        }
        [XmlAttribute("remainingkb", Form = XmlSchemaForm.Unqualified)]
        public int RemainingKB
        {
            get { return m_RemainingKB; }
            set { m_RemainingKB = value; }
        }
        [XmlAttribute("unlimited", Form = XmlSchemaForm.Unqualified)]
        public int Unlimited
        {
            get { return m_Unlimited; }
            set { m_Unlimited = value; }
        }
    }
    #endregion

    #region Blog
    /// <summary>
    /// ID and NeedsPassword are int attributes, so a non-numeric value in either makes
    /// deserialization fail; NeedsPassword is kept as the raw integer.
    /// </summary>
    [Serializable]
    public sealed class Blog
    {
        private int m_ID;
        private string m_Name;
        private int m_NeedsPassword;
        private string m_Url;

        [XmlAttribute("id", Form = XmlSchemaForm.Unqualified)]
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        [XmlAttribute("name", Form = XmlSchemaForm.Unqualified)]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        [XmlAttribute("needspassword", Form = XmlSchemaForm.Unqualified)]
        public int NeedsPassword
        {
            get { return m_NeedsPassword; }
            set { m_NeedsPassword = value; }
        }
        [XmlAttribute("url", Form = XmlSchemaForm.Unqualified)]
        public string Url
        {
            get { return m_Url; }
            set { m_Url = value; }
        }
    }
    #endregion
    #region Blogs
    /// <summary>
    /// Because BlogsList uses XmlElement rather than XmlArray, each blog element sits directly
    /// inside the parent element with no wrapper element around the list.
    /// </summary>
    [Serializable]
    public sealed class Blogs
    {
        private Blog[] m_BlogsList;
        [XmlElement("blog", Form = XmlSchemaForm.Unqualified)]
        public Blog[] BlogsList
        {
            get { return m_BlogsList; }
            set { m_BlogsList = value; }
        }
    }
    #endregion

    #region BoundingBox
    /// <summary>
    /// The field initializers are always overwritten, because the only constructor assigns all
    /// four; that constructor stores its arguments unclamped, while each property setter clamps.
    /// </summary>
    public sealed class BoundingBox
    {
        private int m_MinLatitude = -90;
        private int m_MaxLatitude = 180;
        private int m_MinLongitude = -90;
        private int m_MaxLongitude = 180;

        public BoundingBox(int minLatitude, int maxLatitude, int minLongitude, int maxLongitude)
        {
            m_MinLatitude = minLatitude;
            m_MaxLatitude = maxLatitude;
            m_MinLongitude = minLongitude;
            m_MaxLongitude = maxLongitude;
        }
        public int MinLatitude
        {
            get { return m_MinLatitude; }
            // Clamps into -90..180, the same range for all four setters: 200 becomes 180, -100
            // becomes -90 and 45 stays 45. Values given to the constructor skip this step.
            set { m_MinLatitude = value > 180 ? 180 : ((value < -90) ? -90 : value); }
        }
        public int MaxLatitude
        {
            get { return m_MaxLatitude; }
            set { m_MaxLatitude = value > 180 ? 180 : ((value < -90) ? -90 : value); }
        }
        public int MinLongitude
        {
            get { return m_MinLongitude; }
            set { m_MinLongitude = value > 180 ? 180 : ((value < -90) ? -90 : value); }
        }
        public int MaxLongitude
        {
            get { return m_MaxLongitude; }
            set { m_MaxLongitude = value > 180 ? 180 : ((value < -90) ? -90 : value); }
        }
        public override string ToString()
        {
            // Arguments go in longitude-first order (min longitude, min latitude, max longitude,
            // max latitude), so index {0} of the format string takes the minimum longitude.
            return string.Format(c.ar(2040304260), this.m_MinLongitude, this.m_MinLatitude, this.m_MaxLongitude, this.m_MaxLatitude);
        }
    }
    #endregion

    #region CacheItem

    /// <summary>
    /// Pairs downloaded bytes with the URL they came from, a hash of that URL, the creation time
    /// and a time-to-live. Serialize and Deserialize move one item to and from its own file, and
    /// ReadXml and WriteXml define that file's layout.
    /// </summary>
    [Serializable]
    public sealed class CacheItem : IXmlSerializable
    {
        private string m_EntityKey;
        private string m_CallID;
        private string m_CacheFile;
        private CacheItemType m_SourceType;
        private string m_Url;
        private string m_UrlHash;
        /// <summary>
        /// Local time at construction; ReadXml replaces it with the saved value, so a loaded item
        /// keeps its original age.
        /// </summary>
        private DateTime m_CreationDate = DateTime.Now;
        /// <summary>
        /// With this zero default, an item made by the parameterless constructor expires at its
        /// creation time unless TimeToLive is set or ReadXml restores a saved value.
        /// </summary>
        private TimeSpan m_TimeToLive = TimeSpan.Zero;
        private byte[] m_Data;

        public CacheItem() { }
        public CacheItem(string cachingFolder, string url, TimeSpan timeToLive, byte[] data, CacheItemType type)
        {
            // The hash is computed first because the file name on the next line is built from it.
            m_UrlHash = m_UrlHash = Tools.ComputeHash(url);
            // Name is creation timestamp + separator + URL hash + extension, so the same URL
            // cached at different timestamps gets different files, while an equal timestamp and
            // URL give the same name and the later Serialize replaces the earlier file.
            m_CacheFile = Tools.DateTimeToTimestamp(m_CreationDate) + c.ar(2040306008) + m_UrlHash + Tools.CacheFileExtension;
            m_Url = url;
            m_TimeToLive = timeToLive;
            m_Data = data;
            m_SourceType = type;
        }

        public CacheItemType SourceType
        {
            get { return m_SourceType; }
        }
        public string Url
        {
            get { return m_Url; }
        }
        public DateTime CreationDate
        {
            get { return m_CreationDate; }
        }
        public DateTime ExpirationDate
        {
            get
            {
                // TimeSpan.MaxValue marks an item that never expires; it is handled apart because
                // DateTime.Add with it would throw ArgumentOutOfRangeException. Otherwise an item
                // created at 10:00 with a 2-hour TTL expires at 12:00.
                if (this.m_TimeToLive == TimeSpan.MaxValue)
                    return DateTime.MaxValue;

                return this.m_CreationDate.Add(m_TimeToLive);
            }
        }
        public TimeSpan TimeToLive
        {
            get { return m_TimeToLive; }
            set { m_TimeToLive = value; }
        }
        public byte[] Data
        {
            get { return m_Data; }
        }
        public long DataLength
        {
            // Reads Data.Length, so Data must have been set by the data constructor or by ReadXml
            // before this is used.
            get { return m_Data.Length; }
        }
        public string CacheFilename
        {
            get { return m_CacheFile; }
        }
        public string EntityKey
        {
            get { return m_EntityKey; }
        }
        public string CallID
        {
            get { return m_CallID; }
        }
        public string UrlHash
        {
            get { return m_UrlHash; }
        }

        /// <summary>
        /// The only way to set these two values outside ReadXml; after the data constructor both
        /// stay null until this is called.
        /// </summary>
        public void SetIdentity(string entityKey, string callID)
        {
            m_EntityKey = entityKey;
            m_CallID = callID;
        }

        /// <summary>
        /// Saves the CacheItem as a file to the target folder
        /// </summary>
        public bool Serialize(string targetFolder)
        {
            // Any exception, such as a missing folder or denied access, becomes false; the caller
            // gets no detail about the cause.
            try
            {
                string ffn = Path.Combine(targetFolder, this.m_CacheFile);
                if (File.Exists(ffn))
                    File.Delete(ffn);
                // FileShare.ReadWrite lets other handles read or write the file while it is being
                // written.
                FileStream fs = new FileStream(ffn, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                XmlSerializer xs = new XmlSerializer(typeof(CacheItem));
                // Because CacheItem implements IXmlSerializable, XmlSerializer writes a root
                // element and calls WriteXml for its content instead of mapping the public
                // properties.
                xs.Serialize(fs, this);
                fs.Close();
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Retrieves the CacheItem from the target file
        /// </summary>
        public static CacheItem Deserialize(string path)
        {
            // Returns null for a missing or unreadable file, malformed XML, any parse failure
            // inside ReadXml, or a result that is not a CacheItem.
            try
            {
                CacheItem ci = null;
                FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                XmlSerializer xs = new XmlSerializer(typeof(CacheItem));
                object o = xs.Deserialize(fs);
                if (o is CacheItem)
                    ci = (CacheItem)o;
                fs.Close();
                return ci;
            }
            catch { return null; }
        }


        #region IXmlSerializable Members

        /// <summary>
        /// IXmlSerializable expects null here; the layout is defined only by ReadXml and WriteXml.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }
        public void ReadXml(XmlReader reader)
        {
            // Consumes the root element, then reads fields in exactly the order WriteXml writes
            // them: ReadElementString reads sequentially and throws XmlException on a name
            // mismatch, so a field added or moved in one method must be added or moved the same
            // way in the other.
            reader.ReadStartElement();
            this.m_EntityKey = reader.ReadElementString(c.ar(2040304066));
            this.m_CallID = reader.ReadElementString(c.ar(2040304001));
            this.m_CacheFile = reader.ReadElementString(c.ar(2040304082));
            // The source type is stored as its enum member name; renaming a CacheItemType member
            // makes older files fail to parse, and Deserialize then returns null.
            this.m_SourceType = (CacheItemType)Enum.Parse(typeof(CacheItemType), reader.ReadElementString(c.ar(2040304098)));
            this.m_Url = reader.ReadElementString(c.ar(2040304115));
            this.m_UrlHash = reader.ReadElementString(c.ar(2040303625));
            // ToBinary and FromBinary keep ticks together with DateTimeKind, so the restored
            // creation date, and hence ExpirationDate, matches the saved one.
            this.m_CreationDate = DateTime.FromBinary(long.Parse(reader.ReadElementString(c.ar(2040303643))));
            // TimeSpan.ToString output is read back by TimeSpan.Parse, including
            // TimeSpan.MaxValue, so the never-expires marker survives a save and load.
            this.m_TimeToLive = TimeSpan.Parse(reader.ReadElementString(c.ar(2040303662)));
            this.m_Data = Base64Encoding.FromBase64<byte[]>(reader.ReadElementString(c.ar(2040303679)));
        }
        public void WriteXml(XmlWriter writer)
        {
            // Writing order is the contract ReadXml depends on: identity, file name, source type,
            // URL, hash, creation date, TTL, then Base64 data.
            writer.WriteElementString(c.ar(2040304066), this.m_EntityKey);
            writer.WriteElementString(c.ar(2040304001), this.m_CallID);
            writer.WriteElementString(c.ar(2040304082), this.m_CacheFile);
            writer.WriteElementString(c.ar(2040304098), m_SourceType.ToString());
            writer.WriteElementString(c.ar(2040304115), this.m_Url);
            writer.WriteElementString(c.ar(2040303625), this.m_UrlHash);
            // Written as the binary long form rather than a formatted date, so no culture or
            // time-zone formatting affects the round trip.
            writer.WriteElementString(c.ar(2040303643), this.m_CreationDate.ToBinary().ToString());
            writer.WriteElementString(c.ar(2040303662), this.m_TimeToLive.ToString());
            writer.WriteElementString(c.ar(2040303679), Base64Encoding.ToBase64(this.m_Data));
        }

        #endregion
    }
    #endregion

    #region CallDetails
    /// <summary>
    /// Read-only after construction: it records which call was made and when.
    /// </summary>
    [Serializable]
    public sealed class CallDetails
    {
        private string m_CallID;
        private DateTime m_DateCalled = DateTime.MinValue;

        public CallDetails(string callID, DateTime dateCalled)
        {
            this.m_CallID = callID;
            this.m_DateCalled = dateCalled;
        }

        public DateTime DateCalled
        {
            get { return m_DateCalled; }
        }
        public string CallID
        {
            get { return m_CallID; }
        }
    }
    #endregion

    #region Category
    /// <summary>
    /// Path and PathIDs stay the raw attribute strings; nothing here splits them into parts.
    /// </summary>
    [Serializable]
    public sealed class Category
    {
        private string m_Name;
        private string m_Path;
        private string m_PathIDs;
        private SubCat[] m_SubCats;
        private CategoryGroup[] m_Groups;

        [XmlAttribute("name", Form = XmlSchemaForm.Unqualified)]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        [XmlAttribute("path", Form = XmlSchemaForm.Unqualified)]
        public string Path
        {
            get { return m_Path; }
            set { m_Path = value; }
        }
        [XmlAttribute("pathids", Form = XmlSchemaForm.Unqualified)]
        public string PathIDs
        {
            get { return m_PathIDs; }
            set { m_PathIDs = value; }
        }
        /// <summary>
        /// As with Blogs, subcat and group elements are flattened directly under the category
        /// element, with no wrapper element for either list.
        /// </summary>
        [XmlElement("subcat", Form = XmlSchemaForm.Unqualified)]
        public SubCat[] SubCats
        {
            get { return m_SubCats; }
            set { m_SubCats = value; }
        }
        [XmlElement("group", Form = XmlSchemaForm.Unqualified)]
        public CategoryGroup[] Groups
        {
            get { return m_Groups; }
            set { m_Groups = value; }
        }
    }
    #endregion
    #region CategoryGroup
    /// <summary>
    /// Members, Online and InChat are int attributes, so non-numeric values make deserialization
    /// fail.
    /// </summary>
    [Serializable]
    public sealed class CategoryGroup
    {
        private string m_NSID;
        private string m_Name;
        private int m_Members;
        private int m_Online;
        private string m_ChatNSID;
        private int m_InChat;

        [XmlAttribute("nsid", Form = XmlSchemaForm.Unqualified)]
        public string NSID
        {
            get { return m_NSID; }
            set { m_NSID = value; }
        }
        [XmlAttribute("name", Form = XmlSchemaForm.Unqualified)]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        [XmlAttribute("members", Form = XmlSchemaForm.Unqualified)]
        public int Members
        {
            get { return m_Members; }
            set { m_Members = value; }
        }
        [XmlAttribute("online", Form = XmlSchemaForm.Unqualified)]
        public int Online
        {
            get { return m_Online; }
            set { m_Online = value; }
        }
        [XmlAttribute("chatnsid", Form = XmlSchemaForm.Unqualified)]
        public string ChatNSID
        {
            get { return m_ChatNSID; }
            set { m_ChatNSID = value; }
        }
        [XmlAttribute("inchat", Form = XmlSchemaForm.Unqualified)]
        public int InChat
        {
            get { return m_InChat; }
            set { m_InChat = value; }
        }
    }
    #endregion

    #region CommentDetails
    /// <summary>
    /// XmlRoot lets a comment element be deserialized on its own. RawDateCreate keeps the attribute
    /// text, and DateCreate converts it through Dates.UnixTimestampToDate on each access.
    /// DateCreate has no setter, so XmlSerializer neither writes nor reads it.
    /// </summary>
    [Serializable, XmlRoot("comment")]
    public sealed class CommentDetails
    {
        [XmlAttribute("id", Form = XmlSchemaForm.Unqualified)]
        public string ID;
        [XmlAttribute("author", Form = XmlSchemaForm.Unqualified)]
        public string Author;
        [XmlAttribute("authorname", Form = XmlSchemaForm.Unqualified)]
        public string AuthorName;
        [XmlAttribute("datecreate", Form = XmlSchemaForm.Unqualified)]
        public string RawDateCreate;
        [XmlAttribute("permalink", Form = XmlSchemaForm.Unqualified)]
        public string PermaLink;
        /// <summary>
        /// Takes the text content of the comment element, not an attribute.
        /// </summary>
        [XmlText()]
        public string Comment;
        public DateTime DateCreate
        {
            get { return Dates.UnixTimestampToDate(this.RawDateCreate); }
        }
    }
    #endregion

    #region Contact
    /// <summary>
    /// Friend, Family and Ignored are kept as the raw integers from their attributes; the Family
    /// property reads and writes the field m_Familiy.
    /// </summary>
    [Serializable]
    public sealed class Contact
    {
        private string m_NSID;
        private string m_UserName;
        private int m_IconServer;
        private string m_RealName;
        private int m_Friend;
        private int m_Familiy;
        private int m_Ignored;

        [XmlAttribute("nsid", Form = XmlSchemaForm.Unqualified)]
        public string NSID
        {
            get { return m_NSID; }
            set { m_NSID = value; }
        }
        [XmlAttribute("username", Form = XmlSchemaForm.Unqualified)]
        public string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }
        [XmlAttribute("iconserver", Form = XmlSchemaForm.Unqualified)]
        public int IconServer
        {
            get { return m_IconServer; }
            set { m_IconServer = value; }
        }
        [XmlAttribute("realname", Form = XmlSchemaForm.Unqualified)]
        public string RealName
        {
            get { return m_RealName; }
            set { m_RealName = value; }
        }
        [XmlAttribute("friend", Form = XmlSchemaForm.Unqualified)]
        public int Friend
        {
            get { return m_Friend; }
            set { m_Friend = value; }
        }
        [XmlAttribute("family", Form = XmlSchemaForm.Unqualified)]
        public int Family
        {
            get { return m_Familiy; }
            set { m_Familiy = value; }
        }
        [XmlAttribute("ignored", Form = XmlSchemaForm.Unqualified)]
        public int Ignored
        {
            get { return m_Ignored; }
            set { m_Ignored = value; }
        }
    }
    #endregion
    #region Contacts
    /// <summary>
    /// Adds the flattened list of contact elements to the members inherited from PageDetails1.
    /// </summary>
    [Serializable]
    public sealed class Contacts : PageDetails1
    {
        private Contact[] m_ContactsList;

        [XmlElement("contact", Form = XmlSchemaForm.Unqualified)]
        public Contact[] ContactsList
        {
            get { return m_ContactsList; }
            set { m_ContactsList = value; }
        }
    }
    #endregion

    #region ContextPhotos
    [Serializable]
    public sealed class ContextPhoto
    {
        [XmlAttribute("secret", Form = XmlSchemaForm.Unqualified)]
        public string Secret;
        [XmlAttribute("title", Form = XmlSchemaForm.Unqualified)]
        public string Title;
        [XmlAttribute("url", Form = XmlSchemaForm.Unqualified)]
        public string Url;
        /// <summary>
        /// XmlSerializer assigns only attributes that are present, so an element without an id
        /// attribute keeps this initializer value.
        /// </summary>
        [XmlAttribute("id", Form = XmlSchemaForm.Unqualified)]
        public string ID = c.ar(2040302045);
    }
    /// <summary>
    /// Pairs the photos on either side of a given photo; either one may be null when built by a
    /// caller that has no neighbour to pass.
    /// </summary>
    [Serializable]
    public sealed class ContextPhotos
    {
        [XmlElement("prevphoto", Form = XmlSchemaForm.Unqualified)]
        public ContextPhoto PrevPhoto;
        [XmlElement("nextphoto", Form = XmlSchemaForm.Unqualified)]
        public ContextPhoto NextPhoto;
        public ContextPhotos(ContextPhoto prevPhoto, ContextPhoto nextPhoto)
        {
            this.PrevPhoto = prevPhoto;
            this.NextPhoto = nextPhoto;
        }
    }
    #endregion

    #region EchoTest
    public sealed class EchoParameter
    {
        public string Parameter;
        public string Value;

        public EchoParameter(string parameter, string value)
        {
            Parameter = parameter;
            Value = value;
        }
    }
    public sealed class EchoTest
    {
        public EchoParameter[] Parameters;

        /// <summary>
        /// Null input gives null, and an empty array gives an EchoTest with a zero-length
        /// Parameters array. Element i becomes Parameters[i], so order is kept; Name includes any
        /// namespace prefix, and InnerText joins the text of all descendants, e.g. an element foo
        /// with text bar gives ("foo", "bar").
        /// </summary>
        public static EchoTest ParseFromXml(System.Xml.XmlElement[] nodes)
        {
            if (nodes == null)
                return null;

            EchoTest et = new EchoTest();
            EchoParameter[] epArray = new EchoParameter[nodes.Length];
            for (int i = 0; i < nodes.Length; i++)
                epArray[i] = new EchoParameter(nodes[i].Name, nodes[i].InnerText);

            et.Parameters = epArray;

            return et;
        }
    }
    #endregion
}
