/*
 * Plain data classes whose fields and properties map XML elements and attributes from Flickr-style
 * API responses, shaped for XmlSerializer by System.Xml.Serialization attributes. Timestamps and
 * coordinates are kept as the raw strings read from the XML, and read-only properties convert them
 * on each access. Unix-style values go through Dates.UnixTimestampToDate, while "taken" dates use
 * DateTime.TryParse. The paging classes share page, pages and total through one base class and
 * differ only in how the per-page attribute is spelled. Person is the only type with behaviour
 * beyond conversion: it builds a buddy icon URL for one of two providers.
 */
#region usings 

using System;
using System.Globalization;

using Dranefen.General;
using Dranefen.GlobalConfiguration;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

#endregion

namespace Dranefen.FlickrServices
{
    #region Flickr Photo

    /// <summary>
    /// Fields marked XmlAttribute are read from attributes of the photo element itself (id, secret,
    /// server, farm and so on), while XmlElement fields come from child nodes. Unqualified form
    /// means the names carry no namespace prefix.
    /// </summary>
    [Serializable]
    public sealed class FullPhotoDetails
    {
        #region public fields 

        [XmlElement("owner", Form = XmlSchemaForm.Unqualified)]
        public PhotoOwner Owner;

        [XmlElement("title", Form = XmlSchemaForm.Unqualified)]
        public String Title;

        [XmlElement("description", Form = XmlSchemaForm.Unqualified)]
        public String Description;

        [XmlAttribute("id", Form = XmlSchemaForm.Unqualified)]
        public String ID;

        [XmlAttribute("secret", Form = XmlSchemaForm.Unqualified)]
        public String Secret;

        /// <summary>
        /// Server and Farm are Int32, so the attribute text must be an integer or deserialization
        /// fails. ID and Secret stay strings.
        /// </summary>
        [XmlAttribute("server", Form = XmlSchemaForm.Unqualified)]
        public Int32 Server;

        [XmlAttribute("farm", Form = XmlSchemaForm.Unqualified)]
        public Int32 Farm;

        /// <remarks>
        /// Represents a UNIX time stamp.
        /// </remarks>
        [XmlAttribute("dateuploaded", Form = XmlSchemaForm.Unqualified)]
        public String RawDateUploaded;

        [XmlElement("visibility", Form = XmlSchemaForm.Unqualified)]
        public PhotoVisibility Visibility;

        [XmlElement("dates", Form = XmlSchemaForm.Unqualified)]
        public PhotoDates Dates;

        [XmlElement("permissions", Form = XmlSchemaForm.Unqualified)]
        public PhotoPermissions Permissions;

        [XmlElement("editability", Form = XmlSchemaForm.Unqualified)]
        public PhotoEditability Editability;

        /// <summary>
        /// Filled from the text content of the comments child element, parsed as an integer count.
        /// </summary>
        [XmlElement("comments", Form = XmlSchemaForm.Unqualified)]
        public Int32 Comments;

        [XmlElement("tags", Form = XmlSchemaForm.Unqualified)]
        public PhotoTags TagsCollection;

        [XmlElement("notes", Form = XmlSchemaForm.Unqualified)]
        public PhotoNotes NotesCollection;

        /// <summary>
        /// Kept as a raw integer flag. Unlike Permissions, there is no Boolean wrapper for it here.
        /// </summary>
        [XmlAttribute("isfavorite", Form = XmlSchemaForm.Unqualified)]
        public Int32 IsFavorite;

        [XmlAttribute("license", Form = XmlSchemaForm.Unqualified)]
        public String License;

        [XmlAttribute("rotation", Form = XmlSchemaForm.Unqualified)]
        public Int32 Rotation;

        [XmlAttribute("originalsecret", Form = XmlSchemaForm.Unqualified)]
        public String OriginalSecret;

        [XmlAttribute("originalformat", Form = XmlSchemaForm.Unqualified)]
        public String OriginalFormat;

        [XmlAttribute("views", Form = XmlSchemaForm.Unqualified)]
        public Int32 Views;

        [XmlElement("urls", Form = XmlSchemaForm.Unqualified)]
        public PhotoUrls UrlsCollection;

        #endregion

        #region public properties 

