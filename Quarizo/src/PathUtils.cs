namespace Quarizo
{
    using System;
    using System.Linq;
    using System.IO;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Extensions of the builtin System.IO.Path utilities.
    /// </summary>
    public sealed class PathUtils
    {
        // Fields
        private static Regex extRegex = new Regex(@"(?:^|\\)[^\\\.]*(?<ext>\.[^\\]+)$");
        public const string DefaultUniqueFormat = "{0}[{1,2:D2}]{2}";

        /// <summary>
        /// Provides the full extension (from the first dot) of the last path segment, or null if there is none.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="maxExts"></param>
        /// <returns></returns>
        public static string GetExtension(string path, int maxExts)
        {
            Match m = extRegex.Match(path);

            if (m.Success)
            {
                return m.Groups["ext"].Value;
            }
            return null;
        }

        /// <summary>
        /// Merges the application directory with the supplied path fragment, adding
        /// a directory separator char if necessary.
        /// </summary>
        /// <param name="partial">A path fragment without a preceding directory separator char (e.g. <c>foldername\file.ext</c>)</param>
        /// <returns></returns>
        public static string MakeApplicationRelative(string partial)
        {
            string application = AssemblyUtils.GetApplicationDir();

            if (!application.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                application = application + Path.DirectorySeparatorChar;
            }
            
            return Path.Combine(application, partial);
        }

        /// <summary>
        /// If an object at proposedPath already exists, a new name according to the default format is created and returned.
        /// </summary>
        /// <param name="basePath">A valid path in which the objects resides.</param>
        /// <param name="proposedName">The object name used to suggest a unique path.</param>
        /// <returns>A unique path, based on the proposeName, object name</returns>
        public static string MakeDistinguishedPath(string basePath, string proposedName)
        {
            return MakeDistinguishedPath(basePath, proposedName, DefaultUniqueFormat);
        }

        /// <summary>
        /// If an object at proposedPath already exists, a new name according to the uniqueFormat is created and returned.
        /// </summary>
        /// <param name="basePath">A valid path in which the objects resides.</param>
        /// <param name="proposedName">The object name used to suggest a unique path.</param>
        /// <param name="uniqueFormat">A <c>string.Format</c> compatible format with parameters; 0 (the original base), 1 (collision 
        /// index - starts at 1), and 2 (the original extension.)</param>
        /// <returns></returns>
        public static string MakeDistinguishedPath(string basePath, string proposedName, string uniqueFormat)
        {
            if (proposedName == null)
            {
                throw new ArgumentNullException("proposedName");
            }

            if (basePath == null)
            {
                throw new ArgumentNullException("basePath");
            }
            
            string name = PathUtils.MakeValidFileName(proposedName);
            string ext = Path.GetExtension(name);
            string baseFilename = Path.GetFileNameWithoutExtension(name);

            int count = 1;

            string fileName = name;
            
            while (File.Exists(Path.Combine(basePath, fileName)))
            {
                fileName = string.Format(uniqueFormat, baseFilename, count++, ext);
            }

            return Path.Combine(basePath, fileName);
        }

        public static string MakeValidFileName(string s)
        {
            return MakeValidFileName(s, '_', '-');
        }

        /// <summary>
        /// Replaces invalid file/path characters with the specified new characters.
        /// </summary>
        /// <param name="s">The file name</param>
        /// <param name="newFileChar">Replaces invalid characters in a filename.</param>
        /// <param name="newPathChar">Replaces invalid characters in a path.</param>
        /// <returns></returns>
        public static string MakeValidFileName(string s, char newFileChar, char newPathChar)
        {
            // replace only if ch is invalid, and never any other characters

            char[] fileChars = Path.GetInvalidFileNameChars();
            foreach (char f in fileChars)
            {
                if (f == newFileChar)
                {
                    throw new ArgumentException(string.Format(
                        "{0} is invalid for filenames",
                        newFileChar));
                }
                s = s.Replace(f, newFileChar);
            }

            char[] pathChars = Path.GetInvalidPathChars();
            foreach (char p in pathChars)
            {
                if (p == newPathChar)
                {
                    throw new ArgumentException(string.Format(
                        "{0} is invalid for paths",
                        newPathChar));
                }
                s = s.Replace(p, newPathChar);
            }
            return s;
        }

        public static string GetPathFromUri(string path)
        {
            if (Uri.IsWellFormedUriString(path, UriKind.Absolute))
            {
                Uri uri = new Uri(path);
                if (uri.IsFile)
                {
                    return uri.LocalPath;
                }
            }

            return path;
        }
    }
}
