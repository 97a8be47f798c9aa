/*
 * Data classes that System.Xml.Serialization maps onto XML response elements for photos, photo
 * sets, favorites, tags, groups, upload quotas and users. The XmlAttribute and XmlElement names
 * set which attribute or child element fills each member. PhotoDetails, PhotoSetPhoto and
 * PhotoSimpleDetails implement IPhotoID. The page classes Photos and PhotoSetPhotos expose their
 * photo arrays as IPhotoID[] through PhotoIDCollection, so callers can walk either listing the
 * same way. A few members do work on read: PhotoSetPhoto turns its raw date strings into DateTime,
 * PhotoTags joins its tags, and PublicGroup builds a group URL. UploadStatus and User also offer
 * ParseFromXml, which fills an instance by reading an XmlNode by hand.
 */
using System;
using System.Xml.Serialization;
using Dranefen.General;

namespace Dranefen.FlickrServices
{
	#region PhotoDetails Class
	/// <summary>
	/// Each property mirrors one attribute of a photo element. An attribute that is absent leaves
	/// the type default (null, 0 or false), except DateTakenGranularity and Accuracy, which start
	/// with explicit values. All dates here stay raw strings; PhotoSetPhoto is the type that
	/// converts them.
	/// </summary>
	[Serializable]
	public sealed class PhotoDetails : IPhotoID
	{
		private string m_ID;
		[XmlAttribute("id")]
		public string ID
		{
			get { return m_ID; }
			set { m_ID = value; }
		}

		private string m_Owner;
		[XmlAttribute("owner")]
		public string Owner
		{
			get{ return m_Owner; }
			set{ m_Owner = value; }
		}
		
		private string m_Secret;
		[XmlAttribute("secret")]
		public string Secret
		{
			get{ return m_Secret; }
			set{ m_Secret = value; }
		}

		private int m_Server;		
		[XmlAttribute("server")]
		public int Server
		{
			get{ return m_Server; }
			set{ m_Server = value; }
		}

		private int m_Farm;
		[XmlAttribute("farm")]
		public int Farm
		{
			get{ return m_Farm; }
			set{ m_Farm = value; }
		}

		private string m_Title;
		[XmlAttribute("title")]
		public string Title
		{
			get{ return m_Title; }
			set{ m_Title = value; }
		}

		private bool m_IsPublic;
		[XmlAttribute("ispublic")]
		public bool IsPublic
		{
			get{ return m_IsPublic; }
			set{ m_IsPublic = value; }
		}

		private bool m_IsFriend;
		[XmlAttribute("isfriend")]
		public bool IsFriend
		{
			get{ return m_IsFriend; }
			set{ m_IsFriend = value; }
		}

		private bool m_IsFamily;
		[XmlAttribute("isfamily")]
		public bool IsFamily
		{
			get{ return m_IsFamily; }
			set{ m_IsFamily = value; }
		}

		private int m_License;		
		[XmlAttribute("license")]
		public int License
		{
			get{ return m_License; }
			set{ m_License = value; }
		}

		private string m_RawDateUpload;
		[XmlAttribute("dateupload")]
		public string RawDateUpload
		{
			get{ return m_RawDateUpload; }
			set{ m_RawDateUpload = value; }
		}

		private string m_RawDateTaken;
		[XmlAttribute("datetaken")]
		public string RawDateTaken
		{
			get{ return m_RawDateTaken; }
			set{ m_RawDateTaken = value; }
		}

		/// <summary>
		/// Kept when the element has no datetakengranularity attribute; the enum member name is
		/// used as it stands.
		/// </summary>
		private Granularity m_DateTakenGranularity = Granularity.NotSpeficied;
		[XmlAttribute("datetakengranularity")]
		public Granularity DateTakenGranularity
		{
			get{ return m_DateTakenGranularity; }
			set{ m_DateTakenGranularity = value; }
		}

		private string m_OwnerName;
		[XmlAttribute("ownername")]
		public string OwnerName
		{
			get{ return m_OwnerName; }
			set{ m_OwnerName = value; }
		}

		private int m_IconServer;
		[XmlAttribute("iconserver")]
		public int IconServer
		{
			get{ return m_IconServer; }
			set{ m_IconServer = value; }
		}

		private int m_IconFarm;
		[XmlAttribute("iconfarm")]
		public int IconFarm
		{
			get{ return m_IconFarm; }
			set{ m_IconFarm = value; }
		}