        /// <summary>
        /// This property has no setter, so XmlSerializer skips it. It converts RawDateUploaded
        /// again on every read and caches nothing.
        /// </summary>
        public DateTime DateUploaded
        {
            get
            {
                // The namespace is written out in full because the field named Dates (of type
                // PhotoDates) would otherwise be found first by the simple name and fail to bind
                // to the static helper.
                return Dranefen.General.Dates.UnixTimestampToDate(this.RawDateUploaded);
            }
        }

        #endregion
    }

    #endregion

    #region Group

    /// <summary>
    /// Unlike the photo class, every value here, including the id, is read from a child element
    /// rather than an attribute.
    /// </summary>
    [Serializable]
    public sealed class GroupDetails
    {
        #region public fields 

        [XmlElement("id", Form = XmlSchemaForm.Unqualified)]
        public String ID;

        [XmlElement("iconserver", Form = XmlSchemaForm.Unqualified)]
        public Int32 IconServer;

        [XmlElement("name", Form = XmlSchemaForm.Unqualified)]
        public String Name;

        [XmlElement("description", Form = XmlSchemaForm.Unqualified)]
        public String Description;

        [XmlElement("members", Form = XmlSchemaForm.Unqualified)]
        public Int32 Members;

        /// <summary>
        /// PrivacyLevel is an enum, so the element text must match one of its serialized names.
        /// </summary>
        [XmlElement("privacy", Form = XmlSchemaForm.Unqualified)]
        public PrivacyLevel Privacy;

        /// <summary>
        /// This field may not exists, in this case the instance should be 
        /// initialized with zeroes.
        /// </summary>
        [XmlElement("throttle", Form = XmlSchemaForm.Unqualified)]
        public GroupThrottle Throttle = new GroupThrottle();

        #endregion
    }

    #endregion

    #region group.search 

    /// <summary>
    /// Page, pages, total and the "perpage" attribute are inherited from PageDetails1. Groups
    /// starts as a zero-length array, so a freshly built instance does not hold null.
    /// </summary>
    [Serializable]
    public sealed class GroupSearchResults : PageDetails1
    {
        #region public fields 

        [XmlElement("group", Form = XmlSchemaForm.Unqualified)]
        public GroupSearchResult[] Groups = new GroupSearchResult[0];

        #endregion
    }

    #endregion 

    #region Location 

    /// <summary>
    /// Coordinates are stored as raw attribute text and parsed only when the Decimal properties are
    /// read.
    /// </summary>
    [Serializable]
    public sealed class Location
    {
        #region public fields 

        [XmlAttribute("latitude", Form = XmlSchemaForm.Unqualified)]
        public String RawLatitude;

        [XmlAttribute("longitude", Form = XmlSchemaForm.Unqualified)]
        public String RawLongitude;

        [XmlAttribute("accuracy", Form = XmlSchemaForm.Unqualified)]
        public AccuracyLevel Accuracy;

        #endregion 

        #region public properties 

