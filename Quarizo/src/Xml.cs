using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Text;
using log4net;

namespace Quarizo {
    /// <summary>
    /// Provides a wrapper around the System.Xml.Serialization.XmlSerializer, one which provides utilities around
    /// the formatting that is created/output/required for the purposes of the product.
    /// </summary>
    public class Xml : DisposableBase {

        #region XmlType
        /// <summary>
        /// An xml serializable type.
        /// </summary>
        public class XmlType {
            /// <summary>A version independelt typename</summary>
            public static bool VersionIndependent = true;

            private string typeString;
            /// <summary>
            /// Construct new Xml Type
            /// </summary>
            public XmlType() { }

            /// <summary>
            /// The string representation of a type
            /// </summary>
            [XmlText]
            public string TypeString { get { return typeString; } set { typeString = value; } }

            /// <summary>
            /// Convert the XmlType to a System.Type
            /// </summary>
            public static implicit operator Type( XmlType value ) {
                if( value == null ) {
                    return null;
                }
                // The second argument makes a bad or missing type name throw rather than return
                // null.
                Type t = Type.GetType( value.typeString, true );
                return t;
            }

            /// <summary>
            /// Convert The given System.Type to an XmlType
            /// </summary>
            public static implicit operator XmlType( Type value ) {
                if( value == null ) {
                    return null;
                }
                XmlType result = new XmlType();
                if( VersionIndependent ) {
                    // Drops the version, culture and key, e.g. "Ns.Foo, MyAsm", so files stay
                    // readable after the assembly version changes.
                    result.typeString = string.Format( "{0}, {1}", value.FullName, value.Assembly.GetName().Name );
                }
                else {
                    // The full assembly-qualified name binds to one exact assembly version.
                    result.typeString = value.AssemblyQualifiedName;
                }
                return result;
            }

            /// <summary>
            /// Determine Equals
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj) {
                XmlType other = obj as XmlType;
                if (other == null) {
                    return false;
                }
                // Compares the stored strings, so a version-independent name and a fully qualified
                // name for the same type are not equal.
                return Object.Equals(this.typeString, other.typeString);
            }

            /// <summary>
            /// Determines the hash code
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode() {
                if (typeString == null) {
                    // Null names hash to 0, consistent with Equals treating two null names as
                    // equal.
                    return 0;
                }
                return typeString.GetHashCode();
            }

            /// <summary>
            /// Gets the string for this type
            /// </summary>
            /// <returns></returns>
            public override string ToString() {
                return typeString;
            }


        }
        #endregion

        private static ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private Type type;
        private Type[] extraTypes;
        /// <summary>
        /// Pool of serializers keyed by HashTypeSet; building an XmlSerializer is costly, so each
        /// type set gets one instance reused for the process lifetime.
        /// </summary>
        private static Dictionary<string, Xml> xmls = new Dictionary<string, Xml>();


        /// <summary>
        /// The pooled instance keeps this encoding, so a value set by one caller stays in place for
        /// later callers of the same type set.
        /// </summary>
        private Encoding minimalEncoding = Encoding.UTF8;
        /// <summary>
        /// Gets/Sets the encoding used for minimal XML
        /// </summary>
        public Encoding MinimalEncoding { get { return minimalEncoding; } set { minimalEncoding = value; } }

        private XmlSerializer xmlSerializer;
        /// <summary>
        /// Gets/Sets the underlying XmlSerializer
        /// </summary>
        public XmlSerializer XmlSerializer { get { return xmlSerializer; } set { xmlSerializer = value; } }

        private XmlRootAttribute root;
        /// <summary>
        /// Gets/Sets the root for the Xml instance, and recreates the underlying
        /// XmlSerializer as a side-effect
        /// </summary>
        public XmlRootAttribute Root {
            get { return root; }
            set {
                root = value;
                // Every setter below rebuilds the serializer, so event handlers hooked on the old
                // one are lost and must be hooked again.
                CreateXmlSerializer();
            }
        }

        private XmlAttributeOverrides attributeOverrides;
        /// <summary>
        /// Gets/Sets the underlying XmlAttributeOverides, and recreates
        /// the underlying XmlSerializer as a side effect.
        /// </summary>
        public XmlAttributeOverrides AttributeOverrides {
            get { return attributeOverrides; }
            set {
                attributeOverrides = value;
                CreateXmlSerializer();
            }
        }

