using System.Collections.Generic;

namespace Dranefen.Update
{
    /// <summary>
    /// The update wizard's texts by <see cref="ES"/> key.
    /// </summary>
    public static class Strings
    {
        private static readonly Dictionary<ES, string> texts = new Dictionary<ES, string>
        {
            { ES.SERVER_VERSION_IS_THE_SAME, "The version on the update server is the version already installed." },
            { ES.SERVER_INVALID_FILECHECK, "The downloaded file does not match the checksum published on the update server. Would you like to download it again?" },
            { ES.HEADER_INVALID_FILESIZE_CHECK, "Damaged download" },
            { ES.SERVER_FILE_IS_OK, "The update has been downloaded and checked. Its installer starts now." },
            { ES.HEADER_FILE_OK, "Download complete" },
            // {0}: the error message
            { ES.SERVER_ERROR, "The update server could not be asked for updates: {0}" },
            { ES.UPDATER_DOWNLOAD_GETTING_READY, "getting ready..." },
            { ES.UPDATER_DOWNLOADING_UPDATE_FILE, "Downloading the update..." },
            { ES.UPDATER_HEADER_NO_UPDATE_NEEDED, "No update needed" },
            { ES.UPDATER_NO_UPDATES_AVAILABLE, "You already have the latest version." },
            { ES.UPDATER_HEADER_NO_UPDATE_AVAILABLE, "No update available" },
            { ES.UPDATER_GUI_NO_UPDATE_AVAILABLE, "This update cannot be installed from here. Please download it from the product's download page." },
            { ES.NUMBERSTRING_ZERO, "0" },
            { ES.TRANSFER_PROGRESSING, "Downloading..." },
            { ES.TRANSFER_COMPLETE, "Download complete." },
            { ES.TRANSFER_FAILED, "Download failed." },
            { ES.TRANSFER_ABORTED, "Download cancelled." },
            // {0}: the exception, {1}: its message
            { ES.FILETRANSFER_ERROR_TRANSFER_FAILED, "The download failed: {1}\nWould you like to try again?" },
            { ES.HEADER_ERROR_TRANSFER_FAILED, "Download failed" },
            { ES.DIALOGS_GENERAL_LOWERCASE_HIDE, "hide" },
            { ES.INFO_GENERAL_LOWERCASE_MORE_INFORMATION, "more information" }
        };

        public static string Get(ES key)
        {
            return texts[key];
        }
    }
}