		private string m_OriginalSecret;
		[XmlAttribute("originalsecret")]
		public string OriginalSecret
		{
			get{ return m_OriginalSecret; }
			set{ m_OriginalSecret = value; }
		}

		private string m_OriginalFormat;
		[XmlAttribute("originalformat")]
		public string OriginalFormat
		{
			get{ return m_OriginalFormat; }
			set{ m_OriginalFormat = value; }
		}

		private string m_LastUpdate;
		[XmlAttribute("lastupdate")]
		public string LastUpdate
		{
			get{ return m_LastUpdate; }
			set{ m_LastUpdate = value; }
		}

		/// <summary>
		/// The serializer reads this as an xs:decimal, so an absent attribute leaves 0 for both
		/// coordinates.
		/// </summary>
		private decimal m_Latitude;
		[XmlAttribute("latitude")]
		public decimal Latitude
		{
			get{ return m_Latitude; }
			set{ m_Latitude = value; }
		}

		private decimal m_Longitude;
		[XmlAttribute("longitude")]
		public decimal Longitude
		{
			get{ return m_Longitude; }
			set{ m_Longitude = value; }
		}

		/// <summary>
		/// Street is the value a photo gets when no accuracy attribute is present.
		/// </summary>
		private AccuracyLevel m_Accuracy = AccuracyLevel.Street;
		[XmlAttribute("accuracy")]
		public AccuracyLevel Accuracy
		{
			get{ return m_Accuracy; }
			set{ m_Accuracy = value; }
		}
	}
	#endregion

	#region PhotoFavorites Class
	/// <summary>
	/// Paging attributes come from the PageDetails1 base. People starts as an empty array rather
	/// than null, so code that reads it on a fresh instance can iterate without a null check.
	/// </summary>
	[Serializable]
	public sealed class PhotoFavorites : PageDetails1
	{
		[XmlAttribute("id")]
		public string ID;

		[XmlAttribute("secret")]
		public string Secret;
		
		[XmlAttribute("server")]
		public int Server;

		[XmlAttribute("farm")]
		public int Farm;

		[XmlElement("person")]
		public PersonOfFavorite[] People = new PersonOfFavorite[0];
	}
	#endregion

	#region Photos Class
	/// <summary>
	/// PhotoCollection has no initializer, so it is null until it is set or deserialized, unlike
	/// the arrays in PhotoSetPhotos and PhotoFavorites.
	/// </summary>
	[Serializable]
	public sealed class Photos : PageDetails1, IPageDetails, IPhotosPage
	{
		private PhotoDetails[] m_PhotoCollection;
		[XmlElement("photo")]
		public PhotoDetails[] PhotoCollection
		{
			get{ return m_PhotoCollection; }
			set{ m_PhotoCollection = value; }
		}

		/// <summary>
		/// ESTA PROPIEDAD ES PARA COMPATIBILIDAD CON LAS INTERFAZES <see cref="IPhotosPage">IPhotosPage</see>
		/// y <see cref="IPageDetails">IPageDetails</see>
		/// </summary>
		[XmlIgnore]
		public IPhotoID[] PhotoIDCollection
		{
			// Returns the same array through C# array covariance, not a copy. Storing an IPhotoID
			// that is not a PhotoDetails into it throws ArrayTypeMismatchException, and a null
			// PhotoCollection comes back as null.
			get{ return PhotoCollection; }
		}
	}
	#endregion

	#region PhotoSetPhoto Class
	/// <summary>
	/// Only ID is a property; the rest are public fields. The serializer treats both alike, so the
	/// attribute names alone decide the mapping.
	/// </summary>
	[Serializable]
	public sealed class PhotoSetPhoto : IPhotoID
	{
		private string m_ID;
		[XmlAttribute("id")]
		public string ID
		{
			get { return m_ID; }
			set { m_ID = value; }
		}

		[XmlAttribute("secret")]
		public string Secret;

		[XmlAttribute("server")]
		public int Server;

		[XmlAttribute("farm")]
		public int Farm;

		[XmlAttribute("title")]
		public string Title;

		[XmlAttribute("isprimary")]
		public int IsPrimary;

		[XmlAttribute("license")]
		public string License;

		[XmlAttribute("dateupload")]
		public string RawDateUpload;

		[XmlAttribute("datetaken")]
		public string RawDateTaken;

		[XmlAttribute("datetakengranularity")]
		public Granularity DateTakenGranularity = Granularity.NotSpeficied;

		[XmlAttribute("ownername")]
		public string OwnerName;