        private XmlSerializerNamespaces serializerNamespaces = new XmlSerializerNamespaces();
        /// <summary>
        /// Gets/Sets the XmlSerializer namespaces, which are useful for namespace resolution, and
        /// recreates the underlying XmlSerializer as a side effect.
        /// </summary>
        public XmlSerializerNamespaces SerializerNamespaces {
            get { return serializerNamespaces; }
            set {
                serializerNamespaces = value;
                CreateXmlSerializer();
            }
        }

        /// <summary>
        /// Empty means no default namespace is passed to the XmlSerializer.
        /// </summary>
        private string defaultNamespace = string.Empty;
        /// <summary>
        /// Gets/Sets the default XML namespace
        /// </summary>
        public string DefaultNamespace {
            get { return defaultNamespace; }
            set {
                defaultNamespace = value;
                CreateXmlSerializer();
            }
        }
        
        /// <summary>
        /// Create a new Xml class
        /// </summary>
        /// <param name="type"></param>
        /// <param name="extraTypes"></param>
        public Xml( Type type, params Type[] extraTypes ) {
            this.type = type;
            // Normalised to an empty array so HashTypeSet and XmlSerializer never see null.
            if( extraTypes == null ) {
                extraTypes = new Type[0];
            }
            this.extraTypes = extraTypes;
            
            
            // Runs last, after type and extraTypes are stored; it throws, after logging, if the
            // type cannot be serialised.
            CreateXmlSerializer();
        }

        /// <summary>
        /// Hooks Unknown Node, Unknown Element and unreferenced object events and logs the debug
        /// output of them.
        /// </summary>
        public void HookSerializerEvents() {
            xmlSerializer.UnknownAttribute += new XmlAttributeEventHandler(xmlSerializer_UnknownAttribute);
            xmlSerializer.UnknownElement += new XmlElementEventHandler(xmlSerializer_UnknownElement);
            xmlSerializer.UnknownNode += new XmlNodeEventHandler(xmlSerializer_UnknownNode);
            xmlSerializer.UnreferencedObject += new UnreferencedObjectEventHandler(xmlSerializer_UnreferencedObject);
        }
        /// <summary>
        /// Unhooks Unknown Node, Unknown Element and unreferenced object events from above.
        /// </summary>
        public void UnhookSerializerEvents() {
            // Removal works on a fresh delegate because delegates for the same method and target
            // compare equal.
            xmlSerializer.UnknownAttribute -= new XmlAttributeEventHandler(xmlSerializer_UnknownAttribute);
            xmlSerializer.UnknownElement -= new XmlElementEventHandler(xmlSerializer_UnknownElement);
            xmlSerializer.UnknownNode -= new XmlNodeEventHandler(xmlSerializer_UnknownNode);
            xmlSerializer.UnreferencedObject -= new UnreferencedObjectEventHandler(xmlSerializer_UnreferencedObject);
        }

        /// <summary>
        /// Unhooks the serialization events
        /// </summary>
        protected override void DisposeManaged() {
            // Detaches the logging handlers; the serializer itself stays in place.
            xmlSerializer.UnknownAttribute -= new XmlAttributeEventHandler(xmlSerializer_UnknownAttribute);
            xmlSerializer.UnknownElement -= new XmlElementEventHandler(xmlSerializer_UnknownElement);
            xmlSerializer.UnknownNode -= new XmlNodeEventHandler(xmlSerializer_UnknownNode);
            xmlSerializer.UnreferencedObject -= new UnreferencedObjectEventHandler(xmlSerializer_UnreferencedObject);
            base.DisposeManaged();
        }

        #region HashTypeSet
        /// <summary>
        /// Creates a SORTED and unique identifier for a given type set, since order of types is not important.
        /// This identifier is used for pooling.
        /// </summary>
        /// <param name="type">the target type</param>
        /// <param name="extraTypes">any auxilary types.</param>
        /// <returns>a sorted hashtypeset identifier string</returns>
        protected static string HashTypeSet( Type type, params Type[] extraTypes ) {
            // Sorting the names makes the key order-free, e.g. (B, [A, C]) and (C, [B, A]) both
            // give "A&B&C".
            List<Type> typelist = new List<Type>(extraTypes);
            typelist.Add(type);
            // Throws on a null entry. Root, overrides and namespaces are not part of the key, so
            // they are not told apart in the pool.
            List<string> strings = typelist.ConvertAll<string>(delegate(Type t) { return t.FullName; });
            strings.Sort();
            return string.Join("&", strings.ToArray());
        }
        #endregion

