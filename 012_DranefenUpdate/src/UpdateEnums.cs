using System.Xml.Serialization;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Windows.Forms.VisualStyles;
using Microsoft.Win32;
using Dranefen.General.Compression;

namespace Dranefen.Update
{
    /// <summary>
    /// Aborting stands between Running and Idle while work is being stopped.
    /// </summary>
    public enum RunningState
    {
        Idle,

        Running,

        Aborting
    }

    public enum UpdateType
    {
        Upgrade,

        Downgrade
    }

    public enum CommandType
    {
        Pre,

        Post
    }

    /// <summary>
    /// Choices for handling a failed step: skip it, try again, or stop.
    /// </summary>
    public enum UpdateErrorHandlingMode
    {
        Ignore,

        /// <summary>
        /// Same as Ignore: go on with the next step.
        /// </summary>
        Continue = Ignore,

        Retry,

        Cancel
    }
}
