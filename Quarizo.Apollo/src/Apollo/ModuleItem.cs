/*
 * Holds one module entry as six optional values, four unsigned 64-bit numbers and two strings.
 * Each value sits in a private field behind a property that only reads or writes that field, with
 * no checks or change events. Attributes control how the values appear in a property grid: every
 * property is marked read-only there and given a display label, and three of the numbers also get
 * a hex editor and a hex type converter. The class attribute ties the type to a schema namespace
 * and a format name.
 */
namespace Quarizo.Apollo
{
    [XsdDataFormat("http://schemas.quarizo.com/2010/09/", "mir.w32drivers-modulelist", ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
    public class ModuleItem : ItemBase
    {

        /// <summary>
        /// The numeric fields are nullable, so a value that was never set reads as null rather than
        /// zero; nothing in this class fills them in.
        /// </summary>
        private System.Nullable<ulong> _ModuleAddress;
        private System.Nullable<ulong> _ModuleInit;
        private System.Nullable<ulong> _ModuleBase;
        private System.Nullable<ulong> _ModuleSize;
        private string _ModuleName;
        private string _ModulePath;

        /// <summary>
        /// ReadOnly(true) only affects designers such as a property grid; code can still call the
        /// setter. The editor is named by assembly-qualified strings, so the hex editing depends on
        /// those types resolving at run time.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        [DisplayAttribute(SingularNoun = "Module Address")]
        [System.ComponentModel.Editor("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        public System.Nullable<ulong> ModuleAddress
        {
            get
            {
                return this._ModuleAddress;
            }
            set
            {
                this._ModuleAddress = value;
            }
        }

        [System.ComponentModel.ReadOnly(true)]
        [DisplayAttribute(SingularNoun = "Module Init")]
        [System.ComponentModel.Editor("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        public System.Nullable<ulong> ModuleInit
        {
            get
            {
                return this._ModuleInit;
            }
            set
            {
                this._ModuleInit = value;
            }
        }

        [System.ComponentModel.ReadOnly(true)]
        [DisplayAttribute(SingularNoun = "Module Base")]
        [System.ComponentModel.Editor("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        public System.Nullable<ulong> ModuleBase
        {
            get
            {
                return this._ModuleBase;
            }
            set
            {
                this._ModuleBase = value;
            }
        }

        /// <summary>
        /// Unlike the three values above, the size has no hex converter or editor, so it is shown
        /// with the default numeric conversion.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        [DisplayAttribute(SingularNoun = "Module Size")]
        public System.Nullable<ulong> ModuleSize
        {
            get
            {
                return this._ModuleSize;
            }
            set
            {
                this._ModuleSize = value;
            }
        }

        [System.ComponentModel.ReadOnly(true)]
        [DisplayAttribute(SingularNoun = "Module Name")]
        public string ModuleName
        {
            get
            {
                return this._ModuleName;
            }
            set
            {
                this._ModuleName = value;
            }
        }

        [System.ComponentModel.ReadOnly(true)]
        [DisplayAttribute(SingularNoun = "Module Path")]
        public string ModulePath
        {
            get
            {
                return this._ModulePath;
            }
            set
            {
                this._ModulePath = value;
            }
        }
    }
}