        #region FindXml
        /// <summary>
        /// Finds an instance of the Xml class for the given type.
        /// </summary>
        /// <param name="type">the target type</param>
        /// <param name="extraTypes">any auxilary types</param>
        /// <returns>an Xml Serializer instance for this type</returns>
        protected static Xml FindXml( Type type, params Type[] extraTypes ) {
            string ident = HashTypeSet( type, extraTypes );
            // Check-then-add under a lock on the pool, so one instance is built and kept per key.
            lock( xmls ) {
                if( !xmls.ContainsKey( ident ) ) {
                    xmls[ident] = new Xml( type, extraTypes );
                }
                return xmls[ident];
            }
        }
        #endregion

        #region Deserialize Methods

        /// <summary>
        /// Deserializes contents from the given XmlReader using a <see cref="System.Xml.Serialization.XmlSerializer"/>
        /// for TConcrete
        /// </summary>
        /// <typeparam name="T">Concrete type to read, and resulting in returned value</typeparam>
        /// <param name="xr">Reader to pull data from</param>
        /// <param name="extraTypes">See <see cref="System.Xml.Serialization.XmlSerializer.FromTypes"/></param>
        /// <returns>a new instance of type TConcrete, or the default for that type if there were errors reading</returns>
        public static T TryDeserialize<T>( XmlReader xr, params Type[] extraTypes ) {
            // Any failure, including a missing file or bad XML, is swallowed; for reference types
            // the result is null and for value types it is their default.
            try {
                return Deserialize<T>( xr, extraTypes );
            }
            catch {
                return default(T);
            }
        }

        /// <summary>
        /// Deserializes contents from the given path using a <see cref="System.Xml.Serialization.XmlSerializer"/>
        /// for TConcrete
        /// </summary>
        /// <typeparam name="T">Concrete type to read, and resulting in returned value</typeparam>
        /// <param name="path">Path to deserialize from</param>
        /// <param name="extraTypes">See <see cref="System.Xml.Serialization.XmlSerializer.FromTypes"/></param>
        /// <returns>a new instance of type TConcrete, or the default for that type if there were errors reading</returns>
        public static T TryDeserialize<T>( string path, params Type[] extraTypes ) {
            try {
                return Deserialize<T>( path, extraTypes );
            }
            catch {
                return default(T);
            }
        }



        #region Deserialize (more-likely access functions, proxies to the Xml class.

        /// <summary>
        /// Deserializes contents from the given XmlReader using a <see cref="System.Xml.Serialization.XmlSerializer"/>
        /// for TConcrete
        /// </summary>
        /// <typeparam name="T">Concrete type to read, and resulting in returned value</typeparam>
        /// <param name="xr">Reader to pull data from</param>
        /// <param name="extraTypes">See <see cref="System.Xml.Serialization.XmlSerializer.FromTypes"/></param>
        /// <returns>a new instance of type TConcrete</returns>
        public static T Deserialize<T>( XmlReader xr, params Type[] extraTypes ) {
            // The cast throws InvalidCastException if the document holds a type not assignable to
            // T.
            return ( T ) Deserialize( xr, typeof(T), extraTypes );
        }

        /// <summary>
        /// Deserializes contents from the given path using a <see cref="System.Xml.Serialization.XmlSerializer"/>
        /// for TConcrete
        /// </summary>
        /// <typeparam name="T">Concrete type to read, and resulting in returned value</typeparam>
        /// <param name="path">Path to deserialize from</param>
        /// <param name="extraTypes">See <see cref="System.Xml.Serialization.XmlSerializer.FromTypes"/></param>
        /// <returns>a new instance of type TConcrete</returns>
        public static T Deserialize<T>( string path, params Type[] extraTypes ) {
            return ( T ) Deserialize( path, typeof(T), extraTypes );
        }

