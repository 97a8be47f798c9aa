/*
 * Event data for photo transfer events, identified by photo ID. The started and finished events of
 * the downloader carry this type. A subclass adds the exception that made a transfer fail.
 */
#region - Using Directives -

using System;

#endregion

namespace Dranefen.FlickrServices
{
    public class FlickrPhotoEventArgs : EventArgs
    {
        #region - Public Constructors -

        public FlickrPhotoEventArgs(string photoID):base()
        {
            this.photoID = photoID;
        }
        
        #endregion

        #region - Public Static Fields -
        
        /// <summary>
        /// Hides EventArgs.Empty with an instance of this type whose PhotoID is null.
        /// </summary>
        public static readonly new FlickrPhotoEventArgs Empty = new FlickrPhotoEventArgs(null);

        #endregion

        #region - Private Fields -

        private string photoID;

        #endregion

        #region - Public Properties -

        public string PhotoID
        {
            get 
                {
                return this.photoID;
            }
        }

        #endregion
    }

    /// <summary>
    /// Adds the failure's exception to the photo ID. The photo ID is set through the base
    /// constructor.
    /// </summary>
    public class FlickrPhotoTransferFailed : FlickrPhotoEventArgs
    {
        public FlickrPhotoTransferFailed(string photoID, Exception error):base(photoID)
        {
            this.error = error;
        }

        public Exception Error
        {
            get 
                {
                return this.error;
            }
        }

        private Exception error;
    }

}
