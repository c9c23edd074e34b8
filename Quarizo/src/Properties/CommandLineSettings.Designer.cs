namespace Quarizo.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class CommandLineSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static CommandLineSettings defaultInstance = ((CommandLineSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new CommandLineSettings())));
        
        public static CommandLineSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Verbosity {
            get {
                return ((int)(this["Verbosity"]));
            }
        }
    }
}