		[XmlAttribute("iconserver")]
		public int IconServer;

		[XmlAttribute("iconfarm")]
		public int IconFarm;
		
		[XmlAttribute("originalsecret")]
		public string OriginalSecret;

		[XmlAttribute("originalformat")]
		public string OriginalFormat;

		/// <summary>
		/// Converted anew on every read from the raw Unix timestamp string, with nothing cached.
		/// What a missing or malformed value yields is decided by Dates.UnixTimestampToDate.
		/// </summary>
		public DateTime DateUpload
		{
			get{ return Dates.UnixTimestampToDate(RawDateUpload); }
		}

		public DateTime DateTaken
		{
			// The taken date uses a different text format from the upload date, so it goes through
			// the MySQL date-time parser instead.
			get{ return Dates.MySqlDateTimeToDate(RawDateTaken); }
		}

		[XmlAttribute("lastupdate")]
		public string RawLastUpdate;

		/// <summary>
		/// The raw text lives in RawLastUpdate, leaving this name free for the converted value;
		/// PhotoDetails instead keeps the raw string under LastUpdate.
		/// </summary>
		public DateTime LastUpdate
		{
			get { return Dates.UnixTimestampToDate(RawLastUpdate); }
		}
	}
	
	#endregion

	#region PhotoSetPhotos Class
	/// <summary>
	/// Paging attributes come from PageDetails2. Photos starts empty, and PhotoIDCollection hands
	/// back that same array typed as IPhotoID[].
	/// </summary>
	[Serializable]
	public sealed class PhotoSetPhotos : PageDetails2, IPageDetails, IPhotosPage
	{
		[XmlAttribute("id")]
		public string ID;

		[XmlAttribute("primary")]
		public string Primary;

		[XmlAttribute("owner")]
		public string Owner;

		[XmlAttribute("ownername")]
		public string OwnerName;

		[XmlElement("photo")]
		public PhotoSetPhoto[] Photos = new PhotoSetPhoto[0];

		[XmlIgnore]
		public IPhotoID[] PhotoIDCollection
		{
			get { return Photos; }
		}
	}
	#endregion

	#region PhotoSets Class
	/// <summary>
	/// Holds the photoset elements of a list response, empty rather than null on a new instance.
	/// </summary>
	[Serializable]
	public sealed class PhotoSets
	{
		[XmlElement("photoset")]
		public FullPhotoSetDetails[] PhotoSetList = new FullPhotoSetDetails[0];
	}
	#endregion

	#region PhotoSimpleDetails Class
	/// <summary>
	/// The visibility flags are ints here, where PhotoDetails maps the same attribute names to
	/// bool.
	/// </summary>
	[Serializable]
	public sealed class PhotoSimpleDetails : IPhotoID
	{
		private string m_ID;
		[XmlAttribute("id")]
		public string ID
		{
			get { return m_ID; }
			set { m_ID = value; }
		}

		[XmlAttribute("owner")]
		public string Owner;
		
		[XmlAttribute("secret")]
		public string Secret;

		[XmlAttribute("server")]
		public int Server;

		[XmlAttribute("title")]
		public string Title;

		[XmlAttribute("ispublic")]
		public int IsPublic;

		[XmlAttribute("isfriend")]
		public int IsFriend;

		[XmlAttribute("isfamily")]
		public int IsFamily;
	}
	#endregion

	#region PhotoTags Class
	[Serializable]
	public sealed class PhotoTags
	{
		[XmlElement("tag")]
		public PhotoTag[] Tags;

		/// <summary>
		/// Joins each tag's Raw text with single spaces, for example Raw values a, b and c give "a
		/// b c". A null or empty Tags array returns null, not an empty string. A tag whose Raw is
		/// null adds nothing but still gets its separator.
		/// </summary>
		public override string ToString()
		{
			string ret = null;
			if (Tags != null)
			{ 
				if (Tags.Length > 0)
				{
					for (int i = 0; i < Tags.Length; i++)
					{
						ret += Tags[i].Raw;
						// The space is added only before another tag follows, so a single tag has
						// no trailing space.
						if (i < Tags.Length - 1) ret += " ";
					}		
				}	
			}
			return ret;
		}
	}
	#endregion

	#region PublicGroup Class
	[Serializable]
	public sealed class PublicGroup
	{
		[XmlAttribute("nsid")]
		public string NSID;

		[XmlAttribute("name")]
		public string Name;

		[XmlAttribute("admin")]
		public int Admin;

		[XmlAttribute("eighteenplus")]
		public int EighteenPlus;