        /// <summary>
        /// The invariant culture keeps the decimal point fixed: "48.8584" parses as 48.8584 even
        /// when the current culture uses a comma separator. Decimal.Parse throws on null or
        /// malformed text, so reading this property can throw even after deserialization succeeded.
        /// </summary>
        public Decimal Latitude
        {
            get
            {
                return Decimal.Parse(this.RawLatitude, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Parsed the same way as Latitude and with the same failure cases. Each read parses again.
        /// </summary>
        public Decimal Longitude
        {
            get
            {
                return Decimal.Parse(this.RawLongitude, CultureInfo.InvariantCulture);
            }
        }

        #endregion 
    }

    #endregion

    #region MemberGroups 

    /// <summary>
    /// This class does not derive from the paging base classes. It declares its own paging fields,
    /// using the "per_page" spelling that PageDetails2 also uses.
    /// </summary>
    [Serializable]
    public sealed class MemberGroups
    {
        #region public fields 

        [XmlAttribute("page", Form = XmlSchemaForm.Unqualified)]
        public Int64 Page;

        [XmlAttribute("pages", Form = XmlSchemaForm.Unqualified)]
        public Int64 Pages;

        [XmlAttribute("per_page", Form = XmlSchemaForm.Unqualified)]
        public Int64 PerPage;

        [XmlAttribute("total", Form = XmlSchemaForm.Unqualified)]
        public Int64 Total;

        /// <summary>
        /// Starts as an empty array, as GroupSearchResults.Groups does.
        /// </summary>
        [XmlElement("group", Form = XmlSchemaForm.Unqualified)]
        public MemberGroupDetails[] Group = new MemberGroupDetails[0];

        #endregion 
    }

    #endregion 

    #region Photos 

    /// <summary>
    /// Defines an abstract concept of a collection of paginated results. 
    /// </summary>
    public abstract class PageDetails1 : PageDetailssBase, IPageDetails
    {
        #region public properties

        /// <summary>
        /// The attribute name is "perpage" with no underscore. A response that spells it "per_page"
        /// leaves this at 0, so pick between PageDetails1 and PageDetails2 to match the response.
        /// </summary>
        [XmlAttribute("perpage", Form = XmlSchemaForm.Unqualified)]
        public Int64 PerPage { get; set; }

        #endregion
    }

    /// <summary>
    /// Same shape as PageDetails1, but PerPage binds to the "per_page" attribute.
    /// </summary>
    public abstract class PageDetails2 : PageDetailssBase, IPageDetails
    {
        #region public properties

        [XmlAttribute("per_page", Form = XmlSchemaForm.Unqualified)]
        public Int64 PerPage { get; set; }

        #endregion
    }

    /// <summary>
    /// Holds the three paging attributes common to both spellings. It does not implement
    /// IPageDetails itself; the derived classes declare it and supply PerPage.
    /// </summary>
    public abstract class PageDetailssBase
    {
        #region public properties 

        [XmlAttribute("page", Form = XmlSchemaForm.Unqualified)]
        public Int64 Page { get; set; }

        [XmlAttribute("pages", Form = XmlSchemaForm.Unqualified)]
        public Int64 Pages { get; set; }

        [XmlAttribute("total", Form = XmlSchemaForm.Unqualified)]
        public Int64 Total { get; set; }

        #endregion
    }

    /// <summary>
    /// Photos has no initializer, unlike the group arrays, so callers should not assume it is
    /// non-null.
    /// </summary>
    [Serializable]
    public sealed class PageOfSimplePhotos : PageDetails1, IPageDetails, IPhotosPage
    {
        [XmlElement("photo", Form = XmlSchemaForm.Unqualified)]
        public PhotoSimpleDetails[] Photos;

        /// <summary>
        /// XmlIgnore keeps this view out of the XML. It returns the same Photos array through array
        /// covariance, not a copy, so storing an element that is not a PhotoSimpleDetails into it
        /// throws ArrayTypeMismatchException.
        /// </summary>
        [XmlIgnore]
        public IPhotoID[] PhotoIDCollection
        {
            get { return this.Photos; }
        }
    }

    #endregion

    #region Preferences

    /// <summary>
    /// The visibility flags are stored as raw integers, and Boolean views are derived from them.
    /// PermComment and PermAddMeta are exposed only as integers.
    /// </summary>
    [Serializable]
    public sealed class Permissions
    {
        [XmlAttribute("id", Form = XmlSchemaForm.Unqualified)]
        public String ID;

        [XmlAttribute("ispublic", Form = XmlSchemaForm.Unqualified)]
        public Int32 RawIsPublic;

        [XmlAttribute("isfriend", Form = XmlSchemaForm.Unqualified)]
        public Int32 RawIsFriend;

        [XmlAttribute("isfamily", Form = XmlSchemaForm.Unqualified)]
        public Int32 RawIsFamily;

        [XmlAttribute("permcomment", Form = XmlSchemaForm.Unqualified)]
        public Int32 PermComment;

        [XmlAttribute("permaddmeta", Form = XmlSchemaForm.Unqualified)]
        public Int32 PermAddMeta;

        /// <summary>
        /// True only when the raw value is exactly 1. A value of 0, or any other number such as 2,
        /// reads as false.
        /// </summary>
        public Boolean IsPublic
        {
            get
            {
                return this.RawIsPublic == 1;
            }
        }

        /// <summary>
        /// Same rule as IsPublic: only 1 counts as true.
        /// </summary>
        public Boolean IsFriend
        {
            get
            {
                return this.RawIsFriend == 1;
            }
        }

        /// <summary>
        /// Same rule as IsPublic: only 1 counts as true.
        /// </summary>
        public Boolean IsFamily
        {
            get
            {
                return this.RawIsFamily == 1;
            }
        }
    }

    #endregion

    #region People

    /// <summary>
    /// Properties wrap private backing fields, and the serialization attributes sit on the
    /// properties. GetBuddyIconUrl reads the backing fields directly.
    /// </summary>
    [Serializable]
    public sealed class Person
    {
        #region private fields 

        private String m_ID;

        private String m_NSID;

        private Int32 m_IsAdmin;

        private Int32 m_IsPro;

        private Int32 m_IconServer;


        private Int32 m_IconFarm;



        private String m_UserName;

        private String m_RealName;

        private String m_Mbox_Sha1Sum;

        private String m_Location;

        private String m_PhotosUrl;

        private String m_ProfileUrl;

        private String m_MobileUrl;

        private PersonPhotosSummary m_Photos;

        #endregion

        #region public properties 

        [XmlAttribute("id", Form = XmlSchemaForm.Unqualified)]
        public String ID
        {
            get
            {
                return this.m_ID;
            }
            set
            {
                this.m_ID = value;
            }
        }

        [XmlAttribute("nsid", Form = XmlSchemaForm.Unqualified)]
        public String NSID
        {
            get
            {
                return this.m_NSID;
            }
            set
            {
                this.m_NSID = value;
            }
        }

        /// <summary>
        /// Stored as the raw integer from the attribute, with no Boolean conversion.
        /// </summary>
        [XmlAttribute("isadmin", Form = XmlSchemaForm.Unqualified)]
        public Int32 IsAdmin
        {
            get
            {
                return this.m_IsAdmin;
            }
            set
            {
                this.m_IsAdmin = value;
            }
        }

        [XmlAttribute("ispro", Form = XmlSchemaForm.Unqualified)]
        public Int32 IsPro
        {
            get
            {
                return this.m_IsPro;
            }
            set
            {
                this.m_IsPro = value;
            }
        }

        [XmlAttribute("iconserver", Form = XmlSchemaForm.Unqualified)]
        public Int32 IconServer
        {
            get
            {
                return this.m_IconServer;
            }
            set
            {
                this.m_IconServer = value;
            }
        }

        /// <summary>
        /// Deserialized, but GetBuddyIconUrl does not use it when building the icon URL.
        /// </summary>
        [XmlAttribute("iconfarm", Form = XmlSchemaForm.Unqualified)]
        public Int32 IconFarm
        {
            get
            {
                return this.m_IconFarm;
            }
            set
            {
                this.m_IconFarm = value;
            }
        }

        [XmlElement("username", Form = XmlSchemaForm.Unqualified)]
        public String UserName
        {
            get
            {
                return this.m_UserName;
            }
            set
            {
                this.m_UserName = value;
            }
        }

        [XmlElement("realname", Form = XmlSchemaForm.Unqualified)]
        public String RealName
        {
            get
            {
                return this.m_RealName;
            }
            set
            {
                this.m_RealName = value;
            }
        }

        [XmlElement("mbox_sha1sum", Form = XmlSchemaForm.Unqualified)]
        public String Mbox_Sha1Sum
        {
            get
            {
                return this.m_Mbox_Sha1Sum;
            }
            set
            {
                this.m_Mbox_Sha1Sum = value;
            }
        }

        [XmlElement("location", Form = XmlSchemaForm.Unqualified)]
        public String Location
        {
            get
            {
                return this.m_Location;
            }
            set
            {
                this.m_Location = value;
            }
        }

        [XmlElement("photosurl", Form = XmlSchemaForm.Unqualified)]
        public String PhotosUrl
        {
            get
            {
                return this.m_PhotosUrl;
            }
            set
            {
                this.m_PhotosUrl = value;
            }
        }

        [XmlElement("profileurl", Form = XmlSchemaForm.Unqualified)]
        public String ProfileUrl
        {
            get
            {
                return this.m_ProfileUrl;
            }
            set
            {
                this.m_ProfileUrl = value;
            }
        }

        [XmlElement("mobileurl", Form = XmlSchemaForm.Unqualified)]
        public String MobileUrl
        {
            get
            {
                return this.m_MobileUrl;
            }
            set
            {
                this.m_MobileUrl = value;
            }
        }

        [XmlElement("photos", Form = XmlSchemaForm.Unqualified)]
        public PersonPhotosSummary Photos
        {
            get
            {
                return this.m_Photos;
            }
            set
            {
                this.m_Photos = value;
            }
        }

        #endregion 

        #region public methods 

        /// <summary>
        /// Picks the path set for the provider, then either returns that provider's default icon
        /// URL or formats one from the icon server and NSID, in that argument order. For example,
        /// IconServer 0 yields the default URL whatever the NSID is, while a non-zero server is
        /// passed to String.Format as the first argument. The Uri constructor throws
        /// UriFormatException if the resulting text is not a valid absolute URI.
        /// </summary>
        public Uri GetBuddyIconUrl(TargetProvider provider)
        {
            switch (provider)
            {
                case TargetProvider.Flickr:

                    // An icon server of 0 is the marker for "no custom icon", so the default URL
                    // is returned without using the NSID.
                    if (this.m_IconServer == 0)
                    {
                        return new Uri(Paths.FlickrBuddyIconDefaultUrl);
                    }

                    return new Uri(String.Format(Paths.FlickrBuddyIconUrlFormat, 
                                                 this.m_IconServer, this.m_NSID));

                // Mirrors the Flickr branch, but uses the Hq23 default URL and format.
                case TargetProvider.Hq23:

                    if (this.m_IconServer == 0)
                    {
                        return new Uri(Paths.Hq23BuddyIconDefaultUrl);
                    }

                    return new Uri(
                        String.Format(Paths.Hq23BuddyIconUrlFormat, 
                                      this.m_IconServer, this.m_NSID));
                // Any enum value other than the two handled above ends here.
                default:
                    // A plain Exception is thrown rather than a more specific type, so callers
                    // that catch it must catch Exception.
                    throw new Exception("Unknown TargetProvider.");
            }
        }

        #endregion 
    }

    #region contacts.getListRecentlyUpdated

    /// <summary>
    /// Every value comes from attributes. The favourite date is kept as raw text and converted on
    /// read.
    /// </summary>
    [Serializable]
    public sealed class PersonOfFavorite
    {
        #region public fields 

        [XmlAttribute("nsid", Form = XmlSchemaForm.Unqualified)]
        public String NSID;

        [XmlAttribute("username", Form = XmlSchemaForm.Unqualified)]
        public String UserName;

        [XmlAttribute("favedate", Form = XmlSchemaForm.Unqualified)]
        public String RawFaveDate;

        #endregion 

        #region public properties 

        /// <summary>
        /// The unqualified Dates name binds to the helper here, because this class has no member
        /// named Dates.
        /// </summary>
        public DateTime FavDate
        {
            get
            {
                return Dates.UnixTimestampToDate(this.RawFaveDate);
            }
        }

        #endregion
    }

    #endregion 

    /// <summary>
    /// The two first-date values are decoded differently. FirstDate is treated as a Unix timestamp,
    /// while FirstDateTaken is parsed as date text.
    /// </summary>
    [Serializable]
    public sealed class PersonPhotosSummary
    {
        #region private fields 

        private Int32 m_count;

        private Int32 m_views;

        private String m_RawFirstDate;

        private String m_RawFirstDateTaken;

        #endregion 

        #region public properties 

        /// <summary>
        /// XmlIgnore is explicit here, although the property has no setter either way.
        /// </summary>
        [XmlIgnore]
        public DateTime FirstDate
        {
            get
            {
                return Dates.UnixTimestampToDate(this.m_RawFirstDate);
            }
        }

        [XmlIgnore]
        public DateTime FirstDateTaken
        {
            get
            {
                // When parsing fails or the text is null, TryParse sets result to
                // DateTime.MinValue, so a missing or malformed value reads as MinValue instead of
                // throwing. Parsing uses the current culture.
                DateTime result = DateTime.MinValue;
                DateTime.TryParse(this.m_RawFirstDateTaken, out result);
                return result;
            }
        }

        [XmlElement("count", Form = XmlSchemaForm.Unqualified)]
        public Int32 Count
        {
            get
            {
                return this.m_count;
            }
            set
            {
                this.m_count = value;
            }
        }

        [XmlElement("views", Form = XmlSchemaForm.Unqualified)]
        public Int32 Views
        {
            get
            {
                return this.m_views;
            }
            set
            {
                this.m_views = value;
            }
        }

        /// <summary>
        /// The raw string is what gets serialized; FirstDate converts it on each read.
        /// </summary>
        [XmlElement("firstdate", Form = XmlSchemaForm.Unqualified)]
        public String RawFirstDate
        {
            get
            {
                return this.m_RawFirstDate;
            }
            set
            {
                this.m_RawFirstDate = value;
            }
        }

        /// <summary>
        /// The raw text behind FirstDateTaken, which is parsed with DateTime.TryParse rather than
        /// as a Unix timestamp.
        /// </summary>
        [XmlElement("firstdatetaken", Form = XmlSchemaForm.Unqualified)]
        public String RawFirstDateTaken
        {
            get
            {
                return this.m_RawFirstDateTaken;
            }
            set
            {
                this.m_RawFirstDateTaken = value;
            }
        }

        #endregion
    }

    #endregion

    #region Photos 

    #region photos.getCounts 

    /// <summary>
    /// A count of photos between two raw timestamp bounds. Both bounds are converted on demand by
    /// the date properties below.
    /// </summary>
    [Serializable]
    public sealed class PhotoCount
    {
        #region public fields 

        [XmlAttribute("count", Form = XmlSchemaForm.Unqualified)]
        public Int32 Count;

        [XmlAttribute("fromdate", Form = XmlSchemaForm.Unqualified)]
        public String RawFromDate;

        [XmlAttribute("todate", Form = XmlSchemaForm.Unqualified)]
        public String RawToDate;

        #endregion 

        #region public properties 

        public DateTime FromDate
        {
            get
            {
                return Dates.UnixTimestampToDate(this.RawFromDate);
            }
        }

        public DateTime ToDate
        {
            get
            {
                return Dates.UnixTimestampToDate(this.RawToDate);
            }
        }

        #endregion 
    }

    #endregion

    /// <summary>
    /// Posted and lastupdate are Unix timestamps, while taken is date text. TakenGranularity binds
    /// to the Granularity enum, so the attribute text must match one of its serialized names.
    /// </summary>
    [Serializable]
    public sealed class PhotoDates
    {

        /// <remarks>
        /// Represents a Unix Timestamp.
        /// </remarks>
        [XmlAttribute("posted", Form = XmlSchemaForm.Unqualified)]
        public String RawPosted;

        /// <summary>
        /// Unlike the neighbouring fields, this value is date-time text and not a Unix timestamp;
        /// Taken parses it with TryParse.
        /// </summary>
        [XmlAttribute("taken", Form = XmlSchemaForm.Unqualified)]
        public String RawTaken;

        [XmlAttribute("takengranularity", Form = XmlSchemaForm.Unqualified)]
        public Granularity TakenGranularity;

        /// <remarks>
        /// Represents a Unix Timestamp.
        /// </remarks>
        [XmlAttribute("lastupdate", Form = XmlSchemaForm.Unqualified)]
        public String RawLastUpdate;

        /// <summary>
        /// Converted with the same helper as the other Unix-style dates in this file.
        /// </summary>
        [XmlIgnore]
        public DateTime Posted
        {
            get
            {
                return Dates.UnixTimestampToDate(this.RawPosted);
            }
        }

        /// <summary>
        /// Uses the same TryParse fallback as FirstDateTaken: an absent or unparseable value yields
        /// DateTime.MinValue.
        /// </summary>
        [XmlIgnore]
        public DateTime Taken
        {
            get
            {
                DateTime result = DateTime.MinValue;
                DateTime.TryParse(this.RawTaken, out result);
                return result;
            }
        }

        /// <summary>
        /// Converted again on each read. Nothing is stored back into RawLastUpdate.
        /// </summary>
        [XmlIgnore]
        public DateTime LastUpdate
        {
            get
            {
                return Dates.UnixTimestampToDate(this.RawLastUpdate);
            }
        }
    }

    #endregion

}
