using System;
using System.Data.OleDb;
using System.Collections.ObjectModel;


namespace Quarizo {
    /// <summary>
    /// EventArgs for the ImportDelimited event EachLine
    /// </summary>
    public class ImportDelimitedEventArgs : EventArgs {

        ReadOnlyCollection<object> _content;
        int _lineNr;

        bool _breakImport;

        /// <summary>
        /// Construct a new Event Args
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="number"></param>
        public ImportDelimitedEventArgs(OleDbDataReader reader, int number) {

            // Copies the current row's values now, so the args stay valid after the reader moves
            // to the next row; database nulls appear as DBNull.
            object[] objC = new object[reader.FieldCount];
            reader.GetValues(objC);

            _content = new ReadOnlyCollection<object>(objC);
            // The number is stored exactly as the caller passed it, whether it counts from 0 or
            // from 1.
            _lineNr = number;
        }

        /// <summary>
        /// Enable to end the import of the source file after handling this event, enabling this
        /// without any failure is considered an error!
        /// </summary>
        public bool BreakImport {
            // The line-by-line loop that reads this flag sits outside this class; this class only
            // stores it.
            get { return _breakImport; }
            set { _breakImport = value; }
        }

        /// <summary>
        /// The line number within the context of the original import
        /// </summary>
        public int LineNumber {
            get { return _lineNr; }
        }

        /// <summary>
        /// The delimited content currently being converted.
        /// </summary>
        public ReadOnlyCollection<Object> Content {
            get { return _content; }
        }
    }
}
