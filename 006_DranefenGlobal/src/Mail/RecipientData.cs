using System.Net.Mail;
using Dranefen.General.Mail;

namespace Dranefen.Global.Mail
{
    /// <summary>
    /// Holds state information about an email recipient.
    /// </summary>
    public class RecipientData
    {
        #region Fields

        /// <summary>
        /// The type of the recipient.
        /// </summary>
        public RecipientType RecipientType;

        /// <summary>
        /// The email address of the recipient.
        /// </summary>
        public string Address;

        #endregion

        #region Constructors

        /// <summary>
        /// Represents an email recipient data.
        /// </summary>
        /// <param name="recipientType">The type of the recipient.</param>
        /// <param name="address">The email address of the recipient.</param>
        public RecipientData(RecipientType recipientType, string address)
        {
            RecipientType = recipientType;
            // The address is stored as given without checking. It is parsed only when
            // SendImagesUsingSmtpServer adds it to the message's address lists.
            Address = address;
        }

        #endregion        
    }
}