        /// <summary>
        /// Deserializes bytes  using a <see cref="System.Xml.Serialization.XmlSerializer.Deserialize(Stream)"/>
        /// </summary>
        /// <param name="data">binary data to deserialize from</param>
        /// <param name="type">concrete type to read</param>
        /// <param name="extraTypes">see <see cref="System.Xml.Serialization.XmlSerializer.FromTypes"/></param>
        /// <returns></returns>
        public static object DeserializeFromBytes( byte[] data, Type type, params Type[] extraTypes ) {
            // The stream is disposed only after deserialisation completes, since the using block
            // wraps the call.
            using( System.IO.MemoryStream stream = new System.IO.MemoryStream( data ) ) {
                return Deserialize( stream, type, extraTypes );
            }
        }

        /// <summary>
        /// Deserializes contents from the given path using a <see cref="System.Xml.Serialization.XmlSerializer"/>
        /// for TConcrete
        /// </summary>
        /// <param name="path">Path to deserialize from</param>
        /// <param name="type">Concrete type to read.</param>
        /// <param name="extraTypes">See <see cref="System.Xml.Serialization.XmlSerializer.FromTypes"/></param>
        /// <returns>a new instance of type TConcrete</returns>
        public static object Deserialize( string path, Type type, params Type[] extraTypes ) {
            if( path == null ) {
                // An empty path passes this check and fails later inside Compression.OpenRead.
                throw new ArgumentException( "path cannot be null", "path" );
            }
            using( Stream stream = Compression.OpenRead( path ) ) {
                return Deserialize( stream, type, extraTypes );
            }
        }

        /// <summary>
        /// Deserializes contents from the given path using a <see cref="System.Xml.Serialization.XmlSerializer"/>
        /// for TConcrete
        /// </summary>
        /// <param name="reader">Reader to pull data from</param>
        /// <param name="type">Concrete type to read.</param>
        /// <param name="extraTypes">See <see cref="System.Xml.Serialization.XmlSerializer.FromTypes"/></param>
        /// <returns>a new instance of type TConcrete</returns>
        public static object Deserialize( XmlReader reader, Type type, params Type[] extraTypes ) {
            // The root type and extraTypes together form the pool key here.
            using( Xml xml = Xml.FindXml( type, extraTypes ) ) {
                return xml.Deserialize( reader );
            }
        }

        /// <summary>
        /// Deserializes contents from the given input source using a <see cref="System.Xml.Serialization.XmlSerializer"/>
        /// for TConcrete
        /// </summary>
        /// <param name="input">A concrete stream to pull data from</param>
        /// <param name="type"></param>
        /// <param name="extraTypes">See <see cref="System.Xml.Serialization.XmlSerializer.FromTypes"/></param>
        /// <returns>a new instance of Tconcrete</returns>
        public static object Deserialize( Stream input, Type type, params Type[] extraTypes ) {
            using( Xml xml = Xml.FindXml( type, extraTypes ) ) {
                return xml.Deserialize( input );
            }
        }

        /// <summary>
        /// Deserializes bytes  using a <see cref="System.Xml.Serialization.XmlSerializer.Deserialize(Stream)"/>
        /// </summary>
        /// <typeparam name="TConcrete">Concrete Type to read</typeparam>
        /// <param name="bytes">binary data to deserialize from</param>
        /// <param name="extraTypes">see <see cref="System.Xml.Serialization.XmlSerializer.FromTypes"/></param>
        /// <returns></returns>
        public static TConcrete DeserializeBytes<TConcrete>( byte[] bytes, params Type[] extraTypes ) {
            using( System.IO.MemoryStream stream = new System.IO.MemoryStream( bytes ) ) {
                return ( TConcrete ) Deserialize( stream, typeof( TConcrete ), extraTypes );
            }
        }
        #endregion

        #endregion

        #region Serialize Methods

