/*
 * Provides the list type used both for the format registry and for the XML database file, whose
 * root element is "ArrayOfDataFormat". It adds a lookup by resolved runtime type, a distinct MIME
 * type listing and content equality. It also declares a marker attribute with an optional title
 * and a plain list of MIME type strings.
 */
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

namespace Quarizo
{
   public class PublishAttribute : System.Attribute
   {
      public string Title { get; set; }

      public PublishAttribute()
      { }

      public PublishAttribute(string title)
      {
         Title = title;
      }
   }

   [XmlRoot("ArrayOfDataFormat")]
   public class DataFormatList : XmlList<DataFormat>
   {
      [XmlAttribute("last-modified")]
      public DateTime LastModified
      {
         get;
         set;
      }

      public DataFormatList()
      { }

      public DataFormatList(IEnumerable<DataFormat> collection)
         : base(collection)
      { }

      public DataFormatList(params DataFormat[] formats)
         : base(formats)
      { }

      /// <summary>
      /// Resolves each format's TypeString on every comparison; returns the first match or null. A
      /// format whose type cannot be resolved has a null RuntimeType, so it matches only a null
      /// type.
      /// </summary>
      public DataFormat this[Type type]
      {
         get
         {
            return this.Find(delegate(DataFormat thisdf)
            {
               return thisdf.RuntimeType == type;
            });
         }
      }

      /// <summary>
      /// Keeps first-seen order; a null MimeType appears at most once.
      /// </summary>
      public List<string> GetUniqueMimeTypes()
      {
         List<string> res = new List<string>();
         foreach (DataFormat df in this)
         {
            if (res.Contains(df.MimeType))
               continue;
            res.Add(df.MimeType);
         }
         return res;
      }

      /// <summary>
      /// Content comparison is delegated to CollectionUtils.CollectionsEqual; objects that are not
      /// a DataFormatList compare unequal.
      /// </summary>
      public override bool Equals(object obj)
      {
         DataFormatList that = obj as DataFormatList;
         if (that == null)
            return false;
         return CollectionUtils.CollectionsEqual(this, that);
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }
   }

   public class MimeTypeList : List<string>
   { }
}
