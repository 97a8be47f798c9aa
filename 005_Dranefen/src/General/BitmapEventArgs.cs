using System;
using System.Drawing;

namespace Dranefen.General
{
    /// <summary>
    /// Event data carrying an image and the path it came from.
    /// </summary>
    public class BitmapEventArgs : EventArgs
    {
        private Bitmap _image;
        private string _sourcePath;

        public BitmapEventArgs(Bitmap image, string sourcePath)
        {
            _image = image;
            _sourcePath = sourcePath;
        }

        public Bitmap Image { get { return _image; } }

        public string SourcePath { get { return _sourcePath; } }
    }
}