		/// <summary>
		/// Appends NSID to the base groups address of the chosen provider. Any provider value other
		/// than the two handled falls out of the switch and throws a plain Exception. A null NSID
		/// concatenates as nothing, giving the bare base address.
		/// </summary>
		public Uri GetGroupUrl(TargetProvider provider)
		{
			switch( provider )
			{
			case TargetProvider.Flickr:
				return new Uri("http://www.flickr.com/groups/" + this.NSID);
			case TargetProvider.Hq23:
				return new Uri("http://www.hq23.com/en/groups/" + this.NSID);
			}
			throw new Exception("Unknown TargetProvider");
		}
	}
	#endregion

	#region PublicGroups Class
	[Serializable]
	public sealed class PublicGroups
	{
		/// <summary>
		/// Null until set or deserialized; no empty-array default.
		/// </summary>
		private PublicGroup[] m_PublicGroupsList;
		[XmlElement("group")]
		public PublicGroup[] PublicGroupsList
		{
			get{ return m_PublicGroupsList; }
			set{ m_PublicGroupsList = value; }
		}
	}
	#endregion

	#region Sets Class
	[Serializable]
	public sealed class Sets
	{
		private int m_Created;
		[XmlAttribute("created")]
		public int Created
		{
			get { return m_Created; }
			set { m_Created = value; }
		}

		/// <summary>
		/// Kept as text with a default of "0"; ParseFromXml copies the attribute string without
		/// parsing it.
		/// </summary>
		private string m_Remaining = "0";
		[XmlAttribute("remaining")]
		public string Remaining
		{
			get { return m_Remaining; }
			set { m_Remaining = value; }
		}
	}
	#endregion

	#region SubCat Class
	[Serializable]
	public sealed class SubCat
	{
		private int m_ID;
		[XmlAttribute("id")]
		public int ID
		{
			get { return m_ID; }
			set { m_ID = value; }
		}

		private string m_Name;
		[XmlAttribute("name")]
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		private int m_Count;
		[XmlAttribute("count")]
		public int Count
		{
			get { return m_Count; }
			set { m_Count = value; }
		}
	}
	#endregion

	#region TransferProgressEventArgs Class
	/// <summary>
	/// Carries the photo ID to the FlickrPhotoEventArgs base, along with byte counts for a transfer
	/// in progress.
	/// </summary>
	public sealed class TransferProgressEventArgs :FlickrPhotoEventArgs
	{
		private long m_CurrentByte;
		private long m_TotalBytes;

		public  TransferProgressEventArgs(string photoID, long currentByte, long totalBytes) : base (photoID)
		{
			m_CurrentByte = currentByte;
			m_TotalBytes = totalBytes;
		}

		/// <summary>
		/// The multiply runs in long before the cast, then divides as float. For example, 512 of
		/// 2048 bytes gives 51200 / 2048 = 25.0. A TotalBytes of zero gives infinity, or NaN when
		/// CurrentByte is also zero, rather than an exception.
		/// </summary>
		public float ProgressPercents{ get{ return (((float)(m_CurrentByte * 100)) / (float)m_TotalBytes); } }

		public long TotalBytes{ get{ return m_TotalBytes; } }

		public long CurrentByte{ get{ return m_CurrentByte; } }

	}
	#endregion

	#region UploadStatus Class

	[Serializable]
	public sealed class UploadStatus
	{
		private string m_ID;
		[XmlAttribute("id")]
		public string ID
		{
			get { return m_ID; }
			set { m_ID = value; }
		}

		private int m_IsPro;
		[XmlAttribute("ispro")]
		public int IsPro
		{
			get { return m_IsPro; }
			set { m_IsPro = value; }
		}

		private string m_UserName;
		[XmlElement("username")]
		public string UserName
		{
			get { return m_UserName; }
			set { m_UserName = value; }
		}

		private Bandwidth m_Bandwidth;
		[XmlElement("bandwidth")]
		public Bandwidth Bandwidth
		{
			get { return m_Bandwidth; }
			set { m_Bandwidth = value; }
		}

		private FileSize m_FileSize;
		[XmlElement("filesize")]
		public FileSize FileSize
		{
			get { return m_FileSize; }
			set { m_FileSize = value; }
		}

		private Sets m_Sets;
		[XmlElement("sets")]
		public Sets Sets
		{
			get { return m_Sets; }
			set { m_Sets = value; }
		}