        /// <summary>
        /// Serialize an object to a byte[]
        /// </summary>
        /// <param name="obj">The obj to serialize</param>
        /// <param name="extraTypes">extra types that may be within the obj, which are required to serialize for types obj.GetType</param>
        /// <returns>byte[] content</returns>
        public static byte[] SerializeToBytes( object obj, params Type[] extraTypes ) {
            if( obj == null ) {
                // Note the ArgumentNullException arguments are (paramName, message), so the
                // message text becomes the parameter name.
                throw new ArgumentNullException( "obj cannot be null", "obj" );
            }

            using( System.IO.MemoryStream stream = new System.IO.MemoryStream() ) {
                Serialize( stream, obj, obj.GetType(), extraTypes );
                // ToArray copies the buffer, so the result stays valid after the stream is
                // disposed.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Safely serializes an object to a string without issuing any type of exception.
        /// </summary>
        /// <param name="obj">the object to serialize. May not be null.</param>
        /// <param name="extraTypes">the array of extra types the obj graph may represent which are required to correctly serialize the object obj</param>
        /// <returns>a string representing the serialized contents of the object obj.</returns>
        public static string SafeSerializeToString( object obj, params Type[] extraTypes ) {
            // Placeholders: {0} object, {1} message, {2} inner exception, {3} full exception text.
            return SafeSerializeToString( obj, "Failed to serialize {0}: {1}\n{2}\n\n{3}", extraTypes );
        }
        
        /// <summary>
        /// Safely serializes an object to a string without issuing any type of exception.
        /// </summary>
        /// <param name="obj">the object to serialize. may not be null</param>
        /// <param name="errorFormat">the error format, which takes 4 arguments: the obj, any exception e.Message, any inner exception, and the stack trace information.</param>
        /// <param name="extraTypes">the array of extra types the obj graph may represent which are required to correctly serialize the object obj</param>
        /// <returns>a string representing the serialized contents of the object obj, and throws an arguement exception (which is tamed above) when any error occurs.</returns>
        public static string SafeSerializeToString( object obj, string errorFormat, params Type[] extraTypes ) {
            try {
                // Thrown inside the try so a null object also comes back as formatted error text
                // instead of an exception.
                if( obj == null ) {
                    throw new ArgumentNullException( "obj cannot be null", "obj" );
                }
                using( StringWriter writer = new StringWriter() ) {
                    Xml.Serialize( writer, obj, obj.GetType(), extraTypes );
                    return writer.ToString();
                }
            }
            catch( Exception e ) {
                // A malformed errorFormat makes string.Format throw here, outside the try, so that
                // error does escape.
                return string.Format( errorFormat, obj, e.Message, e.InnerException, e.ToString() );
            }
        }

        /// <summary>
        /// Serializes the given instance to a string.
        /// </summary>
        /// <param name="obj">Instance to serialize to a string.</param>
        /// <param name="extraTypes"></param>
        /// <returns>A string containing the serialized object.</returns>
        public static string SerializeToString( object obj, params Type[] extraTypes ) {
            if( obj == null ) {
                throw new ArgumentNullException( "obj cannot be null", "obj" );
            }
            
            // Normalised here; the other entry points pass extraTypes on as given.
            if( extraTypes == null ) {
                extraTypes = new Type[] { };
            }
            using( StringWriter writer = new StringWriter() ) {
                Serialize( writer, obj, obj.GetType(), extraTypes );
                return writer.ToString();
            }
        }
        
        /// <summary>
        /// Serializes the given instance of the object to the target path, using minimal encoding.
        /// </summary>
        /// <param name="path">Path to serialize to</param>
        /// <param name="obj">Object instance to serialize</param>
        /// <param name="minimalEncoding">encoding to use for the header if minimal is set</param>
        /// <param name="minimal">should the xml be serialized minimally</param>
        public static void Serialize( string path, object obj, Encoding minimalEncoding, bool minimal ) {
            if( path == null ) {
                throw new ArgumentException( "path cannot be null", "path" );
            }
            if( obj == null ) {
                throw new ArgumentNullException( "obj cannot be null", "obj" );
            }
            Serialize( path, obj, obj.GetType(), minimalEncoding, minimal );
        }

        /// <summary>
        /// Serializes the given instance of the object to the target path.
        /// </summary>
        /// <param name="path">Path to serialize to</param>
        /// <param name="obj">Object instance to serialize</param>
        public static void Serialize( string path, object obj ) {
            if( path == null ) {
                throw new ArgumentException( "path cannot be null", "path" );
            }
            if( obj == null ) {
                throw new ArgumentNullException( "obj cannot be null", "obj" );
            }
            Serialize( path, obj, obj.GetType() );
        }

        /// <summary>
        /// Serializes the given instance to the specified filename.
        /// </summary>
        /// <param name="path">Path to serialize to</param>
        /// <param name="obj">Instance to serialize.</param>
        /// <param name="type">Concrete type of object</param>
        /// <param name="minimalEncoding">encoding used for minimal writing</param>
        /// <param name="minimal">do we serialize minimally</param>
        /// <param name="extraTypes">Extra types that are contained/referenced in object graph.</param>
        public static void Serialize( string path, object obj, Type type, Encoding minimalEncoding, bool minimal, params Type[] extraTypes ) {
            string dir = Path.GetDirectoryName( path );
            // A bare file name has an empty directory, meaning the current directory, and is
            // allowed; a missing folder only logs a warning and writes nothing, without throwing.
            if( Directory.Exists( dir ) == false && ( dir != String.Empty ) ) {
                log.Warn( "Directory does not exist: " + dir );
                return;
            }

            // File.Delete does not throw when the file is absent; deleting first ensures no stale
            // tail remains past the new content.
            File.Delete( path );
            using( Stream stream = Compression.OpenWrite( path ) ) {
                Serialize( stream, obj, type, minimalEncoding, minimal, extraTypes );
            }
        }

        /// <summary>
        /// Serializes the given instance to the specified filename.
        /// </summary>
        /// <param name="path">Path to serialize to.</param>
        /// <param name="obj">Instance to serialize.</param>
        /// <param name="type">Concrete type of object</param>
        /// <param name="extraTypes">Extra types that are contained/referenced in object graph.</param>
        public static void Serialize( string path, object obj, Type type, params Type[] extraTypes ) {
            string dir = Path.GetDirectoryName( path );
            if( Directory.Exists( dir ) == false && ( dir != String.Empty ) ) {
                log.Warn( "Directory does not exist: " + dir );
                return;
            }

            File.Delete( path );
            using( Stream stream = Compression.OpenWrite( path ) ) {
                Serialize( stream, obj, type, extraTypes );
            }
        }

        
        /// <summary>
        /// Serializes the given instance  to the specified text writer.
        /// </summary>
        /// <param name="writer">Writer to write to.</param>
        /// <param name="obj">Instance to serialize.</param>
        /// <param name="type">Concrete Type of object</param>
        /// <param name="extraTypes">Extra types that are contained/referenced in object graph.</param>
        public static void Serialize( TextWriter writer, object obj, Type type, params Type[] extraTypes ) {
            using( Xml xml = Xml.FindXml( type, extraTypes ) ) {
                xml.Serialize( writer, obj );
            }
        }
        /// <summary>
        /// Serializes the given object instance to the specified XmlWriter.
        /// </summary>
        /// <param name="writer">Output XmlWriter to write to.</param>
        /// <param name="obj">Instance to serialize.</param>
        /// <param name="extraTypes">Extra types that are contained/referenced in object graph.</param>
        /// <param name="type">Concept type of object</param>
        public static void Serialize( XmlWriter writer, object obj, Type type, params Type[] extraTypes ) {
            using( Xml xml = Xml.FindXml( type, extraTypes ) ) {
                xml.Serialize( writer, obj );
            }
        }
        
        /// <summary>
        /// Serializes the given instance to the target stream.
        /// </summary>
        /// <param name="stream">stream to serialize to.</param>
        /// <param name="obj">object to serialize</param>
        /// <param name="type">Concrete Type of object to serialize</param>
        /// <param name="minimalEncoding">encoding used for minimal writing</param>
        /// <param name="minimal">Should we minimally serialize the file.</param>
        /// <param name="extraTypes">Extra types that are contained/referenced in object graph.</param>
        public static void Serialize( Stream stream, object obj, Type type, Encoding minimalEncoding, bool minimal, params Type[] extraTypes ) {
            using( Xml xml = Xml.FindXml( type, extraTypes ) ) {
                // A null encoding leaves the instance's existing MinimalEncoding, UTF-8 unless
                // changed earlier.
                if( minimalEncoding != null ) {
                    xml.MinimalEncoding = minimalEncoding;
                }
                xml.Serialize( stream, obj, minimal );
            }
        }

        /// <summary>
        /// Serializes the given instance to the target stream.
        /// </summary>
        /// <param name="stream">stream to serialize to.</param>
        /// <param name="obj">Instance to serialize.</param>
        /// <param name="type"></param>
        /// <param name="extraTypes">Extra types that are contained/referenced in object graph.</param>
        public static void Serialize( Stream stream, object obj, Type type, params Type[] extraTypes ) {
            using( Xml xml = Xml.FindXml( type, extraTypes ) ) {
                xml.Serialize( stream, obj );
            }
        }
        
        #endregion

        #region Constructors
        /// <summary>
        /// Recreates the underlying XmlSerializer
        /// </summary>
        protected virtual void CreateXmlSerializer() {
            try {
                if( xmlSerializer != null ) {
                    // The old instance is dropped first, so if construction fails the field stays
                    // null instead of holding the stale serializer.
                    xmlSerializer = null;
                }
                // extraTypes must not be null here; the constructor guarantees an array.
                xmlSerializer = new XmlSerializer( type, attributeOverrides, extraTypes, root, defaultNamespace );
            }
            catch( Exception e ) {
                log.Error( "Creating XML Serializer for " + type.ToString(), e );
                // Rethrown after logging so callers still see the original failure.
                throw;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Deserializes the given XmlReader.  The contents should contain
        /// and XML instance of T; otherwise an exception is thrown.
        /// </summary>
        public object Deserialize( XmlReader reader ) {
            return xmlSerializer.Deserialize(reader);
        }
        
        /// <summary>
        /// Deserializes the given Stream.  The contents should contain
        /// and XML instance of T; otherwise an exception is thrown.
        /// </summary>
        public object Deserialize( Stream input ) {
            return xmlSerializer.Deserialize( input );
        }

        /// <summary>
        /// Deserializes the given XML instance at the given path.  
        /// The contents should contain an XML instance of T; otherwise an exception
        /// is thrown.
        /// </summary>
        public object Deserialize( string path ) {
            if( path == null ) {
                throw new ArgumentException( "path cannot be null", "path" );
            }
            
            using( Stream stream = Compression.OpenRead( path ) ) {
                // The stream is closed when the using block ends, even if deserialisation throws.
                return xmlSerializer.Deserialize( stream );
            }
        }
        #endregion

        #region Serialize

        /// <summary>
        /// Serializes the instance of the object to the target TextWriter.
        /// </summary>
        /// <param name="obj">instance to serialize.</param>
        /// <param name="writer">TextWriter to write data to.</param>
        public void Serialize( TextWriter writer, object obj ) {
            xmlSerializer.Serialize( writer, obj, SerializerNamespaces );
        }
        
        /// <summary>
        /// Serializes the instance of the object to the target XmlWriter.
        /// </summary>
        /// <param name="writer">XmlWriter to write data to.</param>
        /// <param name="obj">instance to serialize.</param>
        public void Serialize( XmlWriter writer, object obj ) {
            xmlSerializer.Serialize( writer, obj, SerializerNamespaces );
        }

        /// <summary>
        /// Serializes the given instance to an xml stream
        /// </summary>
        /// <param name="obj"></param>
        public void Serialize( Stream stream, object obj ) {
            // Non-minimal by default, so the normal XML declaration and the namespaces are
            // written.
            Serialize( stream, obj, false );
        }

        /// <summary>
        /// Serializes the instance of the object to the given stream.
        /// </summary>
        /// <param name="stream">stream to serialize to</param>
        /// <param name="obj">this object instance is serialized</param>
        /// <param name="minimal">should we serialize the object minimally</param>
        public void Serialize( Stream stream, object obj, bool minimal ) {
            if( minimal ) {
                // The writer is neither closed nor disposed, so the caller's stream stays open.
                MinimalXmlTextWriter writer = new MinimalXmlTextWriter( stream, this.MinimalEncoding );
                // Indented output; unlike the non-minimal path, the encoding comes from
                // MinimalEncoding.
                writer.Formatting = Formatting.Indented;

                xmlSerializer.Serialize( writer, obj, SerializerNamespaces );
                return;
            }
            xmlSerializer.Serialize( stream, obj, SerializerNamespaces );
        }

        /// <summary>
        /// Serializes the instance of the object to the target path.
        /// </summary>
        /// <param name="path">path to serialize the object to.</param>
        /// <param name="obj">this object instance is serialized</param>
        /// <param name="overwrite">serialize even if the target file exists.</param>
        public void Serialize( string path, object obj, bool overwrite ) {
            Serialize( path, obj, overwrite, false );
        }

        /// <summary>
        /// Serializes the instance of the object to the target path
        /// </summary>
        /// <param name="path">path to serialize the object to.</param>
        /// <param name="obj">this object instance is serialized</param>
        /// <param name="overwrite">serialize even if the target file exists.</param>
        /// <param name="minimal">should we serialize the object minimally</param>
        public void Serialize( string path, object obj, bool overwrite, bool minimal ) {
            // Without overwrite an existing file is left untouched and no error is reported.
            if( File.Exists( path ) && !overwrite ) {
                return;
            }

            if( minimal ) {
                using( Stream minimalStream = Compression.OpenWrite( path ) ) {
                    Serialize( minimalStream, obj, true );
                }
                return;
            }
            using( Stream iostream = Compression.OpenWrite( path ) ) {
                // The XmlWriter is disposed before the stream, so its buffer is flushed into the
                // file before the file closes.
                using( XmlWriter writer = XmlWriter.Create( iostream ) ) {
                    xmlSerializer.Serialize( writer, obj, SerializerNamespaces );
                }
            }
        }
        #endregion

        #region XmlSerializer Diagnostics

        void xmlSerializer_UnknownAttribute( object sender, XmlAttributeEventArgs e ) {
            // The check skips building the format string when debug logging is off.
            if( log.IsDebugEnabled ) {
                log.Debug( string.Format( "XML Unknown Attribute: {0}.{1} ({2}:{3})",
                    e.ObjectBeingDeserialized, e.Attr, e.LineNumber, e.LinePosition ) );
            }
        }
        void xmlSerializer_UnknownElement( object sender, XmlElementEventArgs e ) {
            if( log.IsDebugEnabled ) {
                log.Debug( string.Format( "XML Unknown Element: {0}.{1} ({2}:{3})",
                    e.ObjectBeingDeserialized, e.Element, e.LineNumber, e.LinePosition ) );
            }
        }
        void xmlSerializer_UnknownNode( object sender, XmlNodeEventArgs e ) {
            if( log.IsDebugEnabled ) {
                log.Debug( string.Format( "XML Unknown Node: {0}.{1} ({2}:{3})",
                    e.ObjectBeingDeserialized, e.LocalName, e.LineNumber, e.LinePosition ) );
            }
        }
        void xmlSerializer_UnreferencedObject( object sender, UnreferencedObjectEventArgs e ) {
            if( log.IsDebugEnabled ) {
                log.Debug( string.Format( "XML Unreferenced Object: {0}.{1}",
                    e.UnreferencedObject, e.UnreferencedId ) );
            }
        }


        #endregion

        #region MinimalXmlTextWriter
        /// <summary>
        /// This is a special TextWriter, which handles writing minimal XML, which does not include 
        /// namespaces or version information.
        /// </summary>
        public class MinimalXmlTextWriter : XmlTextWriter {

            /// <summary>
            /// False by default, so the XML declaration is written unless a caller turns this on.
            /// </summary>
            private bool suppressStartDocument;
            /// <summary>
            /// Suppress the Start Document writing for NO XML declarations.
            /// </summary>
            public bool SuppressStartDocument {
                get { return suppressStartDocument; }
                set { suppressStartDocument = value; }
            }

            /// <summary>
            /// Do nothing to suppress the declaration
            /// </summary>
            public override void WriteStartDocument() {
                // Suppressing the declaration still leaves the document state valid for the
                // elements written next.
                if( !SuppressStartDocument ) {
                    base.WriteStartDocument();
                }
            }

            /// <summary>
            /// Write a start document with the standalone attribute
            /// </summary>
            /// <param name="standalone">the standalone status</param>
            public override void WriteStartDocument( bool standalone ) {
                if( !SuppressStartDocument ) {
                    base.WriteStartDocument( standalone );
                }
            }

            /// <summary>
            /// Write the DocType
            /// </summary>
            public override void WriteDocType( string name, string pubid, string sysid, string subset ) {
                base.WriteDocType( name, pubid, sysid, subset );
            }

            /// <summary>
            /// Write Full End Element
            /// </summary>
            public override void WriteFullEndElement() {
                base.WriteFullEndElement();
            }
            /// <summary>
            /// Write Start element
            /// </summary>
            public override void WriteStartElement( string prefix, string localName, string ns ) {
                base.WriteStartElement( prefix, localName, ns );
            }
            /// <summary>
            /// Write End Document
            /// </summary>
            public override void WriteEndDocument() {
                base.WriteEndDocument();
            }

            /// <summary>
            /// Create a new MinimalXmlTextWriter
            /// </summary>
            /// <param name="s">stream to write within</param>
            /// <param name="e">encoding to use for the header.</param>
            public MinimalXmlTextWriter( Stream s, Encoding e ) : base( s, e ) { }
        }


        #endregion
    }
}
