namespace Quarizo.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class ControllerImport : global::System.Configuration.ApplicationSettingsBase {
        
        private static ControllerImport defaultInstance = ((ControllerImport)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ControllerImport())));
        
        public static ControllerImport Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Indicators with Collisions {0:yyyy-MM-ddTHH:mm:ssZ} ")]
        public string CollisionLabelFormat {
            get {
                return ((string)(this["CollisionLabelFormat"]));
            }
            set {
                this["CollisionLabelFormat"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Indicators Imported {0:yyyy-MM-ddTHH:mm:ssZ}")]
        public string ImportedLabelFormat {
            get {
                return ((string)(this["ImportedLabelFormat"]));
            }
            set {
                this["ImportedLabelFormat"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://example/")]
        public string ControllerUri {
            get {
                return ((string)(this["ControllerUri"]));
            }
            set {
                this["ControllerUri"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("demo")]
        public string UserName {
            get {
                return ((string)(this["UserName"]));
            }
            set {
                this["UserName"] = value;
            }
        }
    }
}
