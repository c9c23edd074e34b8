/*
 * Reads XML item containers by first inspecting the container element's attributes and then
 * picking the serializer types for its child items. On first construction, a static map is built
 * from the known data formats, keyed by item schema; each instance shares that map and a legacy
 * map keyed by container name. DetectSchema records the container's name, schema location and
 * generator details and resolves the item types. ReadItemList then builds an XmlSerializer from
 * those types and lazily yields one deserialized object per child element. Detection must run with
 * the reader on the container's start element, before any child is read.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Reflection;
using log4net;
using Quarizo;
using Quarizo.Model;

namespace Quarizo
{
    /// <summary>
    /// This is a container type-aware XML reader.  It can determine the 
    /// schema (what to expect to see in the file).  Due to the way that the
    /// .NET serializer works, we need to read ahead to inform our outer parser
    /// what XML serializer types it should expect to find in this item list.
    /// </summary>
    public class ApolloDataReader
    {
        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// These are the types based on the xml schema locations.
        /// </summary>
        private static Dictionary<string, Type[]> defaultLegacyTypesByContainer;

        /// <summary>
        /// Keyed by ItemSchema, whose hash code is constant, so lookups depend entirely on
        /// ItemSchema.Equals.
        /// </summary>
        private static Dictionary<ItemSchema, Type[]> defaultTypesByItemSchema;

        /// <summary>
        /// Static, so the maps are built once and then shared by every reader created afterwards.
        /// </summary>
        protected static bool typeMapsInitialized = false;

        /// <summary>
        /// Create type maps based on existing DataFormat instances.
        /// </summary>
        /// <param name="byContainer"></param>
        /// <param name="byItemSchema"></param>
        protected static void CreateTypeMaps(IEnumerable<DataFormat> dfs, Dictionary<string, Type[]> byContainer, Dictionary<ItemSchema, Type[]> byItemSchema)
        {
            // Only byItemSchema receives entries; a later format whose ItemSchema compares equal
            // to an earlier key overwrites that key's types through the indexer.
            foreach (DataFormat df in dfs)
            {
                try
                {
                    // Skipped formats get no entry, so a file with that schema later fails in
                    // DetectItemTypes with "No serializer is registered".
                    if (df.RuntimeType == null)
                    {
                        if (log.IsDebugEnabled) log.DebugFormat("DataFormat {0} has no runtime type and cannot be used to read items.", df);
                        continue;
                    }
                    byItemSchema[new ItemSchema(df)] = new Type[] { df.RuntimeType };
                }
                catch (Exception e)
                {
                    // Wraps the failure with the offending format, which stops the whole map from
                    // being built.
                    throw new ApplicationException(string.Format("Error creating type map for {0}", df), e);
                }
            }
        }

        protected static void InitTypeMaps()
        {
            try
            {
                // Fresh dictionaries replace any earlier ones, and the flag is set only after
                // filling succeeds, so a failed build is attempted again by the next constructor.
                defaultLegacyTypesByContainer = new Dictionary<string, Type[]>();
                defaultTypesByItemSchema = new Dictionary<ItemSchema, Type[]>();
                CreateTypeMaps(DataFormat.Known, defaultLegacyTypesByContainer, defaultTypesByItemSchema);
                typeMapsInitialized = true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public ItemSchema DetectItemSchema(string path)
        {
            try
            {
                // The stream is disposed once detection returns, so the schema is read from the
                // root element only and the stream cannot be reused.
                using (Stream s = Compression.OpenRead(path))
                {
                    return DetectItemSchema(s);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public ItemSchema DetectItemSchema(Stream input)
        {
            // Uses a separate reader, so the detected values are returned without changing this
            // instance's state.
            ApolloDataReader detector = new ApolloDataReader();
            using (XmlReader xr = XmlReader.Create(input))
            {
                // Moves to the root element, which is then treated as the container.
                xr.MoveToContent();
                detector.DetectSchema(xr);
                return detector.DetectedSchema;
            }
        }

        public ApolloDataReader()
        {
            if (!typeMapsInitialized)
                InitTypeMaps();
            // Assigns the shared static dictionaries themselves, so entries added through one
            // instance are visible to all readers.
            this.LegacyTypesByContainer = defaultLegacyTypesByContainer;
            this.TypesByItemSchema = defaultTypesByItemSchema;
        }

        public virtual void DetectSchema(XmlReader reader)
        {
            // Captured before anything else, while the reader still sits on the container element,
            // because IsResource later relies on this result.
            if (ResourceSerializer != null)
                resourceSerializerCanDeserialize = ResourceSerializer.CanDeserialize(reader);
            LegacyAuditorString = reader.GetAttribute("auditor");
            LegacyVersionString = reader.GetAttribute("version");
            ContainerName = reader.LocalName;
            ItemSchemaLocation = reader.GetAttribute("itemSchemaLocation");
            Generator = reader.GetAttribute("generator");
            GeneratorVersion = reader.GetAttribute("generatorVersion");
            // Example: an "IssueList" element with no itemSchemaLocation gets a schema with a null
            // location and Issue as its only item type.
            if (string.IsNullOrEmpty(ItemSchemaLocation))
            {
                if (ContainerName == "IssueList")
                {
                    this.DetectedSchema = new ItemSchema((string)null);
                    DetectedSchema.ContainerName = this.ContainerName;
                    this.DetectedItemTypes = new Type[1] { typeof(Issue) };
                }
                else
                {
                    // In this branch DetectedItemTypes is left unchanged when the container has no
                    // legacy registration; for a new reader it stays null, which makes
                    // ReadItemList throw.
                    DetectedSchema = null;
                    // A legacy container takes its types from LegacyTypesByContainer, when a
                    // caller has registered them there.
                    if (LegacyTypesByContainer.ContainsKey(ContainerName))
                        this.DetectedItemTypes = DetectItemTypes(reader);
                }
            }
            else
            {
                DataFormat df = DataFormat.FromSchema(ItemSchemaLocation);
                if (df == null)
                    throw new ApplicationException(string.Format("Can't get DataFormat from {0}", ItemSchemaLocation));
                // An issue list named by schema gets Issue as its item type but leaves
                // DetectedSchema as it was.
                if (df.RuntimeType == typeof(IssueList))
                {
                    this.DetectedItemTypes = new Type[1] { typeof(Issue) };
                }
                else
                {
                    ItemSchema s = new Quarizo.ApolloDataReader.ItemSchema(ItemSchemaLocation);
                    s.Generator = Generator;
                    s.GeneratorVersion = GeneratorVersion;
                    s.ContainerName = ContainerName;
                    // Must be assigned before DetectItemTypes, which looks up this schema in
                    // TypesByItemSchema.
                    DetectedSchema = s;
                    this.DetectedItemTypes = DetectItemTypes(reader);
                }
            }
        }

        public event EventHandler DetectedItemTypesChanged;

        protected virtual void OnDetectedItemTypesChanged()
        {
            if (DetectedItemTypesChanged != null)
                DetectedItemTypesChanged(this, EventArgs.Empty);
        }

        private Type[] detectedItemTypes;

        /// <summary>
        /// The setter raises DetectedItemTypesChanged on every assignment, including null or an
        /// unchanged value.
        /// </summary>
        public Type[] DetectedItemTypes
        {
            get { return detectedItemTypes; }
            set
            {
                detectedItemTypes = value;
                OnDetectedItemTypesChanged();
            }
        }

        public class ItemSchema
        {
            private string containerName;
            private string itemSchemaLocation;
            private string generator;
            private string generatorVersion;

            /// <summary>
            /// Takes only schema location and container name, so generator fields stay null and act
            /// as wildcards in Equals.
            /// </summary>
            public ItemSchema(DataFormat df)
            {
                this.itemSchemaLocation = df.Schema;
                this.containerName = df.ContainerName;
            }

            public ItemSchema(string schema)
            {
                itemSchemaLocation = schema;
            }


            public string ContainerName
            {
                get { return containerName; }
                set { containerName = value; }
            }

            public string ItemSchemaLocation
            {
                get { return itemSchemaLocation; }
                set { itemSchemaLocation = value; }
            }

            public string Generator
            {
                get { return generator; }
                set { generator = value; }
            }

            public string GeneratorVersion
            {
                get { return generatorVersion; }
                set { generatorVersion = value; }
            }

            public override string ToString()
            {
                return string.Format("{0} (generator:{1} generatorVersion:{2} container:{3})", ItemSchemaLocation, Generator, GeneratorVersion, ContainerName);
            }

            /// <summary>
            /// A null Generator, GeneratorVersion or ContainerName on this instance matches any
            /// value on the other side, so equality is not symmetric. Example: A("x", container
            /// "c") equals B("x", container "c", generator "g"), but B does not equal A, since
            /// "g".Equals(null) is false. Schema locations compare ignoring case; the other fields
            /// are case-sensitive.
            /// </summary>
            public override bool Equals(object obj)
            {
                ItemSchema other = obj as ItemSchema;
                if (other == null)
                    return false;
                if (!string.Equals(ItemSchemaLocation, other.ItemSchemaLocation, StringComparison.InvariantCultureIgnoreCase))
                    return false;
                if (this.Generator != null)
                    if (!Generator.Equals(other.Generator))
                        return false;
                if (this.GeneratorVersion != null)
                    if (!GeneratorVersion.Equals(other.GeneratorVersion))
                        return false;
                if (this.ContainerName != null)
                    if (!ContainerName.Equals(other.ContainerName))
                        return false;
                return true;
            }

            /// <summary>
            /// A constant hash means any two schemas that Equals may match always share a hash
            /// code, whichever fields are null.
            /// </summary>
            public override int GetHashCode()
            {
                return 0;
            }
        }

        public Dictionary<string, Type[]> LegacyTypesByContainer { get; set; }

        public Dictionary<ItemSchema, Type[]> TypesByItemSchema { get; set; }

        public XmlSerializer ResourceSerializer { get; set; }

        /// <summary>
        /// Stays false unless DetectSchema ran with a ResourceSerializer set.
        /// </summary>
        private bool resourceSerializerCanDeserialize = false;

        public string ContainerName { get; set; }

        public string Generator { get; set; }

        public string GeneratorVersion { get; set; }

        public string ItemSchemaLocation { get; set; }

        public string LegacyAuditorString { get; set; }

        public string LegacyVersionString { get; set; }

        /// <summary>
        /// Called when we need to read the container's contents using the outer serializer.
        /// Typically this is where we select the inner serializer to use, but that will
        /// work differently depending on whether this container is a legacy item list, 
        /// normal item list, or a resource container.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        protected virtual IEnumerable Read(XmlReader reader, XmlSerializer xs)
        {
            int itemCount = 0;
            DateTime tStart = DateTime.Now;
            while (!reader.EOF && (reader.NodeType != XmlNodeType.EndElement))
            {
                Exception error = null;
                object item = null;
                string eMessage = null;
                bool wasEmpty = false;
                try
                {
                    item = xs.Deserialize(reader, CurrentXmlDeserializationEvents);
                    // A null result ends enumeration quietly, with no error and no summary log.
                    if (item == null)
                        wasEmpty = true;
                    if (!wasEmpty)
                        itemCount++;
                }
                catch (InvalidOperationException e)
                {
                    error = e;
                    // Includes the current node's outer XML in the message to show where
                    // deserialization failed.
                    eMessage = string.Format("{0}: {1} (Error occurred before {2} {3} '{4}')", e.Message, e.InnerException.Message,
                        reader.NodeType, reader.Name, reader.ReadOuterXml());
                }
                catch (Exception e)
                {

                    error = e;
                    // Other failures report the schema or container and how many items were read
                    // before the failure.
                    eMessage = string.Format("{0}: Item {1}", Convert.ToString(DetectedSchema) ?? ContainerName, itemCount);
                }
                if (wasEmpty)
                    yield break;
                if (error != null)
                {
                    log.Error(eMessage, error);
                    // Logged and then rethrown, so one bad item ends the whole enumeration.
                    throw new ApplicationException(eMessage, error);
                }
                yield return item;
            }
            if (log.IsInfoEnabled)
                log.InfoFormat("Read processed {0} {1} elements (Took {2})", itemCount, Convert.ToString(DetectedSchema) ?? ContainerName,
                    DateTime.Now - tStart);
        }

        protected virtual Type[] DetectItemTypes(XmlReader reader)
        {
            Type[] itemTypes = null;
            // Legacy containers resolve by container name and schema containers by DetectedSchema;
            // if neither applies, null is returned.
            if (IsLegacyItemList)
            {
                if (LegacyTypesByContainer == null)
                    throw new ArgumentNullException("LegacyTypesByContainer");
                if (!LegacyTypesByContainer.ContainsKey(ContainerName))
                    throw new ApplicationException(string.Format("No serializer is registered for legacy conatiner '{0}' (auditor:{1} version:{2})",
                        ContainerName, LegacyAuditorString, LegacyVersionString));
                itemTypes = LegacyTypesByContainer[ContainerName];
            }
            else if (IsItemList(true))
            {
                if (TypesByItemSchema == null)
                    throw new ArgumentNullException("TypesByItemSchema");
                if (!TypesByItemSchema.ContainsKey(DetectedSchema))
                    throw new ApplicationException(string.Format("No serializer is registered for schema \"{0}\"", DetectedSchema));
                itemTypes = TypesByItemSchema[DetectedSchema];
            }

            return itemTypes;
        }

        public bool IsLegacyItemList
        {
            get
            {
                // A detected schema always rules out legacy handling; without one, a registered
                // container name or both auditor and version attributes make the list legacy.
                if (DetectedSchema != null)
                    return false;
                else if (LegacyTypesByContainer.ContainsKey(ContainerName))
                    return true;
                else
                    return ((!string.IsNullOrEmpty(LegacyAuditorString)) &&
                            (!string.IsNullOrEmpty(LegacyVersionString)));
            }
        }

        public bool IsItemList(bool excludeLegacy)
        {
            // With excludeLegacy false, legacy lists count as item lists as well.
            if (!excludeLegacy)
                if (IsLegacyItemList)
                    return true;
            return DetectedSchema != null;
        }

        public bool IsResourceContainer
        {
            // True when the container is neither an item list nor a resource the
            // ResourceSerializer can read.
            get { return !IsItemList(false) && !IsResource; }
        }

        public bool IsResource
        {
            get
            {
                // Before DetectSchema has run this is false even when a serializer is set, because
                // the captured result still holds its default.
                if (ResourceSerializer == null)
                    return false;
                else
                    return resourceSerializerCanDeserialize;
            }
        }

        /// <summary>
        /// The setter raises DetectedSchemaChanged on every assignment, including the null set for
        /// legacy containers.
        /// </summary>
        public ItemSchema DetectedSchema
        {
            get { return detectedSchema; }
            set
            {
                detectedSchema = value;
                OnDetectedSchemaChanged();
            }
        }

        public event EventHandler DetectedSchemaChanged;

        protected virtual void OnDetectedSchemaChanged()
        {
            if (DetectedSchemaChanged != null)
                DetectedSchemaChanged(this, EventArgs.Empty);
        }

        private ItemSchema detectedSchema;

        /// <summary>
        /// Passed to every Deserialize call in Read, so handlers attached here apply to each item.
        /// </summary>
        public XmlDeserializationEvents CurrentXmlDeserializationEvents { get; set; }

        /// <summary>
        /// Reads an itemlist and/or its items and returns item objects. The caller must pass the
        /// XmlReader representing the container (e.g., the "ItemList" element, not any element
        /// of its child items.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public IEnumerable ReadItemList(XmlReader reader)
        {
            // Detection runs only when no item types are known, so types assigned earlier skip
            // attribute parsing.
            if (DetectedItemTypes == null)
                DetectSchema(reader);
            if (DetectedItemTypes == null)
                throw new ApplicationException(string.Format("Could not determine a serializer for {0} in:\n{1}",
                    ContainerName, reader.ReadOuterXml()));
            // The first type becomes the serializer's root type, and the whole array, that first
            // type included, is passed as extra types.
            XmlSerializer xs = new XmlSerializer(DetectedItemTypes[0], DetectedItemTypes);
            // Steps off the container's start element onto its first child, since Read
            // deserializes child elements one at a time.
            reader.Read();
            return Read(reader, xs);
        }

        public IEnumerable ReadResources(XmlReader reader)
        {
            // Neither detects nor advances the reader, so the caller must place it on the first
            // resource element.
            return Read(reader, ResourceSerializer);
        }
    }
}
