using System;
using System.Collections.Specialized;
using System.IO;

namespace Quarizo.Net {
    /// <summary>
    /// A collection of mime header fields
    /// </summary>
    public class MimeHeaderFields : NameValueCollection, IHttpWritable {
        /// <summary>
        /// Writes the header fields to a stream
        /// </summary>
        public void WriteHttp( Stream output ) {
            // Not disposed on purpose: disposing a StreamWriter would close the output stream
            // shared by the following parts.
            StreamWriter writer = new StreamWriter( output );
            foreach( string key in this.Keys ) {
                string[] values = GetValues( key );
                foreach( string value in values ) {
                    // Each value becomes e.g. ; name="file1"; a key with several values is written
                    // once per value, and quotes in values are not escaped.
                    writer.Write( "; {0}=\"{1}\"", key, value );
                }
            }
            // Flushed so the bytes reach the output before the next writer starts writing to the
            // same stream.
            writer.Flush();
        }
    }

    /// <summary>
    /// A Content-Disposition mime header
    /// </summary>
    public class ContentDisposition : MimeHeader {
        /// <summary>
        /// Construct a content-disposition of form-field without a name
        /// </summary>
        public ContentDisposition() : this( null ) { }

        /// <summary>
        /// COnstruct a content disposion of the given value
        /// </summary>
        /// <param name="value">value for content-disposition</param>
        public ContentDisposition( string value ) : base( "Content-Disposition" ) {
            // Null gives a disposition with no value; the form-data constructor of MimePart passes
            // "form-data".
            Value = value;
        }

        /// <summary>
        /// Name for this content disposition form part.
        /// </summary>
        public string Name {
            get { return Fields["name"]; }
            set { Fields["name"] = value; }
        }

        /// <summary>
        /// Filename for the content of the form part
        /// </summary>
        public string Filename {
            get { return Fields["filename"]; }
            set { Fields["filename"] = value; }
        }
    }

    /// <summary>
    /// A part of a form mulipart
    /// </summary>
    public class MimePart : IHttpWritable {
        private MemoryStream buffer;

        /// <summary>
        /// Constructs a Mime Part Form Field
        /// </summary>
        /// <param name="name"></param>
        public MimePart( string name ) : this( name, null ) { }

        /// <summary>
        /// Constructs a mime form part field with the given name and content
        /// </summary>
        /// <param name="name"></param>
        /// <param name="content"></param>
        public MimePart( string name, byte[] content ) {
            // Null content becomes an empty part, so the content length is 0 rather than an error.
            buffer = new MemoryStream( content ?? new byte[0] );

            this.ContentDisposition = new ContentDisposition( "form-data" );
            this.ContentDisposition.Name = name;
            // Every part defaults to application/octet-stream; set ContentType afterwards for text
            // fields.
            this.ContentType = new ContentType( "application/octet-stream" );

        }
        /// <summary>
        /// the underlying buffer for the content
        /// </summary>
        protected virtual MemoryStream Buffer {
            get { return buffer; }
            set { buffer = value; }
        }

        /// <summary>
        /// Gets the content stream
        /// </summary>
        /// <returns></returns>
        public virtual Stream GetContentStream() {
            // Rewound on every call so a part can be written more than once; returns the same
            // stream, not a copy.
            Buffer.Position = 0;
            return Buffer;
        }

        /// <summary>
        /// Gets the content length
        /// </summary>
        public virtual long GetContentLength() {
            return Buffer.Length;
        }

        private ContentDisposition contentDisposition;
        /// <summary>
        /// The content Disposition for the form part
        /// </summary>
        public ContentDisposition ContentDisposition {
            get { return contentDisposition; }
            set { contentDisposition = value; }
        }

        private ContentType contentType;
        /// <summary>
        /// The Content Type for the form part
        /// </summary>
        public ContentType ContentType {
            get { return contentType; }
            set { contentType = value; }
        }

        /// <summary>
        /// Write the form part to a stream (for http)
        /// </summary>
        public void WriteHttp( Stream output ) {
            // Order matters: the header lines, then the blank line that ends the headers, then the
            // body, then a line break before the next boundary.
            ContentDisposition.WriteHttp( output );
            ContentType.WriteHttp( output );

            StreamWriter writer = new System.IO.StreamWriter( output );
            // WriteLine uses Environment.NewLine, which is CRLF on Windows, as multipart headers
            // require.
            writer.WriteLine();
            writer.Flush();
            // Earlier writer output is flushed first so the header bytes come before the body.
            StreamUtils.CopyStream( GetContentStream(), output );
            writer.Flush();
            writer.WriteLine();
            writer.Flush();
        }
    }
}
