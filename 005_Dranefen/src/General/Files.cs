using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Dranefen.General
{
    /// <summary>
    /// File listing and the temporary list files that hand many paths to the program on its
    /// command line. A list file is UTF-8 text with one full path per line.
    /// </summary>
    public static class Files
    {
        /// <summary>
        /// Files in the folder matching any of the patterns (e.g. "*.jpg"), each listed once, in
        /// pattern order. No patterns lists every file; a missing folder gives an empty list.
        /// </summary>
        public static List<string> ListFilesRaw(string path, string[] patterns, SearchOption option)
        {
            List<string> result = new List<string>();
            if (!Directory.Exists(path))
                return result;
            if (patterns == null || patterns.Length == 0)
                patterns = new string[] { "*" };
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string pattern in patterns)
            {
                if (String.IsNullOrEmpty(pattern))
                    continue;
                foreach (string file in Directory.GetFiles(path, pattern.Trim(), option))
                {
                    if (seen.Add(file))
                        result.Add(file);
                }
            }
            return result;
        }

        public static string[] ListFilesRawToArray(string path, string[] patterns, SearchOption option)
        {
            return ListFilesRaw(path, patterns, option).ToArray();
        }

        /// <summary>
        /// Writes the paths to a new temporary list file and returns its path.
        /// </summary>
        public static string SaveListToTemp(string[] files)
        {
            string listFile = Path.GetTempFileName();
            File.WriteAllLines(listFile, files, Encoding.UTF8);
            return listFile;
        }

        /// <summary>
        /// Reads the paths of a list file written by SaveListToTemp (empty lines skipped); a
        /// missing file gives null.
        /// </summary>
        public static string[] LoadListFromTemp(string listFile)
        {
            if (String.IsNullOrEmpty(listFile) || !File.Exists(listFile))
                return null;
            List<string> files = new List<string>();
            foreach (string line in File.ReadAllLines(listFile, Encoding.UTF8))
            {
                if (line.Trim().Length > 0)
                    files.Add(line.Trim());
            }
            return files.ToArray();
        }
    }
}
