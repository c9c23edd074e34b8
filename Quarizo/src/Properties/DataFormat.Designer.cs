namespace Quarizo.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class DataFormat : global::System.Configuration.ApplicationSettingsBase {
        
        private static DataFormat defaultInstance = ((DataFormat)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DataFormat())));
        
        public static DataFormat Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Data\\DataFormats\\dataformats.xml")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DatabasePath {
            get {
                return ((string)(this["DatabasePath"]));
            }
        }
    }
}
