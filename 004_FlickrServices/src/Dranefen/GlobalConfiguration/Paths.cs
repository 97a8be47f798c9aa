namespace Dranefen.GlobalConfiguration
{
    /// <summary>
    /// Addresses of the photo services' buddy icons. The formats take the icon server as {0} and
    /// the user's NSID as {1}; the default icon stands for users with icon server 0.
    /// </summary>
    public static class Paths
    {
        public const string FlickrBuddyIconDefaultUrl = "http://www.flickr.com/images/buddyicon.jpg";
        public const string FlickrBuddyIconUrlFormat = "http://static.flickr.com/{0}/buddyicons/{1}.jpg";

        /// <summary>
        /// Hq23 serves the same API as Flickr, with the same address layout under its own host.
        /// </summary>
        public const string Hq23BuddyIconDefaultUrl = "http://www.hq23.com/images/buddyicon.jpg";
        public const string Hq23BuddyIconUrlFormat = "http://static.hq23.com/{0}/buddyicons/{1}.jpg";
    }
}
