using System.IO;

namespace Dranefen.General
{
    /// <summary>
    /// A file name kept as folder, name without extension and extension, each of which can be
    /// changed to build another file name.
    /// </summary>
    public sealed class FilenameBuilder : IReadonlyFilenameBuilder
    {
        private string directory;
        private string nameWithoutExtension;
        private string extension;

        public FilenameBuilder(string path)
        {
            directory = Path.GetDirectoryName(path);
            nameWithoutExtension = Path.GetFileNameWithoutExtension(path);
            extension = Path.GetExtension(path);
        }

        public string FullName
        {
            get { return Path.Combine(directory ?? string.Empty, Name); }
        }

        public string Directory
        {
            get { return directory; }
            set { directory = value; }
        }

        public string Name
        {
            get { return nameWithoutExtension + extension; }
        }

        public string NameWithoutExtension
        {
            get { return nameWithoutExtension; }
            set { nameWithoutExtension = value; }
        }

        /// <summary>
        /// The extension with its leading dot, e.g. ".jpg".
        /// </summary>
        public string Extension
        {
            get { return extension; }
            set { extension = value; }
        }

        public override string ToString()
        {
            return FullName;
        }
    }
}
