/*
 * Models one MIME header as a name, a value and a collection of fields, and writes it in HTTP
 * header form to a stream. ContentType is a header whose name is fixed to "Content-Type", with
 * constants for common binary and XML types.
 */
using System;
using Linq=System.Linq;
using System.IO;

namespace Quarizo.Net
{
   public class MimeHeader
   {
      private string headerName;
      private string val;

      private MimeHeaderFields fields = new MimeHeaderFields();

      public MimeHeader()
      {  }

      public MimeHeader(string headerName)
         : this(headerName, null)
      { }

      public MimeHeader(string headerName, string value)
      {
         this.headerName = headerName;
         this.val = value;
      }

      public string HeaderName
      {
         get { return headerName; }
         set { headerName = value; }
      }

      public string Value
      {
         get { return val; }
         set { val = value; }
      }

      public MimeHeaderFields Fields
      {
         get { return fields; }
         set { fields = value; }
      }

      /// <summary>
      /// Writes "Name: Value", then the fields, then a line break; a null Value prints as empty
      /// text. The first Flush puts the header text on the stream before Fields writes to it
      /// directly, which keeps the output in order. The writer is not disposed, because that would
      /// close output.
      /// </summary>
      public void WriteHttp(Stream output)
      {
         StreamWriter writer = new StreamWriter(output);
         writer.Write("{0}: {1}", HeaderName, Value);
         writer.Flush();
         Fields.WriteHttp(output);
         writer.WriteLine();
         writer.Flush();
      }
   }

   public class ContentType : MimeHeader
   {
     public const string ApplicationOctetStream = "application/octet-stream";
     public const string ApplicationXml = "application/xml";
     public const string TextXml = "text/xml";

     public ContentType()
     : this(null)
     {  }

     /// <summary>
     /// The parameterless constructor passes a null value, which WriteHttp prints as "Content-Type:
     /// ".
     /// </summary>
     public ContentType(string value) : base("Content-Type") 
     {
       this.Value = value;
     }
   }
}
