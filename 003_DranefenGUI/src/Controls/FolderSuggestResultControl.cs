/*
 * Shows one folder as a two-line entry: the bold link holds the last path segment and the gray
 * line under it holds the full path. Clicking the link raises FolderClicked with the stored path,
 * which FolderSuggestResultsList handles by removing the entry and passing the folder on.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace Dranefen.GUI.Controls
{
    /// <summary>
    /// A control that displays the result of a single, classic folder search
    /// </summary>
    public partial class FolderSuggestResultControl : UserControl
    {
        private string _folder;

        public FolderSuggestResultControl(string folder)
        {
            InitializeComponent();
            // For "C:\Docs\Work" the link reads "Work"; a path ending in a separator gives an
            // empty name and so a zero-length link area.
            string text = Path.GetFileName(folder);
            linkLabel.Text = text;
            subLabel.Text = folder;
            linkLabel.LinkArea = new LinkArea(0, text.Length);
            _folder = folder;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The event carries the full path kept at construction, not the displayed name.
            OnFolderClicked(this, new FolderSuggestEventArgs(_folder));
        }

        #region Events
        public event EventHandler<FolderSuggestEventArgs> FolderClicked;

        protected void OnFolderClicked(object sender, FolderSuggestEventArgs e)
        {
            if (FolderClicked != null)
                FolderClicked(sender, e);
        }

        #endregion

        #region Properties

        public string Folder
        {
            get { return _folder; }
        }

        public Font LinkFont
        {
            get { return linkLabel.Font; }
            set { linkLabel.Font = value; }
        }
        #endregion
    }
}
