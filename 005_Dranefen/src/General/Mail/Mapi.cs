/*
 * Turns numeric MAPI error codes into readable text for error events. MapiFunctions32 holds named
 * constants for most codes. MapiDialogErrorEventArgs takes a code in its constructor and looks up
 * the message at once through a switch over those constants, plus a few bare numbers. After
 * construction, both the code and the message are read-only.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;

namespace Dranefen.General.Mail
{
    /// <summary>
    /// Mail API (MAPI) error codes.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class MapiFunctions32
    {
        #region Const

        /// <summary>
        /// The named codes run from 2 to 21, except 7, and then jump to 999. Code 7 has no constant
        /// and no case in ErrorCodeToMessage, so it gets the default message.
        /// </summary>
        internal const int MAPI_E_FAILURE = 2;
        internal const int MAPI_E_LOGIN_FAILURE = 3;
        internal const int MAPI_E_DISK_FULL = 4;
        internal const int MAPI_E_INSUFFICIENT_MEMORY = 5;
        internal const int MAPI_E_BLK_TOO_SMALL = 6;
        internal const int MAPI_E_TOO_MANY_SESSIONS = 8;
        internal const int MAPI_E_TOO_MANY_FILES = 9;
        internal const int MAPI_E_TOO_MANY_RECIPIENTS = 10;
        internal const int MAPI_E_ATTACHMENT_NOT_FOUND = 11;
        internal const int MAPI_E_ATTACHMENT_OPEN_FAILURE = 12;
        internal const int MAPI_E_ATTACHMENT_WRITE_FAILURE = 13;
        internal const int MAPI_E_UNKNOWN_RECIPIENT = 14;
        internal const int MAPI_E_BAD_RECIPTYPE = 15;
        internal const int MAPI_E_NO_MESSAGES = 16;
        internal const int MAPI_E_INVALID_MESSAGE = 17;
        internal const int MAPI_E_TEXT_TOO_LARGE = 18;
        internal const int MAPI_E_INVALID_SESSION = 19;
        internal const int MAPI_E_TYPE_NOT_SUPPORTED = 20;
        internal const int MAPI_E_AMBIGUOUS_RECIPIENT = 21;
        /// <summary>
        /// This code stands apart from the 2–21 run, and its text names a missing message user
        /// rather than a generic failure.
        /// </summary>
        internal const int MAPI_E_NO_MESSAGEUSER = 999;
        #endregion
    }

    /// <summary>
    /// Event data for a MAPI error. It exposes the raw code and a matching message, and neither can
    /// change after the constructor runs.
    /// </summary>
    public class MapiDialogErrorEventArgs : EventArgs
    {
        private int errorCode;
        private string message;

        /// <summary>
        /// Any int is accepted. The message is built here once, so reading Message later never
        /// repeats the lookup, and the message always matches the code it was built from.
        /// </summary>
        public MapiDialogErrorEventArgs(int errorCode)
        {
            this.errorCode = errorCode;
            this.message = ErrorCodeToMessage(errorCode);
        }

        public int ErrorCode
        {
            get { return this.errorCode; }
        }

        public string Message
        {
            get { return this.message; }
        }

        /// <summary>
        /// Maps a code to text with a single switch. Named constants cover the known codes, while
        /// literal cases cover 1, 22–26 and 998. Every branch assigns a message, so the result is
        /// never empty. For example, 14 gives "Unknown recipient (MAPI E UNKNOWN RECIPIENT).".
        /// </summary>
        private string ErrorCodeToMessage(int errorCode)
        {
            // This starting value is always replaced, because every case, including default,
            // assigns the message before the return.
            string message = String.Empty;

            switch (errorCode)
            {
                // Codes without a named constant get generic text that embeds the number, so the
                // original code can still be read from the message.
                case 1:
                    message = "Error occurred (MAPI error 1).";
                    break;
                case MapiFunctions32.MAPI_E_FAILURE:
                    message = "Failure occurred (MAPI E FAILURE).";
                    break;
                case MapiFunctions32.MAPI_E_LOGIN_FAILURE:
                    message = "Login failure (MAPI E LOGIN FAILURE).";
                    break;
                case MapiFunctions32.MAPI_E_DISK_FULL:
                    message = "Disk full (MAPI E DISK FULL).";
                    break;
                case MapiFunctions32.MAPI_E_INSUFFICIENT_MEMORY:
                    message = "Insufficient memory (MAPI E INSUFFICIENT MEMORY).";
                    break;
                case MapiFunctions32.MAPI_E_BLK_TOO_SMALL:
                    message = "Buffer too small (MAPI E BLK TOO SMALL).";
                    break;
                case MapiFunctions32.MAPI_E_TOO_MANY_SESSIONS:
                    message = "Too many sessions (MAPI E TOO MANY SESSIONS).";
                    break;
                case MapiFunctions32.MAPI_E_TOO_MANY_FILES:
                    message = "Too many files were specified (MAPI E TOO MANY FILES).";
                    break;
                case MapiFunctions32.MAPI_E_TOO_MANY_RECIPIENTS:
                    message = "Too many recipients were specified (MAPI E TOO MANY RECIPIENTS).";
                    break;
                case MapiFunctions32.MAPI_E_ATTACHMENT_NOT_FOUND:
                    message = "Attachment not found (MAPI E ATTACHMENT NOT FOUND).";
                    break;
                case MapiFunctions32.MAPI_E_ATTACHMENT_OPEN_FAILURE:
                    message = "Attachment open failure (MAPI E ATTACHMENT OPEN FAILURE).";
                    break;
                case MapiFunctions32.MAPI_E_ATTACHMENT_WRITE_FAILURE:
                    message = "Attachment write failure (MAPI E ATTACHMENT WRITE FAILURE).";
                    break;
                case MapiFunctions32.MAPI_E_UNKNOWN_RECIPIENT:
                    message = "Unknown recipient (MAPI E UNKNOWN RECIPIENT).";
                    break;
                case MapiFunctions32.MAPI_E_BAD_RECIPTYPE:
                    message = "Bad recipient type (MAPI E BAD RECIPTYPE).";
                    break;
                case MapiFunctions32.MAPI_E_NO_MESSAGES:
                    message = "No messages (MAPI E NO MESSAGES).";
                    break;
                case MapiFunctions32.MAPI_E_INVALID_MESSAGE:
                    message = "Invalid message (MAPI E INVALID MESSAGE).";
                    break;
                case MapiFunctions32.MAPI_E_TEXT_TOO_LARGE:
                    message = "Body text too large (MAPI E TEXT TOO LARGE).";
                    break;
                case MapiFunctions32.MAPI_E_INVALID_SESSION:
                    message = "Invalid session (MAPI E INVALID SESSION).";
                    break;
                case MapiFunctions32.MAPI_E_TYPE_NOT_SUPPORTED:
                    message = "Type not supported (MAPI E TYPE NOT SUPPORTED).";
                    break;
                case MapiFunctions32.MAPI_E_AMBIGUOUS_RECIPIENT:
                    message = "Ambiguous recipient (MAPI E AMBIGUOUS RECIPIENT).";
                    break;
                // Codes 22 through 26 are listed one by one with generic text. Code 27 and above,
                // apart from 998 and 999, falls through to default.
                case 22:
                    message = "Error occurred (MAPI error 22).";
                    break;
                case 23:
                    message = "Error occurred (MAPI error 23).";
                    break;
                case 24:
                    message = "Error occurred (MAPI error 24).";
                    break;
                case 25:
                    message = "Error occurred (MAPI error 25).";
                    break;
                case 26:
                    message = "Error occurred (MAPI error 26).";
                    break;
                case 998:
                    message = "Error occurred (MAPI error 998).";
                    break;
                case MapiFunctions32.MAPI_E_NO_MESSAGEUSER:
                    message = "MapiMessage user not found (MAPI E NO MESSAGEUSER).";
                    break;
                default:
                    // Catches everything not listed: 0, negative values, 7, 27–997 and anything
                    // above 999. String.Format puts the code into the text, so 30 yields
                    // "MapiMessage user not found (MAPI E UNKNOWN ERROR - 30).".
                    message = String.Format("MapiMessage user not found (MAPI E UNKNOWN ERROR - {0}).", errorCode);
                    break;
            }
            return message;
        }
    }
}
