/*
 * Describes file and data formats (MIME type, schema, default file name parts and free-form user
 * data) and keeps a process-wide registry of them. Every instance built through a registering
 * constructor, or finished with EndInit, is appended to the list under the empty set name, which
 * Known exposes. UserData entries keyed "set" also file a format into named sets. Formats come
 * from the static predefined fields, an XML database file, attributes on types (FromType) or
 * another assembly. The static lookups (Guess, FromMimeType, FromSchema, FromContainer,
 * FindByType) search Known, and where they sort, lower Priority values are tried first; XSD type
 * names are also mapped to CLR types and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Reflection;
using System.IO;
using System.Collections;

namespace Quarizo
{
   public partial class DataFormat : ISupportInitialize, ICloneable
   {  
      #region Member data
      /// <summary>
      /// Formatted with the vendor-scoped subtype, e.g. "foo" gives
      /// "application/vnd.quarizo.foo+xml", which IsXml accepts through its "+xml" suffix.
      /// </summary>
      public const string MimeTypeFormat = "application/vnd.quarizo.{0}+xml";

      /// <summary>
      /// Created on first read of Sets. It is initialized to null here, earlier in textual order
      /// than the predefined formats further down, so their constructors find and fill it rather
      /// than having it reset after them.
      /// </summary>
      private static DataFormatRegistry sets = null;

      /// <summary>
      /// Guess and FromMimeType sort ascending, so a smaller value is tried before a larger one.
      /// </summary>
      private int priority = DefaultPriority;
      public const int DefaultPriority = 0;

      /// <summary>
      /// Built eagerly at type initialization; typeXsTypeMap is its inverse, built lazily on the
      /// first GetXsType call.
      /// </summary>
      static Dictionary<string, Type> xsTypeMap = GetXsTypeMap();
      static Dictionary<Type, string> typeXsTypeMap = null;

      /// <summary>
      /// Holds the first exception thrown while resolving TypeString; once set, GetRuntimeType
      /// stops trying and either rethrows it or returns null.
      /// </summary>
      private Exception getRuntimeTypeException = null;

      private string mimeType = null;
      #endregion

      #region Static members
      /// <summary>
      /// Maps set names to lists of formats; the empty name holds every registered format.
      /// </summary>
      public static DataFormatRegistry Sets
      {
         get
         {
            if (sets == null)
               sets = new DataFormatRegistry();
            return sets;
         }
      }

      /// <summary>
      /// Searches Known for the format whose RuntimeType equals type; returns null when none
      /// matches.
      /// </summary>
      public static DataFormat FindByType(Type type)
      {
         return Known[type];
      }

      public static string GetMimeType(Type type)
      {
         DataFormat df = FindByType(type);
         if (df == null)
            return null;
         return df.MimeType;
      }

      public static string GetSchema(Type type)
      {
         DataFormat df = FindByType(type);
         if (df == null)
            return null;
         return df.Schema;
      }

      /// <summary>
      /// Lazy: nothing runs until the result is enumerated. A null from transform skips that
      /// format. Example: priorityAdjustment 10 on a format with priority 0 gives an alias at 10,
      /// tried after the original.
      /// </summary>
      public static IEnumerable<DataFormat> Alias(IEnumerable<DataFormat> dataFormats, int priorityAdjustment, Converter<DataFormat, DataFormat> transform)
      {
         // The input is copied first because EndInit appends each alias to Known, which would
         // otherwise change the collection being iterated when dataFormats is Known itself.
         List<DataFormat> workingSet = new List<DataFormat>(dataFormats);
         foreach (DataFormat df in workingSet)
         {
            DataFormat dfAlias = transform(df);
            if (dfAlias == null)
               continue;
            dfAlias.BeginInit();
            dfAlias.Priority += priorityAdjustment;
            dfAlias.EndInit();
            yield return dfAlias;
         }
      }
      #endregion static members

      #region Instance members
      // http://www.ietf.org/rfc/rfc2045.txt, "MIME" section, "3."
      [XmlElement("name")]
      public string Name { get; set; }

      [XmlAttribute("priority")]
      public int Priority
      {
         get { return priority; }
         set { priority = value; }
      }

      /// <summary>
      /// True when UserData carries a "containerName" entry.
      /// </summary>
      public Boolean IsXmlStreamItem
      {
         get
         {
            return ContainerName != null;
         }
      }

      /// <summary>
      /// Null when there is no user data or no "singleRecord" entry; otherwise the stored value is
      /// cast to bool, which throws if it is not a boolean.
      /// </summary>
      public bool? IsSingleRecord
      {
         get
         {
            if(UserData == null)
               return null;
            if (UserData["singleRecord"] == null)
               return null;
            return (bool)UserData["singleRecord"];
         }
      }

      public string ContainerName
      {
         get
         {
            if (UserData == null)
               return null;
            return UserData["containerName"] as string;
         }
      }

      public string SvnLocation
      {
         get
         {
            if (UserData == null)
               return null;
            return UserData["svnLocation"] as string;
         }
      }

      public string TypeString
      {
         get
         {
            if(UserData == null)
               return null;
            return UserData["typeString"] as string;
         }
      }

      /// <summary>
      /// Successful lookups are not cached, so each call reads TypeString and resolves it again;
      /// only a thrown exception is remembered. Type.GetType with false returns null for an unknown
      /// type name instead of throwing.
      /// </summary>
      [System.Diagnostics.DebuggerStepThrough]
      public Type GetRuntimeType(bool throwOnError)
      {
         if(getRuntimeTypeException != null)
         {
            if (throwOnError)
               throw getRuntimeTypeException;
            return null;
         }
         try
         {
            string typeString = TypeString;
            if(typeString == null)
               return null;
            return Type.GetType(typeString, false);
         }
         catch(Exception ex)
         {
            // Caching the failure means later calls, including RuntimeType reads, skip resolution
            // entirely.
            getRuntimeTypeException = ex;  
            if (throwOnError)
               throw ex;
         }
         return null;
      }

      public Type RuntimeType
      {
         get
         {
            return GetRuntimeType(false);
         }
      }
      /// <summary>
      /// Leaves an existing "typeString" entry untouched, so the first type set wins; creates
      /// UserData when it is absent.
      /// </summary>
      public void SetRuntimeType(Type type)
      {
         if(UserData == null)
            UserData = new UserDataList();
         if (!UserData.ContainsKey("typeString"))
            UserData.Add("typeString", type.AssemblyQualifiedName);
      }

      // http://www.ietf.org/rfc/rfc2045.txt, "MIME" section, "5.1 CONTENT-TYPE defintion"
      [XmlAttribute("mimetype")]
      public string MimeType
      {
         get { return mimeType; }
         set { mimeType = value; }
      }

      [XmlAttribute("content-type")]
      public string ContentType { get; set; }

      [XmlAttribute("schema")]
      public string Schema { get; set; }

      [XmlAttribute("schema-type")]
      public string SchemaType { get; set; }

      [XmlAttribute("schema-version")]
      public string SchemaVersion { get; set; }

      [XmlElement("defExt")]
      public string DefaultFileExtension { get; set; }

      [XmlElement("defName")]
      public string DefaultFilePrefix { get; set; }

      /// <summary>
      /// Null until a constructor, FromType or SetRuntimeType assigns it.
      /// </summary>
      [XmlElement("userData")]
      public UserDataList UserData { get; set; }
      /// <summary>
      /// Key/value pairs used as a loose dictionary that allows duplicate keys, which several "set"
      /// entries rely on; lookups return the first match.
      /// </summary>
      public class UserDataList : List<DictionaryEntry>
      {
         public UserDataList()
         { }

         public UserDataList(IEnumerable<DictionaryEntry> collection)
            : base(collection)
         { }

         public void Add(object key, object value)
         {
            // Appends without checking for an existing key.
            DictionaryEntry newDE = new DictionaryEntry(key, value);
            base.Add(newDE);
         }

         /// <summary>
         /// Replaces the first entry whose key equals key as a string, moving it to the end; adds
         /// one if none exists. Stored keys must be strings or the cast throws.
         /// </summary>
         public void Update(object key, object value)
         {
            // Find entry, remove, and re-add new entry
            DictionaryEntry old = Find(delegate(DictionaryEntry thisDe) { return ((string)thisDe.Key == (string)key); });
            // With no match, Find returns a default DictionaryEntry with null key and value,
            // Remove reports false, and the null check below still lets the pair be added.
            // Example: Update("containerName", "orders") on an empty list appends
            // ("containerName", "orders").
            bool updated = Remove(old);
            if (updated || ((old.Key == null) && (old.Value == null)))
            {
               // new entry simulates a directionary to some extent (see this[key] below)
               old.Key = key;
               old.Value = value;
               base.Add(old);
            }
         }

         /// <summary>
         /// Compares with Object.Equals, so unlike the indexer it also works with non-string keys.
         /// </summary>
         public bool ContainsKey(object key)
         {
            List<DictionaryEntry> foundEntries = FindAll(delegate(DictionaryEntry de) {
               return Object.Equals(de.Key, key);
            });
            return (foundEntries.Count > 0);
         }
         
         /// <summary>
         /// A missing key yields a default entry, so the getter returns null. The setter is
         /// protected; outside code writes through Add or Update.
         /// </summary>
         public object this[string key]
         {
            get
            {
               DictionaryEntry result = Find(delegate(DictionaryEntry thisDe)
               {
                  return ((string)thisDe.Key == key);
               });
               return result.Value;
            }
            protected set { Update(key, value); }
            
         }
      }
      #endregion instance members

      #region constructors

      /// <summary>
      /// Registers the new instance in Known.
      /// </summary>
      public DataFormat()
         : this(true)
      { }

      /// <summary>
      /// With false the instance stays out of Known until someone calls EndInit, which performs the
      /// registration; Clone, FromType and the assembly loader rely on this.
      /// </summary>
      public DataFormat(bool registerAsKnownDataFormat)
      {
         if (!registerAsKnownDataFormat)
            return;
         try
         {
            // Add to default data format list
            BeginInit();
         }
         finally
         {
            EndInit();
         }
      }
      /// <summary>
      /// Always registers the instance in Known; EndInit sits in finally so it runs even if an
      /// assignment throws.
      /// </summary>
      public DataFormat(string vendorScopedSubType)
      {
         try
         {
            BeginInit();
            this.Name = vendorScopedSubType;
            this.MimeType = string.Format(MimeTypeFormat, vendorScopedSubType);
         }
         finally
         {
            EndInit();
         }
      }

      /// <summary>
      /// contentType is stored in MimeType, not ContentType. userData is copied into a new
      /// UserDataList, so an empty params array gives an empty list rather than null. Always
      /// registers in Known.
      /// </summary>
      public DataFormat(string name, string contentType, string schema, string schemaType, string schemaVersion,
                        string defaultFilePrefix, string defaultExtension, params DictionaryEntry[] userData)
      {
         try
         {
            BeginInit();
            Name = name;
            MimeType = contentType;
            Schema = schema;
            SchemaType = schemaType;
            SchemaVersion = schemaVersion;
            DefaultFilePrefix = defaultFilePrefix;
            DefaultFileExtension = defaultExtension;
            UserData = new UserDataList(userData);
         }
         finally
         {
            EndInit();
         }
      }
      #endregion constructors

      #region cloning
      /// <summary>
      /// Built with the non-registering constructor, so the clone is not added to Known. UserData
      /// entries are copied into a new list, but the key and value objects they point to are
      /// shared.
      /// </summary>
      public object Clone()
      {
         DataFormat clone = new DataFormat(false);
         clone.DefaultFileExtension = DefaultFileExtension;
         clone.DefaultFilePrefix = DefaultFilePrefix;
         clone.MimeType = MimeType;
         clone.Name = Name;
         clone.Priority = Priority;
         clone.Schema = Schema;
         clone.SchemaType = SchemaType;
         clone.SchemaVersion = SchemaVersion;
         if(UserData != null)
            clone.UserData = new UserDataList(UserData.ToArray());
         return clone;
      }
      #endregion cloning

      /// <summary>
      /// Two formats are equal when MimeType, Schema, SchemaType and Priority match; Name, file
      /// name parts and UserData are ignored. Contains and RemoveAll in
      /// DataFormatRegistry.AddFromTypes depend on this.
      /// </summary>
      public override bool Equals(object obj)
      {
         DataFormat that = obj as DataFormat;
         if(that == null)
            return false;
         bool result =
            Object.Equals(MimeType, that.MimeType) &&
            Object.Equals(Schema, that.Schema) &&
            Object.Equals(SchemaType, that.SchemaType) &&
            Object.Equals(Priority, that.Priority);
         return result;
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }
      /// <summary>
      /// Example: Jpeg prints as "image/jpeg(0) jpeg,ext=jpg".
      /// </summary>
      public override string ToString()
      {
         System.Text.StringBuilder res = new System.Text.StringBuilder();
         res.AppendFormat("{0}({1})", MimeType, Priority);
         if (!string.IsNullOrEmpty(Schema))
            res.AppendFormat(" {0}", Schema);
         if (!string.IsNullOrEmpty(Name))
            res.AppendFormat(" {0}", Name);
         if (!string.IsNullOrEmpty(DefaultFileExtension))
            res.AppendFormat(",ext={0}", DefaultFileExtension);
         if (!string.IsNullOrEmpty(DefaultFilePrefix))
            res.AppendFormat(",prefix={0}", DefaultFilePrefix);
         if (!string.IsNullOrEmpty(ContainerName))
            res.AppendFormat(",container={0}", ContainerName);
         return res.ToString();
      }
      #region ISupportInitialize Members

      /// <summary>
      /// Does nothing; all work happens in EndInit.
      /// </summary>
      public void BeginInit()
      {
         
      }

      /// <summary>
      /// Appends this instance to the list under the empty set name, creating that list on first
      /// use. There is no duplicate check, so each call adds the same instance again.
      /// </summary>
      public void EndInit()
      {
         if (!Sets.ContainsKey(""))
            Sets[""] = new DataFormatList();
         Sets[""].Add(this);
      }
      #endregion

      /// <summary>
      /// Falls back to MimeType when Name is null; null when both are.
      /// </summary>
      public string DisplayName
      {
         get
         {
            return Name ?? MimeType ?? null;
         }
      }

      /// <summary>
      /// Returns the runtime class of this instance, which may be a subclass.
      /// </summary>
      public Type DisplayType
      {
         get
         {
            return GetType();
         }
      }

      #region Predefined data formats
      // These member variables provide a consistent programmatic interface and default xpress object to a number of known objects
      public static readonly DataFormat Binary = new DataFormat("Binary", "application/octet-stream", null, null, null, null, null);
      /// <summary>
      /// Each predefined format registers itself in Known through the registering constructor
      /// during type initialization, so these four are present by the time Known is read.
      /// </summary>
      public static readonly DataFormat Xml = new DataFormat("Xml", "application/xml", null, null, null, null, null);

      public static readonly DataFormat Jpeg = new DataFormat("jpeg", "image/jpeg", null, null, null, null, "jpg");
      public static readonly DataFormat Png = new DataFormat("png", "image/png", null, null, null, null, "png");

      #endregion

      #region Sets

      /// <summary>
      /// Creates the named list on first use and appends without a duplicate check.
      /// </summary>
      protected static void AddDataFormatToSet(string setName, DataFormat format)
      {
         if (!Sets.ContainsKey(setName))
            Sets.Add(setName, new DataFormatList());
         Sets[setName].Add(format);
      }

      /// <summary>
      /// Files each format into the sets named by its "set" entries; null or empty input does
      /// nothing.
      /// </summary>
      private static void CreateDataFormatSets(DataFormatList dataformats)
      {
         if (dataformats == null || dataformats.Count <= 0)
            return;
         foreach (DataFormat df in dataformats)
         {
            SyncDataFormatSet(df);
         }
      }
      #endregion sets

      #region Utility functions
      #region XSI Type management
      /// <summary>
      /// Both "xs:numeric" and "xs:double" map to decimal. Builds a new dictionary on each call.
      /// </summary>
      public static Dictionary<string, Type> GetXsTypeMap()
      {
         Dictionary<string, Type> res = new Dictionary<string, Type>();
         res["xs:string"] = typeof(string);
         res["xs:numeric"] = typeof(decimal);
         res["xs:double"] = typeof(decimal);
         res["xs:dateTime"] = typeof(DateTime);
         res["xs:duration"] = typeof(Duration);
         res["xs:int"] = typeof(int);
         res["xs:unsignedInt"] = typeof(uint);
         res["xs:long"] = typeof(long);
         res["xs:unsignedLong"] = typeof(ulong);
         res["xs:boolean"] = typeof(bool);
         res["xs:base64Binary"] = typeof(byte[]);
         return res;
      }
      /// <summary>
      /// Builds the reverse map once, on first call, then adds nullable forms of the value types so
      /// that, for example, typeof(int?) yields the same name as typeof(int), "xs:int". Types not
      /// in the map return null.
      /// </summary>
      public static string GetXsType(Type type)
      {
         if (typeXsTypeMap == null)
         {
            typeXsTypeMap = DictionaryUtils.Pivot(xsTypeMap);
            typeXsTypeMap[typeof(DateTime?)] = typeXsTypeMap[typeof(DateTime)];
            typeXsTypeMap[typeof(int?)] = typeXsTypeMap[typeof(int)];
            typeXsTypeMap[typeof(uint?)] = typeXsTypeMap[typeof(uint)];
            typeXsTypeMap[typeof(long?)] = typeXsTypeMap[typeof(long)];
            typeXsTypeMap[typeof(ulong?)] = typeXsTypeMap[typeof(ulong)];
            typeXsTypeMap[typeof(decimal?)] = typeXsTypeMap[typeof(decimal)];
            typeXsTypeMap[typeof(bool?)] = typeXsTypeMap[typeof(bool)];
         }
         if (!typeXsTypeMap.ContainsKey(type))
            return null;
         return typeXsTypeMap[type];
      }

      /// <summary>
      /// Returns null for unmapped names; a null xsType throws because Dictionary.ContainsKey
      /// rejects null keys.
      /// </summary>
      public static Type GetTypeFromXsType(string xsType)
      {
         if (!xsTypeMap.ContainsKey(xsType))
            return null;
         return xsTypeMap[xsType];
      }
      #endregion XSI

      /// <summary>
      /// Lazy; formats whose type cannot be resolved are skipped. RuntimeType resolves twice per
      /// yielded item because results are not cached.
      /// </summary>
      public static IEnumerable<Type> EnumerateRuntimeTypes(IEnumerable<DataFormat> dfs)
      {
         foreach(DataFormat df in dfs)
         {
            if(df.RuntimeType == null)
               continue;
            yield return df.RuntimeType;
         }
      }
      #endregion utility functions

      #region known data formats
      /// <summary>
      /// The list under the empty set name, which every registered format joins.
      /// </summary>
      [Publish]
      public static DataFormatList Known
      {
         get
         {
            return Sets[string.Empty];
         }
      }

      /// <summary>
      /// A relative DatabasePath from application settings is resolved against the application
      /// directory, after stripping a "file:\" prefix from that directory.
      /// </summary>
      public static void InitializeKnownMimeTypesFromDataFormatsDatabase()
      {
         string path = Properties.DataFormat.Default.DatabasePath;
         if(!System.IO.Path.IsPathRooted(path))
         {
            string loc = Quarizo.AssemblyUtils.GetApplicationDir(true).Replace("file:\\", "");
            path = Path.Combine(loc, path);
         }
         InitializeKnownMimeTypesFromDataFormatsDatabase(path);
      }

      public static void InitializeKnownMimeTypesFromDataFormatsDatabase(string path)
      {
         InitializeKnownMimeTypesFromDataFormatsDatabase(path, true);
      }
      /// <summary>
      /// Each deserialized entry is built with the parameterless constructor, which appends it to
      /// Known. CreateDataFormatSets then files every known format, including those registered
      /// earlier, into its named sets. A missing file throws FileNotFoundException or returns
      /// silently, depending on throwOnError.
      /// </summary>
      public static void InitializeKnownMimeTypesFromDataFormatsDatabase(string path, bool throwOnError)
      {
         if (!File.Exists(path))
         {
            if (throwOnError)
               throw new FileNotFoundException("Cannot load dataformats database", path);
            return;
         }
         XmlSerializer ser = new XmlSerializer(typeof(DataFormatList));
         System.Xml.XmlReader r = System.Xml.XmlReader.Create(path);
         DataFormatList dfs = (DataFormatList)ser.Deserialize(r);
         CreateDataFormatSets(Known);
      }
      #endregion

      #region guessing
      /// <summary>
      /// Null when Guess finds nothing.
      /// </summary>
      public static string GuessMimeType(string path)
      {
         DataFormat df = Guess(path, false);
         if (df == null)
            return null;
         return df.MimeType;
      }
      public static DataFormat Guess(string path)
      {
         return Guess(path, false);
      }
      /// <summary>
      /// Candidates are sorted by ascending Priority, so the lowest-valued match wins; List.Sort is
      /// not stable, so equal priorities may come in any order. Checks run in sequence: a path
      /// containing "issues" in any casing picks the format with prefix "issues". A path containing
      /// "BatchResult" with exactly that casing picks prefix "BatchResult". Otherwise the extension
      /// decides.
      /// </summary>
      public static DataFormat Guess(string path, bool throwOnError)
      {
         List<DataFormat> orderedKnownList = new List<DataFormat>(Known);
         orderedKnownList.Sort(delegate(DataFormat d1, DataFormat d2) { return d1.Priority.CompareTo(d2.Priority); });

         DataFormat result = null;
         if (result == null && path.ToLower().Contains("issues"))
            result = orderedKnownList.Find(delegate(DataFormat df) { return df.DefaultFilePrefix == "issues"; });
         if (result == null && path.Contains("BatchResult"))
            result = orderedKnownList.Find(delegate(DataFormat df) { return df.DefaultFilePrefix == "BatchResult"; });


         if (result == null)
         {
            // The extension includes its leading dot, e.g. ".jpg"; DefaultFileExtension matches
            // whether or not it holds the dot.
            string ext = Path.GetExtension(path);
            // Example: "photo.JPG" lowers to ".jpg", which does not equal Jpeg's "jpg", but the
            // trimmed "jpg" does. Path.GetExtension returns an empty string, not null, when there
            // is no extension.
            if (ext != null)
               result = orderedKnownList.Find(delegate(DataFormat df) { return (ext.ToLower() == df.DefaultFileExtension || ext.ToLower().TrimStart('.') == df.DefaultFileExtension); });
         }

         // With throwOnError false a miss returns null.
         if (result == null)
         {
            if (throwOnError)
               throw new ApplicationException(string.Format("No data format found for '{0}'", path));
         }

         return result;
      }
      #endregion guessing

      #region searching
      /// <summary>
      /// Example: name "order" with schemaBase "schemas/" gives Schema "schemas/order.xsd",
      /// MimeType "application/xml" and SchemaType "xsd". The constructor registers the result in
      /// Known; userData replaces the empty list only when non-empty.
      /// </summary>
      public static DataFormat FromXsd(string name, string defaultFileName, string schemaBase, params DictionaryEntry[] userData)
      {
         DataFormat result = new DataFormat(name, "application/xml", schemaBase + name + ".xsd", "xsd", null, null, null, new DictionaryEntry[0]);
         if (userData != null && userData.Length > 0)
            result.UserData = new UserDataList(userData);
         result.DefaultFilePrefix = defaultFileName;
         return result;
      }

      /// <summary>
      /// Expects df.UserData to be non-null. Example: type Order with no SchemaName and SchemaBase
      /// "xsd/" gives Schema "xsd/order.xsd". MimeType is filled only when still null, so a value
      /// taken from the attribute survives.
      /// </summary>
      static void UpdateDataFormat(DataFormat df, XsdDataFormatAttribute xsd, Type type)
      {
         if (xsd == null)
            return;

         if (df.MimeType == null)
            df.MimeType = "application/xml";

         string schemaName = type.Name.ToLower();
         if (xsd.SchemaName != null)
            schemaName = xsd.SchemaName;

         df.SchemaType = "xsd";
         df.SchemaVersion = null;
         df.Schema = string.Format("{0}{1}.xsd", xsd.SchemaBase, schemaName);

         string containerName = xsd.ContainerName;
         if (containerName != null)
            df.UserData.Update("containerName", containerName);
         if (xsd.IsSingleRecord)
            df.UserData.Update("singleRecord", true);
      }
      /// <summary>
      /// Overwrites prefix, MIME type and priority with the attribute's values, even when those are
      /// null. MemberOf lists set names separated by ';'. Each name not yet present becomes a "set"
      /// entry, and SyncDataFormatSet then appends df to those sets.
      /// </summary>
      static void AddDataFormatAttribute(DataFormat df, DataFormatAttribute dfa)
      {
         if (dfa == null)
            return;

         df.DefaultFilePrefix = dfa.DefaultFilePrefix;
         df.MimeType = dfa.MimeType;
         df.Priority = dfa.Priority;
         if (dfa.MemberOf != null)
         {
            string[] sets = dfa.MemberOf.Split(new char[] { ';' });
            foreach (string set in sets)
               if (!df.UserData.Contains(new DictionaryEntry("set", set)))
                  df.UserData.Add("set", set);
         }
         SyncDataFormatSet(df);
      }

      /// <summary>
      /// Appends format to each set named by a non-empty "set" entry, so one format with two such
      /// entries joins two sets; calling it again appends it again.
      /// </summary>
      static void SyncDataFormatSet(DataFormat format)
      {
         if(format.UserData != null && format.UserData.ContainsKey("set"))
         {
            foreach (DictionaryEntry de in format.UserData)
            {
               if ((de.Key as string) != "set")
                  continue;
               string setName = de.Value as string;
               if (string.IsNullOrEmpty(setName))
                  continue;
               AddDataFormatToSet(setName, format);
            }         
         }
      }

      /// <summary>
      /// Looks up schema in the list of known data formats.
      /// </summary>
      public static DataFormat FromSchema(string schema)
      {
         // First match in list order, not by priority; null when none.
         return Known.Find(delegate(DataFormat df) { return df.Schema == schema; });
      }

      public static DataFormat FromMimeType(string mimeType)
      {
         return FromMimeType(mimeType, false);
      }

      /// <summary>
      /// Candidates are ordered by ascending Priority, and OrderBy keeps ties in list order.
      /// Without exactMatch a format matches when mimeType starts with its MimeType, so
      /// "application/xml; charset=utf-8" finds Xml. Formats with null or empty MimeType are
      /// skipped, because every string starts with "".
      /// </summary>
      public static DataFormat FromMimeType(string mimeType, bool exactMatch)
      {
         DataFormatList ordered = new DataFormatList(Known.OrderBy(delegate(DataFormat df) { return df.Priority; }));
         
         DataFormat result = ordered.Find(delegate(DataFormat df) { return df != null && !string.IsNullOrEmpty(df.MimeType) && (!exactMatch ? mimeType.StartsWith(df.MimeType) : mimeType == df.MimeType); });
         return result;
      }

      /// <summary>
      /// Looks up localName and namespaceUri in the list of known data formats.
      /// </summary>
      /// <param name="localName"></param>
      /// <param name="namespaceUri"></param>
      /// <returns></returns>
      public static DataFormat FromContainer(string localName, string namespaceUri)
      {
         // First match in list order; null when none.
         return Known.Find(delegate(DataFormat df) { return df.ContainerName == localName && df.Schema == namespaceUri; });
      }

      /// <summary>
      /// Throws ApplicationException on a miss when the flag is true, otherwise returns null.
      /// </summary>
      public static DataFormat FromMimeType(string mimeType, bool exactMatch, bool thorwOnError)
      {
         DataFormat res = FromMimeType(mimeType, exactMatch);
         if (res == null)
         {
            if (thorwOnError)
               throw new ApplicationException(string.Format("No known data format for mime type \"{0}\"", mimeType));
         }
         return res;
      }

      /// <summary>
      /// Returns the first attribute that either is a DataFormatAttribute or whose members
      /// TypeUtils.CopyMemberwiseAnonymousSource reports as compatible; in the second case the
      /// filled copy is returned. Inherited attributes are not considered. Returns null when no
      /// attribute qualifies.
      /// </summary>
      public static DataFormatAttribute GetDataFormatAttribute(Type type)
      {
         object[] attrs = type.GetCustomAttributes(false);
         foreach (object attrObj in attrs)
         {
            DataFormatAttribute attr = attrObj as DataFormatAttribute;
            if (attr != null)
               return attr;
            attr = new DataFormatAttribute(null);
            bool compatible = TypeUtils.CopyMemberwiseAnonymousSource(attr, attrObj);
            if (compatible)
               return attr;
         }
         return null;
      }

      /// <summary>
      /// Returns a fresh XsdDataFormatAttribute filled from the first attribute that
      /// CopyMemberwiseAnonymousSource reports as compatible; null when none does.
      /// </summary>
      public static XsdDataFormatAttribute GetXsdDataFormatAttribute(Type type)
      {
         object[] attrs = type.GetCustomAttributes(false);
         foreach (object attrObj in attrs)
         {
            XsdDataFormatAttribute attr = attrObj as XsdDataFormatAttribute;
            attr = new XsdDataFormatAttribute(null, null);
            bool compatible = attr != null && TypeUtils.CopyMemberwiseAnonymousSource(attr, attrObj);
            if (compatible)
               return attr;
         }
         return null;
      }

      /// <summary>
      /// Built unregistered; EndInit in finally registers it in Known after the attributes are
      /// applied, and also when an exception escapes. SetRuntimeType stores the assembly-qualified
      /// name as typeString.
      /// </summary>
      public static DataFormat FromType(Type type)
      {
         // Jump through hoops so that we add the new data format as "known"
         DataFormat df = new DataFormat(false);
         try
         {
            df.BeginInit();
            df.UserData = new UserDataList();
            

            df.Name = type.Name;
            df.SetRuntimeType(type);
            if (!df.UserData.ContainsKey("typeString"))
               df.UserData.Add("typeString", CustomType.GetTypeString(type));

            object[] attrs = type.GetCustomAttributes(false);
            foreach (object attrObj in attrs)
            {
               // We reconstitute anonymous attributes like this (that might have been created by apollo container) so that we can "adapt" them to the actual type we have available
               DataFormatAttribute attr = GetDataFormatAttribute(type);
               if (attr != null) 
                  AddDataFormatAttribute(df, attr);

               XsdDataFormatAttribute xdfattr = GetXsdDataFormatAttribute(type);
               if (xdfattr != null)
               {
                  // AddDataFormatAttribute runs first because it overwrites MimeType;
                  // UpdateDataFormat then supplies "application/xml" if the attribute left it
                  // null, and sets the schema details.
                  AddDataFormatAttribute(df, xdfattr);
                  UpdateDataFormat(df, xdfattr, type);
               }
            }
         
            return df;
         }
         finally
         {
            df.EndInit();
         }
      }

      /// <summary>
      /// Example: the predefined Xml format ("application/xml", no schema type) does not count as
      /// XML here, while "application/vnd.quarizo.foo+xml" does. The suffix test ignores case.
      /// </summary>
      public static bool IsXml(DataFormat df)
      {
         if (df.SchemaType == "xsd")
            return true;
         if (df.MimeType != null && df.MimeType.ToLower().EndsWith("+xml"))
            return true;           
         return false;
      }
      /// <summary>
      /// Returns a new list and leaves the input unchanged.
      /// </summary>
      public static List<DataFormat> FindByXmlSchema(List<DataFormat> list, string schemaUri)
      {
         List<DataFormat> res = list.FindAll(delegate(DataFormat df)
         {
            if (!IsXml(df))
               return false;
            return (df.Schema == schemaUri);
         });
         return res;
      }
      #endregion searching
      /// <summary>
      /// Exact MIME type match over Known, in list order.
      /// </summary>
      public static List<DataFormat> KnownByMimeType(string mimeType)
      {
         return FindByMimeType(Known, mimeType, true);
      }

      /// <summary>
      /// Without exactMatch either string may be a prefix of the other, so "application/xml" and
      /// "application/xml; charset=utf-8" match in both directions. Formats with null or empty
      /// MimeType never match.
      /// </summary>
      public static List<DataFormat> FindByMimeType(
         List<DataFormat> list, 
         string mimeType, 
         bool exactMatch)
      {
         List<DataFormat> res = list.FindAll(delegate(DataFormat df)
         {
            if (df.MimeType == null)
               return false;
            if (string.IsNullOrEmpty(df.MimeType))
               return false;
            bool isMatch = (!exactMatch ? (df.MimeType.StartsWith(mimeType) || mimeType.StartsWith(df.MimeType)) : (df.MimeType == mimeType));         
            return isMatch;
         });
         return res;
      }
   }
}
