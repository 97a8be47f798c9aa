namespace Dranefen.FlickrServices
{
    /// <summary>
    /// A photo entry of any list reply, identified by its photo ID.
    /// </summary>
    public interface IPhotoID
    {
        string ID { get; }
    }
}
