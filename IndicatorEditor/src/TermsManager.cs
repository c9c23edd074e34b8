using System.Collections.Generic;
using System.IO;
using Quarizo.Model;

namespace OpenIOC
{
    /// <summary>
    /// One IOC terms file: its full path and the term list read from or written to it.
    /// </summary>
    public class TermFile
    {
        public string Filename;

        public IocTermList Terms;
    }

    /// <summary>
    /// Keeps the open IOC terms files in the order they were added, so list index N is grid row N
    /// in the terms editor.
    /// </summary>
    public class TermsManager
    {
        private List<TermFile> termFiles = new List<TermFile>();

        public List<TermFile> TermFiles
        {
            get { return termFiles; }
        }

        /// <summary>
        /// Reads the file and appends it at the end of TermFiles. A file without terms gets an
        /// empty term list.
        /// </summary>
        public void LoadTermsFile(string path)
        {
            TermFile file = new TermFile();
            file.Filename = Path.GetFullPath(path);
            file.Terms = Quarizo.Xml.Deserialize<IocTermList>(file.Filename);
            if (file.Terms.Terms == null)
                file.Terms.Terms = new List<IocTerm>();
            termFiles.Add(file);
        }

        /// <summary>
        /// Appends an empty term list for the path; nothing is written until SaveChanges.
        /// </summary>
        public void NewTermsFileAtPath(string path)
        {
            TermFile file = new TermFile();
            file.Filename = Path.GetFullPath(path);
            file.Terms = new IocTermList();
            file.Terms.Terms = new List<IocTerm>();
            termFiles.Add(file);
        }

        public void SaveChanges(TermFile file)
        {
            Quarizo.Xml.Serialize(file.Filename, file.Terms);
        }
    }
}