		/// <summary>
		/// A null node returns null. The id and ispro attributes must exist, since a missing one
		/// makes the indexer return null and .Value throws NullReferenceException. The username,
		/// bandwidth, filesize and sets children are optional, but when one is present, every
		/// attribute read from it must exist too.
		/// </summary>
		public static UploadStatus ParseFromXml(System.Xml.XmlNode node)
		{
			if ( node == null ) return null;
			UploadStatus ret = new UploadStatus();
			ret.ID = node.Attributes["id"].Value;
			ret.IsPro = Number.ToInt32(node.Attributes["ispro"].Value);

			System.Xml.XmlNode UserNameNode = node.SelectSingleNode("username");
			if ( UserNameNode != null ) ret.UserName = UserNameNode.InnerText;

			// The local variables Bandwidth, FileSize and Sets hide the type names inside this
			// method, so the types are named fully qualified when instances are created.
			System.Xml.XmlNode Bandwidth = node.SelectSingleNode("bandwidth");
			if ( Bandwidth != null )
			{
				if ( ret.Bandwidth == null ) ret.Bandwidth = new Dranefen.FlickrServices.Bandwidth();
				ret.Bandwidth.Max			= Number.ToInt32(Bandwidth.Attributes["max"].Value);
				ret.Bandwidth.MaxBytes		= Number.ToInt32(Bandwidth.Attributes["maxbytes"].Value);
				ret.Bandwidth.MaxKB			= Number.ToInt32(Bandwidth.Attributes["maxkb"].Value);
				ret.Bandwidth.Used			= Number.ToInt32(Bandwidth.Attributes["used"].Value);
				ret.Bandwidth.UsedBytes		= Number.ToInt32(Bandwidth.Attributes["usedbytes"].Value);
				ret.Bandwidth.UsedKB		= Number.ToInt32(Bandwidth.Attributes["usedkb"].Value);
				ret.Bandwidth.RemainingBytes= Number.ToInt32(Bandwidth.Attributes["remainingbytes"].Value);
				ret.Bandwidth.RemainingKB	= Number.ToInt32(Bandwidth.Attributes["remainingkb"].Value);
				ret.Bandwidth.Unlimited		= Number.ToInt32(Bandwidth.Attributes["unlimited"].Value);
			}

			System.Xml.XmlNode FileSize = node.SelectSingleNode("filesize");
			if ( FileSize != null )
			{
				if ( ret.FileSize == null ) ret.FileSize = new Dranefen.FlickrServices.FileSize();
				ret.FileSize.Max			= Number.ToInt32(FileSize.Attributes["max"].Value);
				ret.FileSize.MaxBytes		= Number.ToInt32(FileSize.Attributes["maxbytes"].Value);
				ret.FileSize.MaxKB			= Number.ToInt32(FileSize.Attributes["maxkb"].Value);
			}

			System.Xml.XmlNode Sets = node.SelectSingleNode("sets");
			if ( Sets != null )
			{
				if ( ret.Sets == null ) ret.Sets = new Dranefen.FlickrServices.Sets();
				ret.Sets.Created			= Number.ToInt32(Sets.Attributes["created"].Value);
				// Copied as the raw attribute text, matching the string type of Sets.Remaining.
				ret.Sets.Remaining			= Sets.Attributes["remaining"].Value;
			}
			return ret;
		}

	}
	#endregion

	#region User Class
	/// <summary>
	/// Built either through the two-argument constructor or through ParseFromXml, which reads a
	/// node by hand.
	/// </summary>
	[Serializable]
	public sealed class User
	{
		private string m_UserName;
		private string m_NSID;

		public User(string userName, string nsid)
		{
			m_UserName = userName;
			m_NSID = nsid;
		}

		[XmlAttribute("nsid")]
		public string NSID
		{
			get { return m_NSID; }
			set { m_NSID = value; }

		}

		[XmlElement("username")]
		public string  UserName
		{
			get { return m_UserName; }
			set { m_UserName = value; }
		}

		public static User ParseFromXml(System.Xml.XmlNode root)
		{
			if ( root == null ) return null;
			// The nsid attribute is required, and a missing one throws NullReferenceException. The
			// user name starts empty and is replaced only when a username child exists, so a node
			// without that child yields an empty string, not null.
			User ret = new User(string.Empty, root.Attributes["nsid"].Value);
			System.Xml.XmlNode UserNameNode = root.SelectSingleNode("username");
			if ( UserNameNode != null ) ret.UserName = UserNameNode.InnerText;
			return ret;
		}
	}
	#endregion
}
