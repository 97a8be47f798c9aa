namespace Dranefen.Global.Recommendation
{
    /// <summary>
    /// The social networks the program can be shared on; the lower-case name goes into the
    /// sharing address.
    /// </summary>
    public enum SocialNetworks
    {
        Facebook,
        Twitter
    }
}
