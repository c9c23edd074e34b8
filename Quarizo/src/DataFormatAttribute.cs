using System;

namespace Quarizo {
    /// <summary>
    /// Additional Data Format information attributable to a class
    /// </summary>
    public class DataFormatAttribute : Attribute {

        /// <summary>
        /// Construct a new Data Format Attribute
        /// </summary>
        public DataFormatAttribute() { }
        
        /// <summary>
        /// Construct a new Data Format Attribute with a DefaultFilePrefix
        /// </summary>
        /// <param name="defaultFilePrefix">see <see cref="DefaultFilePrefix"/></param>
        public DataFormatAttribute( string defaultFilePrefix ) {
            // Assigns the field directly, so the constructor does not trigger the
            // VendorScopedSubType and MimeType defaults that the DefaultFilePrefix setter does.
            defaultFilePRefix = defaultFilePrefix;
        }


        /// <summary>
        /// Zero unless set; the value's use in guessing lies outside this class.
        /// </summary>
        private int guessPriority;
        /// <summary>
        /// Specifies the guess priority
        /// </summary>
        public int Priority {
            get { return guessPriority; }
            set { guessPriority = value; }
        }

        /// <summary>
        /// Specifies the default file extension for the decorated class
        /// </summary>
        public string DefaultFileExtension { get; set; }

        private string defaultFilePRefix;
        /// <summary>
        /// Specifies the default file prefix for the decorated class
        /// </summary>
        public virtual string DefaultFilePrefix {
            get { return defaultFilePRefix; }
            set { 
                defaultFilePRefix = value;
                // Setting the prefix cascades: it fills VendorScopedSubType only if that is unset,
                // which in turn fills MimeType only if that is unset.
                if( VendorScopedSubType == null ) {
                    // Goes through the property setter on purpose, so MimeType is derived as well.
                    VendorScopedSubType = defaultFilePRefix;
                }
            }
        }

        /// <summary>
        /// Aggregates this to a file format group, for most instances this is EPF or
        /// NonEPF, but this can be freely enhanced with custom implementations
        /// </summary>
        public string MemberOf { get; set; }

        /// <summary>
        /// The Mime Type for this format, basically also used
        /// to uniquely identify this format.
        /// </summary>
        public virtual string MimeType { get; set; }

        private string vendorScopedSubType;
        /// <summary>
        /// Specifies the Vendor Extended Mime Subtype to use.
        /// </summary>
        public virtual string VendorScopedSubType {
            get { return vendorScopedSubType; }
            set {
                vendorScopedSubType = value;
                // A MimeType set earlier wins; once set, later subtype changes never rewrite it.
                // The setters run in declaration order for attribute named arguments.
                if( MimeType == null ) {
                    // e.g. a subtype "orders" gives "application/vnd.quarizo.orders+xml"; a null
                    // subtype gives "application/vnd.quarizo.+xml".
                    MimeType = string.Format( "application/vnd.quarizo.{0}+xml", VendorScopedSubType );
                }
            }
        }
    }
}
