using System;
using System.IO;
using System.Data.OleDb;


namespace Quarizo {
    /// <summary>
    /// Reads a delimited text file through the OLE DB text driver (Windows only).
    /// </summary>
    public class ImportDelimitedFile {

        /// <summary>
        /// The delimiter of the columns of the file
        /// </summary>
        public enum DelimiterType {
            Tab,
            Comma,
            Custom
        }

        DelimiterType _type;
        string _delimiter;

        /// <summary>
        /// Construct an import of a file delimited by the given type, or by delimiter when Custom.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="delimiter"></param>
        public ImportDelimitedFile(DelimiterType type, string delimiter) {
            _type = type;
            _delimiter = delimiter;
        }

        /// <summary>
        /// The column list of the SELECT, all columns when empty
        /// </summary>
        public string SelectClause { get; set; }

        /// <summary>
        /// The condition of the SELECT, none when empty
        /// </summary>
        public string WhereClause { get; set; }

        /// <summary>
        /// Whether the first row holds the column names (HDR=Yes) or data (HDR=No)
        /// </summary>
        public bool FirstRowContainsColumnNames { get; set; }

        /// <summary>
        /// Creates a text driver connection on the folder of the file.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public OleDbConnection CreateConnection(FileInfo file) {
            string format = _type == DelimiterType.Tab ? "TabDelimited"
                : (_type == DelimiterType.Comma ? "CSVDelimited" : string.Format("Delimited({0})", _delimiter));
            return new OleDbConnection(string.Format(
                "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=\"text;HDR={2};FMT={1}\"",
                file.DirectoryName, format, FirstRowContainsColumnNames ? "Yes" : "No"));
        }

        /// <summary>
        /// Creates the SELECT over the file with the select and where clauses.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        public OleDbCommand CreateSelectCommand(FileInfo file, OleDbConnection connection) {
            string sql = string.Format("SELECT {0} FROM [{1}]",
                string.IsNullOrEmpty(SelectClause) ? "*" : SelectClause, file.Name);
            if (!string.IsNullOrEmpty(WhereClause)) {
                sql += " WHERE " + WhereClause;
            }
            return new OleDbCommand(sql, connection);
        }
    }
}
