/// <summary>
/// Holds the key, secret and token of an OAuth connection.
/// </summary>
public sealed class OAuthCredentials
{
    #region Private members
    private string secret;
    private string key;
    private string token;
    private string tokenSecret;
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="OAuthCredentials"/> class.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="secret">The secret.</param>
    public OAuthCredentials (string key, string secret)
    {
        // Token and token secret stay null with this constructor.
        this.key = key;
        this.secret = secret;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OAuthCredentials"/> class.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="token">The token.</param>
    /// <param name="tokenSecret">The token secret.</param>
    public OAuthCredentials (string key, string token, string tokenSecret)
    {
        // Secret stays null with this constructor, so GetSecret returns null for credentials built
        // this way.
        this.key = key;
        this.token = token;
        this.tokenSecret = tokenSecret;
    }

    #endregion

    /// <summary>
    /// Null unless the three-argument constructor was used.
    /// </summary>
    public string GetTokenSecret ()
    {
        return this.tokenSecret;
    }

    public string GetToken ()
    {
        return this.token;
    }

    public string GetSecret ()
    {
        return this.secret;
    }

    public string GetKey ()
    {
        return this.key;
    }
}
